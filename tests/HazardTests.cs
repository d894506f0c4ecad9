// Enemies, turrets and projectiles, beams, teleporters, moving platforms and the level rules.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using C = HazardBlock.HazardColor;

/// <summary>
/// Each test lays out level L as a walled room through play, drives the pad, then checks positions,
/// stats and the log, so a test passes only if nothing printed "ERROR".
/// </summary>
public class HazardTests : GameTest
{
    /// <summary>
    /// Every room here is laid out and played as this level, so a win shows up as stats.MaxLevel
    /// reaching L + 1.
    /// </summary>
    const int L = 30;

    // ---------- rooms ----------

    // Boots, lays out level 30 as a closed room (floor top y = -5, walls x = +-15, ceiling y = 5) with the player at
    // (px, -4.5), the goal at (gx, gy) and what 'more' adds, and plays it.
    void play(float px, Action more, float gx = 13, float gy = -4.5f)
    {
        boot();
        layout(L, () =>
        {
            Scenes.levelController("Test", 30, 9);
            Scenes.block("Floor", C.gray, 0, -5.5f, 30, 1);
            Scenes.block("WallL", C.gray, -15.5f, 0, 1, 12);
            Scenes.block("WallR", C.gray, 15.5f, 0, 1, 12);
            Scenes.block("Ceiling", C.gray, 0, 5.5f, 32, 1);
            Scenes.playerStart(px, -4.5f);
            Scenes.goal(gx, gy);
            // Runs last inside the layout callback, so its objects join the same level as the
            // walls, start and goal.
            more();
        });
        playLevel(L);
    }

    /// <summary>
    /// Adds each listed component type in the order given; with no types the bare prefab comes back
    /// for the caller to fill in through GetComponent.
    /// </summary>
    static GameObject prefab(string name, params Type[] components)
    {
        GameObject g = Engine.Prefab(name);
        foreach (Type t in components)
            g.AddComponent(t);
        return g;
    }

    // An enemy with its sides "top,right,bottom,left", its sprite prefabs and death particles.
    static void enemy(string name, float x, float y, string sides, float speed = 0.05f)
    {
        GameObject g = Scenes.go(name, null, x, y);
        g.tag = "Enemy";
        // Layer 10 is one of the bits in a turret's collisionMask (8, 9 and 10), while the enemy
        // itself only checks layer 8, the same bit the projectile uses.
        g.layer = 10;
        g.AddComponent<BoxCollider2D>();
        EnemyController e = g.AddComponent<EnemyController>();
        e.collisionMask = 1 << 8;
        e.enemySpeed = speed;
        // sides must hold at least four comma-separated names in the order top, right, bottom,
        // left, or the indexing throws; each name goes through color, which throws on anything
        // that is not an EnemyColor member.
        string[] s = sides.Split(',');
        e.topColor = color(s[0]); e.rightColor = color(s[1]); e.bottomColor = color(s[2]); e.leftColor = color(s[3]);
        // Every public field whose name ends in "Sprite" gets its own SpriteRenderer prefab named
        // after the field, so such fields need no listing here.
        foreach (FieldInfo f in typeof(EnemyController).GetFields())
            if (f.Name.EndsWith("Sprite"))
                f.SetValue(e, prefab(f.Name, typeof(SpriteRenderer)));
        e.deathParticleSystem = particlePrefab("EnemyDeathParticles");
    }

    /// <summary>
    /// Enum.Parse without the ignore-case flag is case-sensitive, so "red" must match the member's
    /// spelling exactly.
    /// </summary>
    static EnemyController.EnemyColor color(string c) { return (EnemyController.EnemyColor)Enum.Parse(typeof(EnemyController.EnemyColor), c); }

    /// <summary>
    /// GameObject.Find returns null for a name with no active object, so x and y then throw rather
    /// than return a position.
    /// </summary>
    static GameObject find(string name) { return GameObject.Find(name); }
    static float x(string name) { return find(name).transform.position.x; }
    static float y(string name) { return find(name).transform.position.y; }
    static float px { get { return player.transform.position.x; } }
    static float py { get { return player.transform.position.y; } }
    int deaths { get { return stats.DeathTotal; } }

    /// <summary>
    /// A plain substring check on the whole captured log, so any message containing "ERROR" in
    /// capitals fails the test.
    /// </summary>
    void noErrors() { Assert.DoesNotContain("ERROR", log.ToString()); }

    // ---------- enemies ----------

    [Fact]
    public void enemyBeatenByTheMatchingEdgeOpensTheGoal()
    {
        // The enemy sits at x 4 on the floor with sides yellow, red, yellow, blue, and the player
        // starts at -10 and walks into it.
        play(-10, () => enemy("Enemy", 4, -4.5f, "yellow,red,yellow,blue"));
        GoalController goal = find("PlayerGoal").GetComponent<GoalController>();
        // While an enemy lives, the goal stays shut and its collider off, so the player cannot win
        // by touching it.
        Assert.False(goal.isGoalOpen);
        Assert.False(goal.GetComponent<BoxCollider2D>().enabled);

        pad.setButton("RIGHT", true);
        // The wait ends once the enemy's BoxCollider2D compares equal to null, which Unity's
        // object check also reports for a destroyed component.
        until(() => !find("Enemy").GetComponent<BoxCollider2D>(), 300);
        Assert.Equal(0, EnemyController.enemyCount);
        Assert.True(goal.isGoalOpen && goal.GetComponent<BoxCollider2D>().enabled);
        // Only after the enemy is gone can the walk go on to the goal at x 13 and record the win.
        until(() => stats.MaxLevel == L + 1, 300);
        Assert.Equal(0, deaths);
        noErrors();
    }

    [Fact]
    public void enemiesTurnAtEdgesAndWallsAndKillTheWrongEdge()
    {
        play(6, () =>
        {
            // The ledge spans x -3 to 3 with its top at y -1, so the enemy at y -0.5 stands on it.
            Scenes.block("Ledge", C.gray, 0, -1.5f, 6, 1);
            enemy("EnemyLedge", 0, -0.5f, "red,red,red,red");
            // This enemy starts at x 10 on the floor, heads for the right wall, whose inner face
            // is at x 15, and then comes back towards the player at x 6.
            enemy("EnemyWall", 10, -4.5f, "red,red,red,red");
        });
        // lo starts high and hi low, so the first sample replaces both; wall starts low for the
        // same reason.
        float lo = 9, hi = -9, wall = -9, ly = 0;
        until(() =>
        {
            lo = Math.Min(lo, x("EnemyLedge"));
            hi = Math.Max(hi, x("EnemyLedge"));
            wall = Math.Max(wall, x("EnemyWall"));
            ly = y("EnemyLedge");
            // The extremes are sampled every frame until the first death, which comes from the
            // wall enemy reaching the player.
            return deaths == 1;
        }, 400);
        // The ledge ends at plus and minus 3, so turning at about plus and minus 2.5 keeps the
        // enemy's centre half a unit inside each end.
        Assert.InRange(lo, -2.6f, -2.4f);
        Assert.InRange(hi, 2.4f, 2.6f);
        // The ledge enemy's height never changes, so it never walked off the ledge.
        Assert.Equal(-0.5f, ly, 3);
        Assert.InRange(wall, 14.44f, 14.5f);      // turned within a step of the wall, not inside it
        Assert.InRange(x("EnemyWall"), 6.9f, 7.2f);
        // Both enemies survive, so enemyCount stays at 2 and the goal stays shut.
        Assert.Equal(2, EnemyController.enemyCount);
        Assert.False(find("PlayerGoal").GetComponent<GoalController>().isGoalOpen);
        noErrors();
    }

    // ---------- turrets, projectiles, beams ----------

    // A homing turret whose projectile prefab is called 'name'.
    static void turret(string name, float x, float y, float interval = 1, float maxSpeed = 0.2f)
    {
        GameObject g = Scenes.go("Turret", null, x, y);
        g.AddComponent<Animator>();
        TurretController t = g.AddComponent<TurretController>();
        t.fireInterval = interval;
        // 40 exceeds the room's diagonal of about 31.6 (30 wide, 10 tall), so distance never keeps
        // a turret with a clear line from noticing the player.
        t.awareDistance = 40;
        t.collisionMask = 1 << 8 | 1 << 9 | 1 << 10;
        // The projectile prefab carries the given name, so its spawned copies are found as name +
        // "(Clone)".
        GameObject p = prefab(name, typeof(CircleCollider2D));
        p.tag = "Projectile";
        Scenes.particles("ProjectileParticles", p);
        ProjectileController pc = p.AddComponent<ProjectileController>();
        pc.maxSpeed = maxSpeed;
        pc.accelleration = 0.01f;
        pc.collisionMask = 1 << 8;
        pc.projectileExplosion = particlePrefab("Explosion");
        t.projectileObject = p;
    }

    [Fact]
    public void homingProjectileFollowsAndKillsThePlayer()
    {
        // The turret sits at (8, 2) above the floor, so its shots must curve down and follow the
        // running player.
        play(-10, () => turret("Projectile", 8, 2));
        until(() => find("Projectile(Clone)"), 100);
        // The first projectile appears exactly at the turret's position.
        Assert.Equal(new Vector3(8, 2, 0), find("Projectile(Clone)").transform.position);
        pad.setButton("LEFT", true);
        until(() => deaths == 1, 300);
        // The player runs left until stopped by the wall, whose inner face is at x -15, and dies
        // there.
        Assert.True(px < -14, "caught at " + px);
        Assert.True(Vector2.Distance(find("Projectile(Clone)").transform.position, player.transform.position) < 1.2f);
        noErrors();
    }

    [Fact]
    public void straightShotPassesColouredBlocksAndKillsThePlayer()
    {
        play(-10, () =>
        {
            // A straight-shooting turret at x 8 fires left along the player's height of -4.5.
            dumbTurret(null, 8, -4.5f, DumbTurretController.ShootDirection.left, 2).fireDelay = 0.5f;
            // This red block spans y -4.5 to -3.5 in the bullet's path, yet the bullet must pass
            // it.
            Scenes.block("Red", C.red, 0, -4, 1, 1);
        });
        until(() => find("Bullet(Clone)"), 200);
        // The bullet first appears half a unit left of the turret.
        Assert.Equal(7.5f, x("Bullet(Clone)"), 3);
        until(() => deaths == 1, 300);
        Assert.Equal(-4.5f, y("Bullet(Clone)"), 3);
        // The player stands at x -10, so the bullet kills within about a unit of it and never
        // changes height.
        Assert.InRange(x("Bullet(Clone)"), -9.5f, -8.5f);
        noErrors();
    }

    // A straight shot dies on a gray block (not on a coloured one); a turret behind a gray wall never fires; a homing
    // projectile that stops seeking blows up 3 s later.
    [Fact]
    public void projectilesDieOnGrayBlocksOrTimeOutAndTurretsNeedASightLine()
    {
        play(-13, () =>
        {
            // This gray wall spans x -8.5 to -7.5 and y -5 to -2, standing between the player at
            // -13 and the floor-level turret at x 10.
            Scenes.block("Wall", C.gray, -8, -3.5f, 1, 3);
            turret("Projectile", 10, -4.5f);
            // This seeker fires every 0.1 s but flies at only 0.02 at most.
            turret("Seeker", -6, 3, 0.1f, 0.02f);
            dumbTurret(null, 8, 0, DumbTurretController.ShootDirection.left, 2).fireDelay = 0.5f;
            Scenes.block("Red", C.red, 3, 0, 1, 1);
            // The gray block's right face is at x -2.5, with the red block at x 3 ahead of it in
            // the bullet's path at y 0.
            Scenes.block("Gray", C.gray, -3, 0, 1, 3);
        });
        until(() => find("Seeker(Clone)"), 100);
        GameObject seeker = find("Seeker(Clone)");
        until(() => find("Bullet(Clone)"), 200);
        GameObject bullet = find("Bullet(Clone)");
        frames(150);
        // The bullet ends between the gray block's face at -2.5 and a little to its right, so it
        // went through the red block and stopped at the gray one.
        Assert.InRange(bullet.transform.position.x, -2.5f, -1.9f);
        Assert.Equal(0, bullet.transform.position.y, 3);
        Assert.False(bullet.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.False(bullet.GetComponent<BoxCollider2D>().enabled);
        Assert.False(seeker.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.False(seeker.GetComponent<CircleCollider2D>().enabled);
        // Once blown up, the seeker stays where it is over the next 20 frames.
        Vector3 blown = seeker.transform.position;
        frames(20);
        Assert.Equal(blown, seeker.transform.position);
        // The floor turret behind the gray wall never fired.
        Assert.Null(find("Projectile(Clone)"));
        Assert.Equal(0, deaths);
        noErrors();
    }

    // A beam emitted from a gray block named name.
    static void beam(string name, float x, float y, BeamController.BeamDirection dir, BeamController.BeamColor color)
    {
        // Wraps a 1 by 1 gray block at (x, y) and hands it to the overload taking a GameObject,
        // with zero offsets.
        beam(Scenes.block(name, C.gray, x, y, 1, 1).gameObject, 0, 0, dir, color);
    }

    [Fact]
    public void beamPushesThePlayerWhoseEdgeMatches()
    {
        // The emitter sits in the floor under the player at x 0; the player starts with a yellow
        // bottom edge, since four turns bring it back to "red blue yellow green" in LevelTests,
        // which matches the yellow beam.
        play(0, () => beam("BeamUp", 0, -5.5f, BeamController.BeamDirection.up, BeamController.BeamColor.yellow));
        frames(60);
        Assert.True(player.hittingBeam);
        Assert.True(py > -2, "pushed up: " + py);
        // A push by a matching beam turns the player no times and kills no one.
        Assert.Equal(0, gc.numberOfRotations);
        Assert.Equal(0, deaths);
        // turned off with the player in it (as boss 2 does): no push, and its sound fades out
        AudioSource loop = Array.Find(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.clip == level.yellowBeamSFX);
        find("BeamUp").GetComponentInChildren<BeamController>().DisableBeam();
        frames(60);
        Assert.False(player.hittingBeam);
        Assert.Equal(0, loop.volume);
        noErrors();
    }

    [Fact]
    public void beamKillsTheWrongEdgeAndStopsAtGrayBlocks()
    {
        play(-10, () =>
        {
            beam("BeamA", -5, 2, BeamController.BeamDirection.down, BeamController.BeamColor.blue);
            Scenes.block("Blocker", C.gray, -5, -2, 1, 1);
            beam("BeamB", 0, 2, BeamController.BeamDirection.down, BeamController.BeamColor.blue);
            Scenes.block("Yellow", C.yellow, 0, -1, 1, 1);
            beam("BeamOut", 0, 8, BeamController.BeamDirection.up, BeamController.BeamColor.blue);     // into open space
        });
        frames(5);
        // BeamA runs from its emitter's lower face at y 1.5 down to the blocker's top face at y
        // -1.5, a length of 3.
        Assert.Equal(3, find("BeamA").GetComponentInChildren<WaveController>().beamLength, 1);
        // BeamB passes the yellow block and stops only at the floor's top, from y 1.5 down to -5,
        // a length of 6.5.
        Assert.Equal(6.5f, find("BeamB").GetComponentInChildren<WaveController>().beamLength, 1);
        // A beam with nothing to stop it, above the ceiling, is not drawn.
        Assert.False(find("BeamOut").GetComponentInChildren<WaveController>().GetComponent<MeshRenderer>().enabled);
        pad.setButton("RIGHT", true);
        until(() => deaths == 1, 100);
        // BeamA ends above the player's head, so the first death comes at BeamB, which spans x
        // -0.5 to 0.5; its downward flow meets the player's top edge, red at the start, not blue.
        Assert.InRange(px, -1, -0.5f);
        noErrors();
    }

    // ---------- teleporters, platforms, level rules ----------

    static void teleporter(string name, float x, float y, int index, int destination)
    {
        GameObject g = Scenes.go(name, null, x, y);
        g.AddComponent<BoxCollider2D>();
        teleporterController t = g.AddComponent<teleporterController>();
        t.teleportIndex = index;
        t.teleportDestination = destination;
    }

    [Fact]
    public void teleporterSendsThePlayerToItsPair()
    {
        play(-10, () =>
        {
            // Each teleporter's destination is the other's index, so they form a pair.
            teleporter("TeleA", -5, -4.5f, 0, 1);
            teleporter("TeleB", 10, -4.5f, 1, 0);
        }, -13);
        pad.setButton("RIGHT", true);
        until(() => px > 5, 60);
        // At the first frame past x 5 the player stands exactly at TeleB's x, since walking alone
        // could not cover that distance in 60 frames.
        Assert.Equal(10, px, 3);
        // The destination's collider is off on arrival and back on within 30 frames.
        Assert.False(find("TeleB").GetComponent<BoxCollider2D>().enabled);
        frames(30);
        Assert.True(find("TeleB").GetComponent<BoxCollider2D>().enabled);
        // After arriving, the player walks on right to between 13 and the wall's inner face at 15.
        Assert.InRange(px, 13, 14.6f);
        noErrors();
    }

    [Fact]
    public void wrappingPlatformsJumpBackPastTheirLimits()
    {
        // script, start, direction of travel, the jump back
        var cases = new (Type, Vector3, Vector3, Vector3)[]
        {
            (typeof(movingPlatformScript), new Vector3(4.5f, 3), Vector3.right, new Vector3(-20, 0)),
            (typeof(InfiniteParkourPlatform), new Vector3(56, 3), Vector3.right, new Vector3(-47.5f, 0)),
            (typeof(LevelSkippingPlatform), new Vector3(-17.5f, 3), Vector3.left, new Vector3(84, 0)),
            (typeof(VVVVVVMovingPlatforms), new Vector3(92, 3), Vector3.right, new Vector3(-54, 0)),
            (typeof(WaterfallLvlBlockJump), new Vector3(40, -18.5f), Vector3.down, new Vector3(0, 87)),
            (typeof(levelColorJumperPlatform), new Vector3(10.5f, 3), Vector3.right, new Vector3(-52.5f, 0)),
            (typeof(boss2Platforms), new Vector3(40, 16.5f), Vector3.up, new Vector3(0, -32)),
            (typeof(boss3Platforms), new Vector3(-20.5f, 3), Vector3.left, new Vector3(42, 0)),
            (null, new Vector3(0, 3), Vector3.right, Vector3.zero),
        };
        play(-10, () =>
        {
            for (int i = 0; i < cases.Length; i++)
            {
                var (type, start, dir, _) = cases[i];
                GameObject g = Scenes.movingBlock("Platform" + i, C.gray, start.x, start.y, 1, 1, dir * 50, 5).gameObject;
                // movingPlatformScript needs its limits set: past maxX 5 it jumps by transformX
                // -20, which matches its case's jump of (-20, 0).
                if (type == typeof(movingPlatformScript))
                {
                    movingPlatformScript m = g.AddComponent<movingPlatformScript>();
                    m.maxX = 5;
                    m.transformX = -20;
                }
                else if (type != null)
                    g.AddComponent(type);
            }
            Scenes.go("Pinwheel").AddComponent<pinwheelRotate>();
        });
        float z = find("Pinwheel").transform.eulerAngles.z;
        frames(10);
        // The pinwheel turns by minus 4 degrees over 10 frames; adding 360 and taking the
        // remainder keeps the expected value in the 0 to 360 range that eulerAngles reports, so a
        // start of 0 expects 356.
        Assert.Equal((z - 4 + 360) % 360, find("Pinwheel").transform.eulerAngles.z, 2);
        // Platform8 has no wrapping script, so its x is the plain distance every platform has
        // travelled from its start.
        float moved = x("Platform8");
        // With more than 0.6 travelled, the first case, starting at 4.5 against maxX 5, has
        // certainly crossed its limit.
        Assert.True(moved > 0.6f);
        // The last case has no type, so it is left out of the checks here, where type.Name is
        // used.
        for (int i = 0; i < cases.Length - 1; i++)
        {
            var (type, start, dir, jump) = cases[i];
            // Each platform should lie at its start plus the travel along its direction plus its
            // jump; with moved = 0.8 the first case expects x 4.5 + 0.8 - 20 = -14.7.
            Vector3 expected = start + dir * moved + jump;
            Vector3 at = find("Platform" + i).transform.position;
            // Only x and y are compared, so a platform's z is not checked.
            Assert.True(Math.Abs(at.x - expected.x) < 0.01f && Math.Abs(at.y - expected.y) < 0.01f, type.Name + " at " + at + ", expected " + expected);
        }
        noErrors();
    }

    [Fact]
    public void gravityFlipsOnAJumpWhileTouchingABlock()
    {
        play(-10, () => Scenes.go("GravityFlip").AddComponent<gravityFlipOnJump>());
        // A jump on the floor with the flipper present gives no jump power but flips gravity and
        // still turns the player, making the bottom blue.
        hold("JUMP");
        Assert.Equal(0, player.jumpPower);
        Assert.True(player.gravity < 0);
        Assert.Equal("blue", player.edgeColors.bottom);
        frames(5);
        // Pressed again five frames later, before reaching the ceiling, the jump leaves gravity
        // flipped.
        hold("JUMP");
        Assert.True(player.gravity < 0);
        until(() => py > 4.4f, 60);
        // Once the player touches the ceiling, whose lower face is at y 5, a jump flips gravity
        // back down.
        hold("JUMP");
        Assert.True(player.gravity > 0);
        until(() => py < -4.4f, 60);
        // Three presses gave two turns, so the press made in mid-air neither flipped nor turned.
        Assert.Equal(2, gc.numberOfRotations);
        Assert.Equal(0, deaths);
        noErrors();
    }

    [Fact]
    public void counterClockwiseJumpsRunOutAtTheJumpLimit()
    {
        play(-10, () =>
        {
            jumpLimiter j = Scenes.go("JumpLimiter").AddComponent<jumpLimiter>();
            // The limit of 2 means the second jump is the last one allowed.
            j.jumpLimit = 2;
            j.countdownAlert = prefab("Countdown", typeof(MeshRenderer), typeof(TextMesh));
            Scenes.go("CounterClockwise").AddComponent<setCounterClockwise>();
        });
        // One frame lets setCounterClockwise take effect before the first jump.
        frames(1);
        Assert.True(player.rotateCounterclockwise);
        hold("JUMP");
        // Counter-clockwise from "red blue yellow green" (top, right, bottom, left) gives a green
        // bottom and a blue top.
        Assert.Equal("green", player.edgeColors.bottom);
        Assert.Equal("blue", player.edgeColors.top);
        // The countdown prefab's copy shows the jumps left, here 1 of 2.
        Assert.Equal("1", find("Countdown(Clone)").GetComponent<TextMesh>().text);
        frames(50);
        Assert.Equal(0, deaths);
        // The jump that reaches the limit kills the player.
        hold("JUMP");
        Assert.Equal(1, deaths);
        noErrors();
    }

    [Fact]
    public void blindersAndItFollowTrackThePlayerAndTheGoalMovesToIt()
    {
        play(-10, () =>
        {
            GameObject b = Scenes.go("Blinders");
            b.AddComponent<Animator>();
            b.AddComponent<blindersController>();
            itFollowsController f = Scenes.go("ItFollows").AddComponent<itFollowsController>();
            f.xClampMin = -5;
            f.xClampMax = 5;
            GameObject.Find("PlayerGoal").AddComponent<L30GoalMove>();
        }, 3);
        Animator blinders = find("Blinders").GetComponent<Animator>();
        frames(1);
        Assert.False(blinders.GetBool("blinder"));
        float goal = x("PlayerGoal");
        // While JUMP is held the blinders close and follow the player, and each frame the goal
        // steps 0.16 towards the player, six steps or 0.96 here.
        hold("JUMP", 5);
        Assert.True(blinders.GetBool("blinder"));
        Assert.Equal(player.transform.position, find("Blinders").transform.position);
        Assert.Equal(goal - 6 * 0.16f, x("PlayerGoal"), 3);
        // The player at x -10 is left of xClampMin, so ItFollows sits pinned at -5.
        Assert.Equal(-5, x("ItFollows"), 3);
        until(() => stats.MaxLevel == L + 1, 100);
        // The blinders open again after the win.
        Assert.False(blinders.GetBool("blinder"));
        noErrors();
    }

    [Fact]
    public void infiniteParkourLaysRandomChunksAndMovesTheGoalToTheEnd()
    {
        play(-10, () =>
        {
            infiniteParkour ip = Scenes.go("InfiniteParkour").AddComponent<infiniteParkour>();
            ip.chunkTotal = 6;
            ip.chunkHolder = Scenes.go("ChunkHolder");
            ip.levelChunks = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                ip.levelChunks[i] = prefab("Chunk" + i, typeof(BoxCollider2D));
                // The chunk widths are 4, 6 and 8 (4 + 2i).
                ip.levelChunks[i].GetComponent<BoxCollider2D>().size = new Vector2(4 + 2 * i, 1);
            }
            ip.levelEnd = prefab("LevelEnd", typeof(BoxCollider2D));
            // The goal is expected at this object's offset of (2, 1) from where the level end
            // lands.
            Scenes.go("GoalLocation", ip.levelEnd, 2, 1);
        });
        Transform holder = find("ChunkHolder").transform;
        // Six chunks plus the level end are parented under the holder.
        Assert.Equal(7, holder.childCount);
        float at = -0.01f;
        for (int i = 0; i < 6; i++)
        {
            Transform c = holder.GetChild(i);
            Assert.Equal(at, c.position.x, 3);
            Assert.Equal(1.5f, c.position.y, 3);
            if (i > 0)
                Assert.NotEqual(holder.GetChild(i - 1).name, c.name);
            // Each chunk starts at the previous one's x plus its collider width minus 0.01; widths
            // 4 then 6 give starts of -0.01, 3.98 and 9.97.
            at += c.GetComponent<BoxCollider2D>().bounds.size.x - 0.01f;
        }
        // The level end sits right after the last chunk without the 0.01 overlap, and the goal
        // lies 2 to its right and 1 above its height of 1.5, at y 2.5.
        Assert.Equal(at + 0.01f + 2, x("PlayerGoal"), 3);
        Assert.Equal(2.5f, y("PlayerGoal"), 3);
        noErrors();
    }
}

// The four boss fights, each in a room built here with the start's helpers. A first life shows the attack
// killing the player; on the second the player is put against the boss's sides and hits go through its touches.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    static readonly string[] sides = { "top", "left", "bottom", "right" };
    /// <summary>
    /// Just above the ledge block: its centre y 0 and height 1 put its top at 0.5, and x -14 is
    /// inside its -17 to -12 span.
    /// </summary>
    static readonly Vector3 ledge = new Vector3(-14, 1);
    GameObject goal { get { return GameObject.Find("PlayerGoal"); } }

    /// <summary>
    /// A missing field is skipped, so one room builder serves all four boss types; a string is
    /// parsed when the field is an enum (the side colours).
    /// </summary>
    static void set(object o, string field, object value)
    {
        var f = o.GetType().GetField(field);
        if (f != null) f.SetValue(o, value is string s && f.FieldType.IsEnum ? Enum.Parse(f.FieldType, s) : value);
    }

    /// <summary>
    /// Unlike set, a field that is not there throws here.
    /// </summary>
    static string get(object o, string field) { return o.GetType().GetField(field).GetValue(o).ToString(); }

    // A boss room: gray floor (top at floorY), walls, a ledge at x -14, the goal out of sight and the boss "Boss"
    // (layer 10, 2x2) at (0, y), its sides painted "top left bottom right", with the parts the boss scripts look up
    // and the prefabs they spawn.
    static T room<T>(float floorY, float y, float startX, float startY, string colours = "yellow blue red green") where T : MonoBehaviour
    {
        GameObject r = Scenes.levelController("Boss", 99, 99).gameObject;
        var gray = HazardBlock.HazardColor.gray;
        Scenes.block("Floor", gray, 0, floorY - 0.5f, 36, 1, r);
        Scenes.block("WallL", gray, -17.5f, 0, 1, 40, r);
        Scenes.block("WallR", gray, 17.5f, 0, 1, 40, r);
        Scenes.block("Ledge", gray, -14.5f, 0, 5, 1, r);
        Scenes.playerStart(startX, startY, r);
        // The goal starts 40 units up, out of the room; each fight waits for it to drop to its
        // final height.
        Scenes.goal(0, 40, r);
        GameObject b = Scenes.go("Boss", r, 0, y);
        b.layer = 10;
        b.AddComponent<Animator>();
        b.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        Scenes.go("bossSpriteHome", b);
        // Starts hidden; fight asserts that the spawn shows it.
        Scenes.sprite("bossBlackSquare", b).enabled = false;
        foreach (string s in new[] { "Top", "Left", "Bottom", "Right" })
            Scenes.sprite("shieldTriangle_" + s, b);
        T boss = b.AddComponent<T>();
        foreach (string c in new[] { "red", "blue", "yellow", "green", "white", "CBred", "CBblue", "CByellow", "CBgreen" })
        {
            GameObject p = Engine.Prefab(c + "Sprite");
            p.AddComponent<SpriteRenderer>().sprite = new Sprite(c);
            set(boss, c + "Sprite", p);
        }
        foreach (string p in new[] { "bossHitParticles", "bossStompParticles", "bossChargeParticles", "goalShine" })
            set(boss, p, particlePrefab(p));
        GameObject defeat = particlePrefab("bossDefeatParticles");
        Scenes.particles("SubEmitterDeath", defeat);
        set(boss, "bossDefeatParticles", defeat);
        // colours must hold four words; fewer throw on c4[i].
        string[] c4 = colours.Split(' ');
        for (int i = 0; i < 4; i++)
            set(boss, sides[i] + "Color", c4[i]);
        return boss;
    }

    // Black blocks moving out both ways from where it is spawned (boss 1's shockwave, boss 4's shockwave spawner).
    static GameObject shockwave()
    {
        GameObject w = Engine.Prefab("Shockwave");
        var s = w.AddComponent<boss1ShockwaveController>();
        // The halves start touching at the spawn point, 0.5 each side.
        s.shockwaveRight = Scenes.block("shockwaveRight", HazardBlock.HazardColor.black, 0.5f, 0, 1, 1.5f, w).gameObject;
        s.shockwaveLeft = Scenes.block("shockwaveLeft", HazardBlock.HazardColor.black, -0.5f, 0, 1, 1.5f, w).gameObject;
        return w;
    }

    // A homing projectile prefab (tag "Projectile") for TurretController.
    static GameObject shot()
    {
        GameObject p = particlePrefab("Projectile");
        p.tag = "Projectile";
        p.AddComponent<CircleCollider2D>().radius = 0.3f;
        Scenes.go("ProjectileSprite", p);
        ProjectileController c = p.AddComponent<ProjectileController>();
        c.collisionMask = 1 << 8;
        c.projectileExplosion = particlePrefab("Explosion");
        c.maxSpeed = 0.3f;
        c.accelleration = 0.03f;
        return p;
    }

    static string colours(object boss) { return string.Join(" ", sides.Select(s => get(boss, s + "Color"))); }

    /// <summary>
    /// The player's edge touching a boss side is the opposite one: against the boss's top, the
    /// player's bottom.
    /// </summary>
    static string facing(string side)
    {
        var e = player.edgeColors;
        return side == "top" ? e.bottom : side == "bottom" ? e.top : side == "left" ? e.right : e.left;
    }

    // Waits until the boss can be hit; jumps on the ledge until a side's colour matches the player's edge that
    // faces it; puts the player against that side (off its centre lines, clear of boss 4's crush and sweep) for
    // 'touch' frames and back on the ledge; waits for the hit to show.
    static void hit(MonoBehaviour boss, int touch = 1)
    {
        Collider2D c = boss.GetComponent<Collider2D>();
        until(() => c.enabled, 400);
        string side;
        while ((side = sides.FirstOrDefault(s => get(boss, s + "Color") == facing(s))) == null)
        {
            hold("JUMP");
            until(() => !player.playerAirborne);
        }
        string before = colours(boss);
        int i = Array.IndexOf(sides, side);
        // The boss box is 2x2, so 1.05 puts the player just past a side. Top and bottom keep x
        // +1.05 and left and right take y 0.6, off the centre lines. z -5 keeps the player in
        // front.
        player.transform.position = c.bounds.center + new Vector3(i == 1 ? -1.05f : 1.05f, i == 0 ? 1.1f : i == 2 ? -1.1f : 0.6f, -5);
        frames(touch);
        player.transform.position = ledge + Vector3.back * 5;
        frames(1);
        // Up to 30 frames for the collider to go off or a side to change colour.
        until(() => !c.enabled || colours(boss) != before, 30);
    }

    // Plays the boss level: the boss spawns (its black square shows, its Animator goes) and its attack kills the player.
    T fight<T>(int n, Action build) where T : MonoBehaviour
    {
        boot();
        layout(n, build);
        playLevel(n);
        T boss = UnityEngine.Object.FindObjectOfType<T>();
        // Unity's null test: true once the Animator component has been destroyed.
        until(() => !boss.GetComponent<Animator>(), 300);
        Assert.True(GameObject.Find("bossBlackSquare").GetComponent<SpriteRenderer>().enabled);
        // The first attack's death; every fight later asserts the total is unchanged by the hits.
        until(() => stats.DeathTotal == 1, 400);
        return boss;
    }

    // The reloaded level's boss, once it has spawned.
    static T again<T>(T old) where T : MonoBehaviour
    {
        T boss = null;
        // level is missing or inactive during the reload; comparing with old skips the boss of the
        // level being left.
        until(() => level && level.gameActive && (boss = UnityEngine.Object.FindObjectOfType<T>()) != old, 200);
        until(() => !boss.GetComponent<Animator>(), 300);
        return boss;
    }

    [Fact]
    public void boss1StompsTakesFourHitsAndDropsTheGoal()
    {
        Boss1Controller boss = fight<Boss1Controller>(24, () =>
        {
            // the bottom (green) does not match the player's top (red) when it stomps on it, but does after a jump
            room<Boss1Controller>(-6, 7, -14, 1, "yellow blue green green").bossShockwaveAttack = shockwave();
        });
        // landed, it sends a shockwave out both ways
        until(() => GameObject.Find("Shockwave(Clone)"), 20);
        Transform wave = GameObject.Find("shockwaveRight").transform;
        float x = wave.position.x;
        frames(2);
        // The wave moves 0.5 a frame: one unit over two frames.
        Assert.Equal(x + 1, wave.position.x, 3);
        boss = again(boss);
        Assert.Equal("yellow", GameObject.Find("shieldTriangle_Top").GetComponent<SpriteRenderer>().sprite.name);
        for (int i = 0; i < 4; i++)
            hit(boss);
        Assert.Equal("black black black black", colours(boss));
        // Half a unit above the floor top at -6.
        until(() => goal.transform.position.y == -5.5f, 800);
        Assert.True(unlocked("CRUSHED"));
        Assert.Equal(1, stats.DeathTotal);
    }

    [Fact]
    public void boss2TurnsFiresBeamsAndIsHitOnTheTurnedSides()
    {
        Boss2Controller boss = fight<Boss2Controller>(49, () =>
        {
            Boss2Controller b = room<Boss2Controller>(-7, 3.5f, 0, -6.5f);
            // 1.5 from the boss centre puts each beam just outside its 2x2 box.
            b.blackBeamDown = beam(b.gameObject, 0, -1.5f, BeamController.BeamDirection.down).gameObject;
            b.blackBeamLeft = beam(b.gameObject, -1.5f, 0, BeamController.BeamDirection.left).gameObject;
            b.blackBeamRight = beam(b.gameObject, 1.5f, 0, BeamController.BeamDirection.right).gameObject;
            dumbTurret(b.transform.parent.gameObject, 10, -6.5f, DumbTurretController.ShootDirection.up, 1);
        });
        Assert.True(boss.blackBeamDown.GetComponent<BeamController>().beamEnabled);
        boss = again(boss);
        // Off the down beam's line at x 0.
        player.transform.position = ledge + Vector3.back * 5;
        BeamController left = boss.blackBeamLeft.GetComponent<BeamController>();
        until(() => left.beamEnabled, 300);
        // turned a quarter clockwise: the left side (blue) is on top
        Assert.Equal("blue", get(boss, "topColor"));
        // The hits wait until the left beam is off again.
        until(() => !left.beamEnabled);
        for (int i = 0; i < 4; i++)
            hit(boss);
        // "top" becomes "shieldTriangle_Top", and so on.
        Assert.DoesNotContain(sides, s => GameObject.Find("shieldTriangle_" + char.ToUpper(s[0]) + s.Substring(1)).GetComponent<Renderer>().enabled);
        until(() => goal.transform.position.y == -6.5f, 800);
        Assert.True(unlocked("PUMMELED"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<DumbTurretController>());
        Assert.Equal(1, stats.DeathTotal);
    }

    [Fact]
    public void boss3FiresItsTurretsAndIsBeatenOnEverySide()
    {
        Boss3Controller boss = fight<Boss3Controller>(74, () =>
        {
            Boss3Controller b = room<Boss3Controller>(-6, 4.5f, -14, 1);
            GameObject[] t = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Left (-1.5, 0), right (1.5, 0) and top (0, 1.5) of the boss centre.
                t[i] = Scenes.go("Turret", b.gameObject, i == 0 ? -1.5f : i == 1 ? 1.5f : 0, i == 2 ? 1.5f : 0);
                t[i].AddComponent<Animator>();
                TurretController tc = t[i].AddComponent<TurretController>();
                tc.fireInterval = 1;
                tc.collisionMask = (1 << 8) | (1 << 9) | (1 << 10);
                tc.projectileObject = shot();
            }
            b.turretLeft = t[0];
            b.turretRight = t[1];
            b.turretTop = t[2];
        });
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ProjectileController>());
        boss = again(boss);
        for (int i = 0; i < 4; i++)
            hit(boss);
        // Unlike the other fights, this goal stops at 3.5, well above the floor at -6.
        until(() => goal.transform.position.y == 3.5f, 800);
        Assert.True(unlocked("SNIPED"));
        Assert.Equal(40, boss.turretTop.transform.position.y);
        Assert.Equal(1, stats.DeathTotal);
    }

    [Fact]
    public void boss4CrushesAndLosesFiveShieldsThreeTimes()
    {
        Boss4Controller boss = fight<Boss4Controller>(99, () =>
        {
            Boss4Controller b = room<Boss4Controller>(-9.5f, 5, -14, -9);
            GameObject r = b.transform.parent.gameObject;
            var black = HazardBlock.HazardColor.black;
            b.leftBlackWall = Scenes.block("leftBlackWall", black, -18.5f, 0, 0.5f, 2.5f, r).gameObject;
            b.rightBlackWall = Scenes.block("rightBlackWall", black, 18.5f, 0, 0.5f, 2.5f, r).gameObject;
            b.bottomBlackWall = Scenes.block("bottomBlackWall", black, 0, -9, 3, 0.5f, r).gameObject;
            b.phase1GroundLeft = Scenes.block("phase1GroundLeft", HazardBlock.HazardColor.gray, -8, -5, 4, 1, r).gameObject;
            b.phase1GroundRight = Scenes.block("phase1GroundRight", HazardBlock.HazardColor.gray, 8, -5, 4, 1, r).gameObject;
            b.bossColorShield = particlePrefab("colorShield");
            Scenes.particles("CBTexture", b.bossColorShield);
            b.shockwaveSpawner = shockwave();
            dumbTurret(r, 10, 12, DumbTurretController.ShootDirection.up, 1).gameObject.AddComponent<boss4TurretOscellate>();
        });
        // it came down on the player between its black walls
        Assert.InRange(boss.rightBlackWall.transform.position.x - boss.transform.position.x, 1.8f, 2.2f);
        Assert.InRange(boss.leftBlackWall.transform.position.x - boss.transform.position.x, -2.2f, -1.8f);
        boss = again(boss);
        // a touch held for frames is one hit; the next, separate touch is the next
        FieldInfo hits = typeof(Boss4Controller).GetField("hitCounter", BindingFlags.NonPublic | BindingFlags.Instance);
        // Four frames of touching count as one hit.
        hit(boss, 4);
        Assert.Equal(1, hits.GetValue(boss));
        hit(boss);
        Assert.Equal(2, hits.GetValue(boss));
        // Three more, five in all.
        for (int i = 2; i < 5; i++)
            hit(boss);
        // five bring on its enraged attacks; a lone hit ends them, and it goes back to its normal ones (the bottom wall
        // no longer brought up) until they kill the player
        hit(boss);
        frames(20);
        until(() =>
        {
            // Fails on the first frame the bottom wall is at -8.5 or above.
            Assert.True(boss.bottomBlackWall.transform.position.y < -8.5f);
            return stats.DeathTotal == 2;
        }, 600);
        boss = again(boss);
        DumbTurretController turret = UnityEngine.Object.FindObjectOfType<DumbTurretController>();
        // Three rounds of five hits.
        for (int i = 0; i < 15; i++)
            hit(boss);
        // its death ends the shots in the air
        frames(40);
        // Shots are still in the air but their colliders are off.
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<DumbProjectileController>());
        Assert.All(UnityEngine.Object.FindObjectsOfType<DumbProjectileController>(), p => Assert.False(p.GetComponent<BoxCollider2D>().enabled));
        Assert.DoesNotContain("ERROR", log.ToString());
        until(() => goal.transform.position.y == -9f, 800);
        Assert.True(unlocked("TRIUMPH"));
        Assert.Equal(500, turret.fireInterval);
        // The oscillating script has moved the turret off its start at x 10.
        Assert.NotEqual(10f, turret.transform.position.x);
        Assert.Equal(2, stats.DeathTotal);
    }
}

// The generated backgrounds, the beam's wave mesh, the logo flip, cycling texts, camera follow and shake, the
// fade and the aspect warning.
public class VisualEffectTests : GameTest
{
    [Fact]
    public void menuBackgroundLogoFlipCyclingTextAndAspectWarning()
    {
        boot();
        // the menu's background: 2x2 tiles over the 40x25 field and a tile more, coloured from the gradient
        Mesh tiles = GameObject.Find("Background").GetComponent<MeshFilter>().mesh;
        // 40/2 + 1 = 21 columns and 25/2 rounded up + 1 = 14 rows, 4 vertices a tile: 1176.
        Assert.Equal(21 * 14 * 4, tiles.vertexCount);
        Assert.All(tiles.colors, c => Assert.InRange(c.r, 0.15f, 0.3f));
        Assert.True(tiles.colors.Distinct().Count() > 10);
        Transform logo = GameObject.Find("logoBox").transform;
        TMPro.TextMeshProUGUI names = GameObject.Find("controllerNames").GetComponent<TMPro.TextMeshProUGUI>();
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 140; i++)
        {
            frames(1);
            if (seen.LastOrDefault() != names.text) seen.Add(names.text);
        }
        // seen keeps only changes, so this is the order with no repeats within 140 frames.
        Assert.Equal(new[] { "", "PlayStation", "Switch", "Xbox" }, seen);
        Assert.Equal(0, logo.eulerAngles.z);
        until(() => Mathf.Abs(logo.eulerAngles.z - 180) < 1, 400);
        // a square window: the warning is raised (time slowed) and at once overridden; the view fits the aspect
        Screen.SetResolution(1000, 1000, false);
        frames(1);
        Assert.Contains("aspect ratio override!", log.ToString());
        Assert.Equal(1, Time.timeScale);
        // The view is 35 units across: 35 / aspect 1 / 2 = 17.5.
        Assert.Equal(17.5f, gc.gameCamera.orthographicSize, 3);
        Assert.False(GameObject.Find("aspectWarningText").GetComponent<MeshRenderer>().enabled);
        Screen.SetResolution(1920, 1080, true);
        frames(1);
        // 35 / (16/9) / 2 is about 9.84.
        Assert.Equal(35 / (1920 / 1080f) / 2, gc.gameCamera.orthographicSize, 3);
    }

    [Fact]
    public void levelBackgroundBeamWaveCameraAndFade()
    {
        boot();
        layout(3, () =>
        {
            GameObject r = Scenes.levelController("Visuals", 10, 2).gameObject;
            Scenes.block("Floor", HazardBlock.HazardColor.gray, 0, -5.5f, 30, 1, r);
            Scenes.block("Wall", HazardBlock.HazardColor.gray, 15.5f, 0, 1, 20, r);
            Scenes.block("Black", HazardBlock.HazardColor.black, -1, -4.5f, 1, 1, r);
            Scenes.playerStart(-12, -4.5f, r);
            Scenes.goal(-14, 8, r);
            beam(r, -10, 3, BeamController.BeamDirection.right, BeamController.BeamColor.red);
            Scenes.background();
        });
        playLevel(3);
        // the level's background: a primary colour, 0.75x1 triangles over the 40x25 tile, remade every frame (the old
        // mesh destroyed)
        Color primary = GameObject.Find("BackgroundFlat").GetComponent<Renderer>().material.color;
        Assert.Equal(primary, GameObject.Find("BackgroundTile").GetComponent<Renderer>().material.color);
        Assert.InRange(primary.g, 0.2f, 0.5f);
        MeshFilter tile = GameObject.Find("BackgroundTile").GetComponent<MeshFilter>();
        Mesh before = tile.mesh;
        // 40/0.75 rounded up = 54 columns, 25 rows, 3 vertices a triangle: 4050.
        Assert.Equal(54 * 25 * 3, before.vertexCount);
        frames(1);
        Assert.NotSame(before, tile.mesh);
        // Unity's == treats a destroyed mesh as null.
        Assert.True(before == null);
        Assert.Contains(primary, tile.mesh.colors);
        // the beam's wave: a strip of 11 vertex pairs from the emitter to the wall, moving
        MeshFilter wave = UnityEngine.Object.FindObjectOfType<WaveController>().GetComponent<MeshFilter>();
        Vector3[] v = wave.mesh.vertices;
        // meshDetail 10 gives 11 pairs, 22 vertices.
        Assert.Equal(22, v.Length);
        // From the emitter at -10, offset 0.51, to the wall's inner face at 15: 24.49.
        Assert.Equal(15 - (-10 + 0.51f), wave.mesh.bounds.size.x, 1);
        frames(1);
        Assert.NotEqual(v, wave.mesh.vertices);
        // the camera follows the walking player; a death shakes it, then it settles, under a black fade
        Transform cam = gc.gameCamera.transform;
        hold("RIGHT", 60);
        // The camera's x trails the player's by 0 to 2.
        Assert.InRange(cam.position.x - player.transform.position.x, -2, 0);
        int draws = GUI.drawTextureCount;
        LevelController old = level;
        hold("RIGHT", 10);
        Assert.Equal(1, stats.DeathTotal);
        float[] y = new float[12];
        // i advances and a frame is stepped after each reading.
        for (int i = 0; i < y.Length; i++, frames(1))
            y[i] = cam.position.y;
        // A frame-to-frame jump over 0.05 is the shake.
        Assert.Contains(y.Zip(y.Skip(1), (a, b) => Mathf.Abs(a - b)), d => d > 0.05f);
        Assert.True(GUI.drawTextureCount > draws);
        // The fade is black: zero RGB, alpha 0.5 to 1.
        Assert.Equal(0, GUI.color.r + GUI.color.g + GUI.color.b);
        Assert.InRange(GUI.color.a, 0.5f, 1);
        frames(10);
        float settled = cam.position.y;
        frames(1);
        Assert.Equal(settled, cam.position.y, 2);
        // and the fade lifts off the reloaded level
        until(() => level && level.gameActive && !ReferenceEquals(level, old), 300);
        draws = GUI.drawTextureCount;
        frames(5);
        // No more draws: the fade is gone.
        Assert.Equal(draws, GUI.drawTextureCount);
    }
}

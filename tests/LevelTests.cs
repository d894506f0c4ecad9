// Playing a level, death and restart, keys and collectibles, replay, speedrun and ghosts.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using C = HazardBlock.HazardColor;

/// <summary>
/// Each test boots the game, lays out small rooms or plays level 00, then drives the pad and checks
/// the HUD, the stats and the managers on the game controller.
/// </summary>
public class LevelTests : GameTest
{
    // A small room for level n: gray floor (top y = -5) and walls, the start at (sx, sy), the goal at (gx, -4.5).
    static void room(int n, float gx = -8, Action<LevelController> extra = null, float sx = -10, float sy = -4.5f)
    {
        layout(n, () =>
        {
            // The run test treats 10 and 2 as the level's goal: 10 s and 2 rotations.
            LevelController lc = Scenes.levelController("Room", 10, 2);
            // The floor is 32 wide and reaches under both walls; with no ceiling the room is open
            // at the top.
            Scenes.block("Floor", C.gray, 0, -5.5f, 32, 1);
            Scenes.block("WallL", C.gray, -15.5f, 0, 1, 20);
            Scenes.block("WallR", C.gray, 15.5f, 0, 1, 20);
            Scenes.playerStart(sx, sy);
            Scenes.goal(gx, -4.5f);
            // extra receives the level controller, so a test can set fields such as
            // platinumLevelTime as well as add blocks.
            if (extra != null) extra(lc);
        });
    }

    static void black(float x) { Scenes.block("Black", C.black, x, -4.5f, 1, 1); }

    // Holds dir until the level is won (gameActive false) or lost (the level unloaded).
    static void walk(string dir = "RIGHT")
    {
        // The level is captured first because a death unloads it; !l then uses Unity's
        // destroyed-object check to end the wait.
        LevelController l = level;
        pad.setButton(dir, true);
        until(() => !l || !l.gameActive, 400);
        // The button is let go so later steps do not start with it still held.
        pad.setButton(dir, false);
    }

    static void toMenu()
    {
        hold("PAUSE");
        until(() => menu && gc.mainMenuActive, 600);
    }

    // From the menu: level n, w frames of waiting (and jumps), the win, then back to the menu from the next level.
    static void run(int n, int w = 0, int jumps = 0)
    {
        // The next level gets a room too, so the win has a level to move on to, which at(n + 1)
        // checks.
        room(n + 1);
        playLevel(n);
        // Each jump is held for 45 frames, the length the other tests use for a full turn on the
        // ground.
        for (int i = 0; i < jumps; i++)
            hold("JUMP", 45);
        // Waiting w frames lengthens the recorded time, for tests comparing slow and fast runs.
        frames(w);
        walk();
        at(n + 1);
        toMenu();
    }

    static string hud(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
    static float x { get { return player.transform.position.x; } }
    static float y { get { return player.transform.position.y; } }
    /// <summary>
    /// The order is top, right, bottom and left, the same order the assertions use.
    /// </summary>
    static string edges { get { var e = player.edgeColors; return e.top + " " + e.right + " " + e.bottom + " " + e.left; } }

    // ---------- the jobs ----------

    [Fact]
    public void theStartLevelIsPlayedToItsGoal()
    {
        boot();
        // From the menu, SELECT starts the real level 00, not a test room.
        hold("SELECT");
        frames(100);
        Assert.Equal("L00", level.gameObject.scene.name);
        hold("RIGHT", 55);
        // over the yellow bridge, down through the red one, stopped in the dip by the gray floor
        Assert.Equal(-5.5f, x, 1);
        Assert.Equal(-5.5f, y, 1);
        hold("JUMP+RIGHT", 10);
        Assert.Equal("green red blue yellow", edges);
        // The timer reads like "04.123 / 10.00": two digits starting with 0, three decimals,
        // against the 10 s goal.
        Assert.Matches(@"^0\d\.\d{3} / 10\.00$", hud("textTimer"));
        Assert.Equal("00: Color Basics", hud("textLevelName"));
        hold("RIGHT", 120);
        // One turn shows as 90° against a goal of two turns, or 180°.
        Assert.Equal("90° / 180°", hud("textRotation"));
        hold("JUMP+RIGHT", 20);
        hold("RIGHT", 20);
        Assert.False(level.gameActive);
        var s = gc.playerStatsManager;
        Assert.InRange(s.getLevelTime(0), 4, 6);
        Assert.Equal(2, s.getLevelRotations(0));
        // The time and rotation medals are characters of strings, joined here; "11" means one
        // medal of each kind.
        Assert.Equal("11", "" + stats.LevelTimesMedal[0] + stats.LevelRotationsMedal[0]);
        Assert.Equal(1, stats.MaxLevel);
        at(1);
        Assert.Equal("01: Color Basics", hud("textLevelName"));
        // turned to a blue bottom and put on the blue moving block: it carries the player both ways along its path
        hold("JUMP", 45);
        Transform lift = GameObject.Find("MovingBlock").transform;
        // The player is put 0.76 above the lift's centre, so it lands on the lift.
        player.transform.position = new Vector3(lift.position.x, lift.position.y + 0.76f, player.transform.position.z);
        frames(2);
        // The offset is taken after two frames of settling; right and left record the lift's
        // extremes.
        float offset = x - lift.position.x, from = lift.position.x, right = from, left = from;
        for (int i = 0; i < 300; i++)
        {
            frames(1);
            right = Math.Max(right, lift.position.x);
            left = Math.Min(left, lift.position.x);
            // On every frame the player keeps the same horizontal offset from the lift, to two
            // decimals.
            Assert.Equal(offset, x - lift.position.x, 2);
        }
        // The lift went more than 1 right of its start and covered over 4 in all, so the player
        // was carried both ways.
        Assert.True(right > from + 1 && left < right - 4, from + " " + left + " " + right);
    }

    [Fact]
    public void deathReloadsAndCountsResetDoesNotPauseSaves()
    {
        boot();
        // The black block spans x -11 to -9 at y -2, right above the start at x -10.
        room(0, 14, lc => Scenes.block("Black", C.black, -10, -2, 2, 1));
        hold("SELECT");
        at(0);
        var first = level;
        hold("JUMP", 30);                    // the head hits the black block
        at(0, first);
        Assert.Equal(1, stats.DeathTotal);
        Assert.Equal(1, gc.levelDeathCount);
        // The reload starts the attempt with zero rotations.
        Assert.Equal(0, gc.numberOfRotations);
        var second = level;
        // RESET reloads the level without counting a death.
        hold("RESET");
        at(0, second);
        Assert.Equal(1, stats.DeathTotal);
        Assert.Equal(-10f, x, 1);
        hold("RIGHT", 20);
        hold("JUMP+RIGHT", 40);
        toMenu();
        restart();
        Assert.Equal(1, stats.DeathTotal);
        Assert.Equal(2, stats.RotationTotal);    // one before the death, one before PAUSE
    }

    [Fact]
    public void keyOpensItsLockAndTheCollectibleCountsAtTheWin()
    {
        boot();
        room(0, 0, lc =>
        {
            Scenes.key(1, -8.5f, -4.5f);
            // Lock 1 spans y -5 to -1 at x -6, blocking the way to the goal at 0 until key 1 is
            // taken.
            Scenes.lockBlock(1, -6, -3, 1, 4);
            Scenes.collectible(12, -3, -4.5f);
        });
        // Thirteen flags with only index 12 unset; collecting number 12 completes the set, which
        // the SCAVENGER check relies on.
        stats.Collectibles = "1111111111110";
        hold("SELECT");
        at(0);
        walk();
        Assert.Equal("1111111111111", stats.Collectibles);
        Assert.True(unlocked("OH_A_PIECE_OF_CANDY"));
        Assert.True(unlocked("SCAVENGER"));
    }

    [Fact]
    public void replayRepeatsTheLevelAfterAWinAndADeath()
    {
        boot();
        // The black block at x -12 is behind the start at -10, so walking left kills the player.
        room(0, -8, lc => black(-12));
        // On the menu, UP turns on replay.
        hold("UP");
        Assert.True(gc.replayLevel);
        hold("SELECT");
        at(0);
        var first = level;
        walk();
        at(0, first);
        // With replay on, the win reloads level 0 instead of moving on, though MaxLevel still
        // records it.
        Assert.Equal(0, stats.CurrentLevel);
        Assert.Equal(1, stats.MaxLevel);
        Assert.NotEqual(0, gc.playerStatsManager.getLevelTime(0));
        var second = level;
        // A turn first, so the check after the death shows the rotation count reset.
        hold("JUMP", 45);
        walk("LEFT");
        at(0, second);
        Assert.Equal(1, stats.DeathTotal);
        Assert.Equal(0, stats.CurrentLevel);
        Assert.Equal(0, gc.numberOfRotations);
    }

    [Fact]
    public void speedrunFromItsButtonToTheWinScreen()
    {
        boot();
        room(0, -8, lc => black(-12));
        room(99);
        // On the menu, LEFT picks speedrun mode.
        hold("LEFT");
        hold("SELECT");
        at(0);
        Assert.True(gc.speedrunModeEnabled);
        frames(2);
        Assert.Equal("00", hud("textDeathCount"));
        // The personal best reads "00/99" before any run.
        Assert.Equal("00/99", hud("textPB"));
        var first = level;
        // Fifty frames of waiting push the speedrun time past 1 s before the death.
        frames(50);
        walk("LEFT");
        at(0, first);
        frames(2);
        Assert.Equal("01", hud("textDeathCount"));
        float shown = float.Parse(hud("textTimer"));
        // The shown timer may trail the real time by at most 0.1 s.
        Assert.InRange(shown, gc.speedrunTime, gc.speedrunTime + 0.1f);
        Assert.True(gc.speedrunTime > 1);
        // The next win moves on from 98 to 99, the last level laid out here.
        stats.CurrentLevel = 98;             // on to the last level
        walk();
        at(99);
        walk();
        until(() => UnityEngine.Object.FindObjectOfType<WinScreenController>(), 600);
        frames(2);
        // The run's total is stored exactly as timed.
        Assert.Equal(gc.speedrunTime, stats.SpeedrunTotal);
        Assert.Equal(100, stats.MaxLevel);
        foreach (string key in new[] { "SPEEDSTER", "TRUE_SPEEDRUN", "SELF_IMPROVEMENT", "ONE_EIGHTY_K_DEGREES" })
            Assert.True(unlocked(key), key);
        Assert.Contains("Speedrun complete!", hud("WinStats"));
        Assert.Contains("Deaths: 1", hud("WinStats"));
        // once the credits have run, a button returns to the menu
        frames(250);
        hold("SELECT");
        until(() => menu && gc.mainMenuActive, 600);
    }

    [Fact]
    public void ghostRecordedOnceBeatenAndReplayed()
    {
        // Under a culture with a decimal comma, the record, split on ',' and parsed with
        // InvariantCulture, must still use dots inside its numbers.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        boot();
        room(0, 0);
        gc.playerStatsManager.setLevelTime(99, 900);     // the game is beaten
        hold("SELECT");
        at(0);
        walk();
        // The recording holds one comma-separated entry per sample, each with x and y separated by
        // '|'.
        string[] rec = gc.ghostRecordingManager._ghostRecordings["0"].Split(',');
        at(1);
        toMenu();
        menu.buttonGhost.isOn = true;
        Assert.True(gc.ghostModeEnabled);
        playLevel(0);
        ghostController ghost = UnityEngine.Object.FindObjectOfType<ghostController>();
        Assert.NotNull(ghost);
        frames(30);
        // After 30 frames the ghost is expected at the 30th recorded entry.
        string[] f = rec[29].Split('|');
        Assert.Equal(float.Parse(f[0], CultureInfo.InvariantCulture), ghost.transform.position.x, 2);
        Assert.Equal(float.Parse(f[1], CultureInfo.InvariantCulture), ghost.transform.position.y, 2);
        Assert.Equal(-10f, x, 1);           // the player stays, the ghost walks
    }

    // ---------- the rules under them ----------

    static Color textColor(string name) { return GameObject.Find(name).GetComponent<MeshRenderer>().sharedMaterials[0].color; }

    [Fact]
    public void matchingEdgeStopsOtherPassesBlackKillsLiftCarries()
    {
        boot();
        room(0, 14, lc =>
        {
            // Red spans x -8.5 to -7.5 and blue spans -5.5 to -4.5; the player's right edge starts
            // blue.
            Scenes.block("Red", C.red, -8, -3.5f, 1, 3);
            Scenes.block("Blue", C.blue, -5, -3.5f, 1, 3);
            black(-2);
        });
        playLevel(0);
        var first = level;
        hold("RIGHT", 40);
        // Stopped half a unit short of the blue face at -5.5, so only the matching colour blocks.
        Assert.Equal(-6f, x, 1);             // through the red wall, stopped by the blue one: right edge blue
        hold("JUMP", 45);
        Assert.Equal("green red blue yellow", edges);
        // Level 0 is laid out again before the death, so the reload uses this room: the start at
        // (-10, -4) over a yellow lift whose top is at -4.5.
        room(0, 14, lc => Scenes.movingBlock("Lift", C.yellow, -10, -4.75f, 2, 0.5f, new Vector3(0, 4, 0), 2), -10, -4);
        walk();                              // right edge red: through the blue wall into the black block
        Assert.Equal(1, stats.DeathTotal);
        at(0, first);
        Transform lift = GameObject.Find("Lift").transform;
        for (int i = 0; i < 60; i++)
        {
            frames(1);
            // The player's centre sits 0.5 above its bottom and the lift's top 0.25 above its
            // centre, so the two line up on every frame.
            Assert.Equal(0, y - 0.5f - (lift.position.y + 0.25f), 2);      // on the lift, risen with it
        }
        // In 60 frames the lift rose more than 1.75 from its start.
        Assert.True(lift.position.y > -3);
    }

    // A bottom corner caught in a gray block whose top is below the player's middle: nothing beside the middle to push
    // off from, so no shove sideways on either side.
    [Fact]
    public void aCornerInAGrayBlockBelowTheMiddleIsNotShovedAside()
    {
        boot();
        // The step's top is at y -0.5, and its sides are at x plus and minus 0.5.
        room(0, 14, lc => Scenes.block("Step", C.gray, 0, -1, 1, 1));
        playLevel(0);
        foreach (float side in new[] { 1f, -1f })
        {
            // At y -0.05 the player's bottom is at -0.55, so a corner overlaps the step by 0.05 on
            // each axis.
            player.transform.position = new Vector3(side * 0.95f, -0.05f, player.transform.position.z);
            frames(1);
            Assert.Equal(side * 0.95f, x, 2);
        }
    }

    [Fact]
    public void jumpsTurnClockwiseFromTheGroundOrAWallOnly()
    {
        boot();
        // The goal is at -12 and the player starts at 14, near the right wall.
        room(0, -12, null, 14);
        playLevel(0);
        // A green channel of 0.858 in the rotation text marks a count within the goal of 2.
        Assert.Equal(0.858f, textColor("textRotation").g);     // within the goal: gold
        foreach (string bottom in new[] { "blue", "red", "green" })
        {
            hold("JUMP", 45);
            Assert.Equal(bottom, player.edgeColors.bottom);
        }
        // Three turns exceed the goal, and the green channel drops to 0.76.
        Assert.Equal(0.76f, textColor("textRotation").g);       // over the goal: gray
        // This is the fourth turn, on the ground; the next press comes while the player is in the
        // air.
        hold("JUMP", 5);
        hold("JUMP", 45);                    // pressed in the air: no turn
        Assert.Equal(4, gc.numberOfRotations);
        // Four turns bring the edges back to the start.
        Assert.Equal("red blue yellow green", edges);
        pad.setButton("RIGHT", true);
        hold("JUMP", 5);
        hold("JUMP", 8);                     // against the wall in the air: a wall jump away from it
        pad.setButton("RIGHT", false);
        // One jump from the floor and one off the wall make two more turns.
        Assert.Equal(6, gc.numberOfRotations);
        Assert.True(x < 14);
    }

    [Fact]
    public void goalKeepsTheBestTimeAndRotationsAndGivesMedals()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");     // a decimal comma
        boot();
        // Platinum needs under 0.5 s.
        room(0, -8, lc => lc.platinumLevelTime = 0.5f);
        var s = gc.playerStatsManager;
        run(0, 0, 3);                        // about 3 s with 3 rotations (goal: 10 s, 2 rotations)
        float t = s.getLevelTime(0);
        Assert.InRange(t, 2, 4);
        Assert.Equal(0, s.getLevelTime(1));
        Assert.Equal(3, s.getLevelRotations(0));
        // "10" means a time medal (under 10 s) and no rotation medal (3 is over 2).
        Assert.Equal("10", "" + stats.LevelTimesMedal[0] + stats.LevelRotationsMedal[0]);
        run(0, 500, 1);                      // slower, 1 rotation
        // The slower run keeps the best time, while the rotation count falls to 1 and earns its
        // medal.
        Assert.Equal(t, s.getLevelTime(0));
        Assert.Equal(1, s.getLevelRotations(0));
        Assert.Equal("11", "" + stats.LevelTimesMedal[0] + stats.LevelRotationsMedal[0]);
        // With no waiting or jumps, the run falls under 0.5 s, giving time medal '2'.
        run(0);                              // within the platinum time
        Assert.True(s.getLevelTime(0) < 0.5f);
        Assert.Equal('2', stats.LevelTimesMedal[0]);
        Assert.True(unlocked("WHATS_THIS"));
    }

    [Fact]
    public void otherKeyKeepsTheLockAndACollectibleLostToDeathIsNotRecorded()
    {
        boot();
        room(0, 0, lc =>
        {
            Scenes.key(2, -9, -4.5f);
            Scenes.collectible(5, -8, -4.5f);
            Scenes.lockBlock(1, -6, -3, 1, 4);
            black(-12);
        });
        room(1, 0, lc => Scenes.collectible(7, -9, -4.5f));
        playLevel(0);
        var first = level;
        hold("RIGHT", 30);
        // Key 2 is taken, but lock 1 stops the player half a unit before its face at -6.5;
        // collectible 5 at -8 was passed and picked up.
        Assert.Equal(-7f, x, 1);             // key 2 leaves lock 1 shut
        // The reload after the death uses a room with no key, lock or collectible.
        room(0, 0);
        walk("LEFT");                        // into the black block: the collectible goes with the run
        at(0, first);
        walk();
        // The collectible picked up before the death is not recorded.
        Assert.Equal("0000000000000", stats.Collectibles);
        Assert.False(unlocked("OH_A_PIECE_OF_CANDY"));
        at(1);
        walk();
        // Collectible 7 in level 1 sets only the eighth flag, index 7.
        Assert.Equal("0000000100000", stats.Collectibles);
        Assert.True(unlocked("OH_A_PIECE_OF_CANDY"));
        Assert.False(unlocked("SCAVENGER"));
    }

    [Fact]
    public void downCancelsReplaySoTheWinMovesOn()
    {
        boot();
        room(0);
        hold("UP");
        // DOWN after UP turns replay back off.
        hold("DOWN");
        Assert.False(gc.replayLevel);
        hold("SELECT");
        at(0);
        walk();
        at(1);
    }

    [Fact]
    public void speedrunPaceAgainstTheRecordAndOnlyALongPauseExits()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        boot();
        room(0);
        room(1);
        // The record holds one time per level reached: level 1 at 0.01 s.
        stats.SpeedrunTimes = "0,0.01";      // the record reached level 1 at once
        hold("LEFT");
        hold("SELECT");
        at(0);
        walk();
        at(1);
        Assert.Equal(2, gc.speedrunTimeTracking.Split(',').Length);
        // The rotation text now shows the gap to the record, formatted with three decimals in the
        // current culture.
        Assert.Equal((gc.speedrunTime - 0.01f).ToString("F3"), hud("textRotation"));
        // A green channel of 0.258 marks being behind the record.
        Assert.Equal(0.258f, textColor("textRotation").g);      // behind: red
        // A 30-frame pause does not leave the run, but the 70-frame one does, and it also ends
        // speedrun mode.
        hold("PAUSE", 30);
        Assert.True(level.gameActive);
        hold("PAUSE", 70);
        until(() => menu && gc.mainMenuActive, 600);
        Assert.False(gc.speedrunModeEnabled);
        Assert.Equal(0, stats.CurrentLevel);
    }

    [Fact]
    public void ghostRecordedAtAConventionAndAShorterRunReplacesIt()
    {
        // In convention mode, ghosts are recorded without the game being beaten.
        Scenes.conventionMode = true;
        boot();
        room(0, 0);
        var ghosts = gc.ghostRecordingManager._ghostRecordings;
        run(0, 50);
        string slow = ghosts["0"];
        run(0);
        string fast = ghosts["0"];
        // The faster run has fewer samples and replaces the slower recording.
        Assert.True(fast.Length < slow.Length);
        run(0, 100);
        // A slower run leaves the faster recording in place.
        Assert.Equal(fast, ghosts["0"]);
        Scenes.conventionMode = false;
        restart();
        room(1, 0);
        // With convention mode off and nothing marking the game beaten, no ghost is stored for
        // level 1.
        run(1);
        Assert.False(gc.ghostRecordingManager._ghostRecordings.ContainsKey("1"));
    }
}

// Every achievement rule reaches the Steam stand-in (Client.Instance.Achievements), 110% and the reset.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that build small rooms with layout, set the player's stats directly and play them through
/// pad input, then check through unlocked which Steam achievements are set. The helpers room and
/// die are shared, and die depends on at waiting for a new LevelController instance.
/// </summary>
public class AchievementTests : GameTest
{
    /// <summary>
    /// Joins f(i) for i 0..112 with sep; for example, each(i =&gt; "1") gives 113 ones with no
    /// separator.
    /// </summary>
    static string each(Func<int, string> f, string sep = "") { return string.Join(sep, Enumerable.Range(0, 113).Select(f)); }

    // Level n: the player on a gray floor between a black block (LEFT: death) and the goal (RIGHT: a win).
    static void room(int n, Action extra = null, float platinum = 0)
    {
        // This replaces level n's builder, so the room only appears once the level is loaded.
        layout(n, () =>
        {
            LevelController lc = Scenes.levelController("Room", 10, 2);
            // The default is 0; two tests set 5.
            lc.platinumLevelTime = platinum;
            Scenes.block("Floor", HazardBlock.HazardColor.gray, 0, -1, 20, 1);
            Scenes.block("Black", HazardBlock.HazardColor.black, -3, 0, 1, 1);
            Scenes.playerStart(0, 0);
            Scenes.goal(3, 0);
            if (extra != null) extra();
        });
    }

    static void die()
    {
        // The current controller is kept because at waits for a controller that is not this one,
        // which lets the reload of the same level be seen.
        LevelController old = level;
        hold("LEFT", 20);
        at(stats.CurrentLevel, old);
    }

    [Fact]
    public void aPlatinumWinOnLevel42ReachesSteam()
    {
        boot();
        room(42, null, 5);
        playLevel(42);
        hold("RIGHT", 20);
        Assert.True(unlocked("FURIOUS_FLIPPING"));
        Assert.False(unlocked("DIDNT_GET_SHOT"));
    }

    [Fact]
    public void deathRulesOfTheRunAndTheLevel()
    {
        boot();
        room(0);
        room(1);
        // After this, the 20 deaths on level 1 bring the total to 499 and the 21st brings it to
        // 500.
        stats.DeathTotal = 479;
        playLevel(0);
        hold("RIGHT", 20);
        // Winning level 0 moves play to level 1, so the deaths that follow count there.
        at(1);
        die();
        Assert.True(unlocked("AT_LEAST_YOU_TRIED"));
        for (int i = 0; i < 19; i++)
            die();
        // At this point there have been 20 deaths on level 1 and 499 in total.
        Assert.False(unlocked("WHAT_DOESNT_KILL_YOU"));
        die();
        Assert.True(unlocked("WHAT_DOESNT_KILL_YOU"));
        Assert.False(unlocked("PERSERVERENCE"));
        // This is the first win after those deaths.
        hold("RIGHT", 20);
        Assert.True(unlocked("PERSERVERENCE"));
    }

    [Fact]
    public void medalRotationAndBonusCountsAtAWin()
    {
        boot();
        room(71, () => Scenes.key(1, -2, 3), 5);
        // all medals but level 71's time medal (14 platinum ones), bonus levels done, 5000 rotations
        stats.LevelTimesMedal = each(i => i == 71 ? "0" : i < 14 ? "2" : "1");
        stats.LevelRotationsMedal = each(i => "1");
        // Levels 100..112 get "50" and the others get "0", as a comma list.
        stats.LevelTimes = each(i => i >= 100 ? "50" : "0", ",");
        stats.RotationTotal = 5000;
        playLevel(71);
        hold("JUMP");
        // Landing after the jump is awaited, so that a rotation is in before NAUSEA is checked; it
        // is still locked at this point.
        until(() => !player.playerAirborne);
        Assert.False(unlocked("NAUSEA"));
        hold("RIGHT", 20);
        foreach (string key in new[] { "DIDNT_GET_SHOT", "SUMMIT", "LOCKDOWN", "NAUSEA", "FAST_MOVES", "GAME_BREAKER",
            "SMART_MOVES", "GATHERER", "HOARDER", "SHINE_KING" })
            Assert.True(unlocked(key), key);
        Assert.False(unlocked("FURIOUS_FLIPPING"));
    }

    static void painbow(float y)
    {
        GameObject g = Scenes.go("EnemyPainbow", null, 0, y);
        g.tag = "Enemy";
        g.layer = 10;
        g.AddComponent<BoxCollider2D>().size = Vector2.one;
        EnemyController e = g.AddComponent<EnemyController>();
        // With gravity and speed at zero, the enemy stays where it is placed.
        e.gravity = e.enemySpeed = 0;
        e.topColor = EnemyController.EnemyColor.yellow;
        GameObject part = Engine.Prefab("enemyPart");
        part.AddComponent<SpriteRenderer>();
        part.AddComponent<ParticleSystem>();
        // Each public GameObject field of EnemyController gets the same part, so whichever prefab
        // it spawns exists.
        foreach (var f in typeof(EnemyController).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(e, part);
    }

    [Fact]
    public void levelScriptsNoGroundPainbowAndCheese()
    {
        boot();
        layout(5, () =>
        {
            Scenes.levelController("No ground", 10, 2);
            Scenes.go("NoGround").AddComponent<AchievementNoGround>();
            // There is no floor, so the player falls from y 4 onto the goal below.
            Scenes.playerStart(0, 4);
            Scenes.goal(0, 0);
        });
        layout(6, () =>
        {
            Scenes.levelController("Painbow", 10, 2);
            Scenes.go("Painbow").AddComponent<AchievementPainbow>();
            Scenes.go("Cheese").AddComponent<AchievementCheesed>();
            Scenes.playerStart(0, 9);
            // This places enemies at y 7, 5.5, 4 and 2.5 on the player's fall from 9 to the floor.
            for (int i = 0; i < 4; i++)
                painbow(7 - 1.5f * i);
            Scenes.block("beamTileCheese", HazardBlock.HazardColor.gray, 0, -1, 4, 1);
            Scenes.goal(10, 20);
        });
        playLevel(5);
        until(() => stats.CurrentLevel == 6, 200);
        Assert.True(unlocked("GRAVITY_WONT_KEEP_US_DOWN"));
        at(6);
        until(() => !player.playerAirborne, 200);
        Assert.True(unlocked("PAINBOW"));
        // CHEESED is still locked 150 frames after landing and set by 210.
        frames(150);
        Assert.False(unlocked("CHEESED"));
        frames(60);
        Assert.True(unlocked("CHEESED"));
    }

    [Fact]
    public void oneHundredTenPercentAfterAllOthersThenReset()
    {
        // Steam holds all but two from an earlier session: they are restored at the next start
        string[] all = Enum.GetNames(typeof(_ACH.AchievementKey));
        boot();
        // The "ACH_" prefix matches the ids that unlocked looks up.
        foreach (string k in all.Where(k => k != "NAUSEA" && k != "ONE_HUNDRED_TEN_PERCENT"))
            Facepunch.Steamworks.Client.Instance.Achievements.Trigger("ACH_" + k);
        // This is a restart on the same data folder.
        restart();
        room(3);
        Assert.False(unlocked("ONE_HUNDRED_TEN_PERCENT"));
        // The pause with RotationTotal at 5001 unlocks NAUSEA, which then sets the last one.
        stats.RotationTotal = 5001;
        playLevel(3);
        hold("PAUSE");
        Assert.True(unlocked("NAUSEA"));
        Assert.True(unlocked("ONE_HUNDRED_TEN_PERCENT"));
        _ACH.instance.resetAchievements();
        // After the reset, the unset count equals the number of keys.
        Assert.Equal(all.Length, Facepunch.Steamworks.Client.Instance.Achievements.All.Count(a => !a.State));
        restart();
        Assert.DoesNotContain(Facepunch.Steamworks.Client.Instance.Achievements.All, a => a.State);
        Assert.DoesNotContain(_ACH.instance.AchievementList.Values, a => a.Unlocked);
    }
}

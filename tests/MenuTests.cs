// Boot, level select, save data, skip tokens, options, win screen, convention and demo modes, the debug loader and
// the gamepad.
using System.IO;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Key = _ACH.AchievementKey;

public class MenuTests : GameTest
{
    /// <summary>
    /// GameObject.Find also takes hierarchy paths such as "levelBtn4/textLevelNum". The helpers
    /// below read a component off the found object, so they throw when nothing is found.
    /// </summary>
    static GameObject find(string name) { return GameObject.Find(name); }
    static Animator anim(string name) { return find(name).GetComponent<Animator>(); }
    static string text(string name) { return find(name).GetComponent<TextMesh>().text; }
    static string sprite(string name) { return find(name).GetComponent<SpriteRenderer>().sprite.name; }
    /// <summary>
    /// The last one-shot clip recorded on the SFXSource object. Tests compare it with a known clip
    /// to tell which sound an action made.
    /// </summary>
    static AudioClip lastSfx { get { return find("SFXSource").GetComponent<AudioSource>().lastOneShot; } }
    static PlayerStatsManager psm { get { return gc.playerStatsManager; } }
    /// <summary>
    /// Save files are resolved under dataPath: playerStats.dat, options.dat, ghostRecordings.dat
    /// and the steam_remote copy.
    /// </summary>
    string file(string name) { return Path.Combine(dataPath, name); }

    // Saves what 'change' did to the stats, as the game saves them, and starts again.
    void saveAndRestart(System.Action change)
    {
        change();
        // UpdateStats runs the game's own save step, and restart then boots again, so the change
        // reaches the next boot the way real progress would.
        psm.UpdateStats();
        restart();
    }

    // The level button that the level select highlights (-1: the speedrun button).
    static int highlighted()
    {
        // Scans -1 to 112, where -1 is the speedrun button and 0 to 112 are the 113 level buttons.
        // Buttons that do not exist, as in demo mode, fail the null check and are skipped.
        for (int i = -1; i <= 112; i++)
        {
            GameObject b = find(i < 0 ? "levelBtnSpeedrun" : "levelBtn" + i);
            if (b && b.GetComponent<Animator>().GetBool("levelHighlighted"))
                return i;
        }
        // -2 means no button is highlighted, a value no real index can take.
        return -2;
    }

    static void newMenu()
    {
        // Keeping the old reference makes the wait pass only for a newly created menu, not the one
        // alive before the scene change; 800 is the limit handed to until.
        MenuController old = menu;
        until(() => menu && menu != old && gc.mainMenuActive, 800);
    }

    // Level n becomes a small room (quick to run): a floor, a yellow block, the player and the goal; with 'win' the
    // player starts on the open goal and wins as soon as it can move.
    static void room(int n, bool win = false)
    {
        layout(n, () =>
        {
            // The 2 here appears later as the "0 / 2" rotation counter, and the Russian name below
            // appears as "00: Комната" once Russian is chosen.
            LevelController lc = Scenes.levelController("Room", 10, 2);
            lc.levelName_RU = "Комната";
            Scenes.block("Floor", HazardBlock.HazardColor.gray, 0, -5.5f, 20, 1);
            // The yellow block gives the colourblind option something to put its yellow texture
            // on.
            Scenes.block("Yellow", HazardBlock.HazardColor.yellow, -8, 0, 1, 1);
            Scenes.playerStart(0, -4.5f);
            // With win set, the goal sits at x 0, the same spot as the player start, so the level
            // ends on the first frame the player can move.
            Scenes.goal(win ? 0 : 8, -4.5f);
        });
    }

    static void winScreen()
    {
        // Waits for the WinStats text, which both the end-of-game screen and the menu's credits
        // show.
        until(() => find("WinStats"), 800);
    }

    // ---------- boot ----------
    [Fact]
    public void bootOfAnOlderSaveCleansGhostsRestoresAchievementsAndFadesIn()
    {
        boot();
        // Seeds ghost recordings for levels 5, 6 and 7. After the older save is loaded, only key 7
        // is expected to remain.
        foreach (string k in new[] { "5", "6", "7" })
            gc.ghostRecordingManager._ghostRecordings[k] = "0|0|0,";
        gc.ghostRecordingManager.UpdateRecordings();
        _ACH.instance.UnlockAchievement(Key.CRUSHED);
        // Marks the save as "v1.05", so the next boot treats it as older and is expected to
        // rewrite the version to "1.06" while keeping MaxLevel.
        saveAndRestart(() => { stats.MaxLevel = 4; stats.VersionNumber = "v1.05"; });

        Assert.Equal(4, stats.MaxLevel);
        Assert.Equal("1.06", stats.VersionNumber);
        Assert.Equal(new[] { "7" }, gc.ghostRecordingManager._ghostRecordings.Keys);
        Assert.True(_ACH.instance.AchievementList[Key.CRUSHED].Unlocked);
        Assert.False(_ACH.instance.AchievementList[Key.PUMMELED].Unlocked);
        Assert.Contains("Steam file found", log.ToString());
        // The fade-in is measured through GUI texture draws: the count must rise over the first
        // 150 frames and then stay flat for 5 more, so the fade has finished by then.
        int drawn = GUI.drawTextureCount;
        frames(150);
        Assert.True(GUI.drawTextureCount > drawn);
        drawn = GUI.drawTextureCount;
        frames(5);
        Assert.Equal(drawn, GUI.drawTextureCount);
        Assert.Null(find("LoadingText"));
    }

    [Fact]
    public void unreadableSavesFallBackToTheOtherCopyOrAreReset()
    {
        boot();
        saveAndRestart(() => stats.MaxLevel = 3);
        // Only the Steam copy is spoiled, so the load must fall back to the local playerStats.dat
        // and keep MaxLevel 3.
        File.WriteAllText(file("steam_remote/playerStats.dat"), "garbage");
        restart();
        until(() => menu && gc.mainMenuActive);
        Assert.Equal(3, stats.MaxLevel);
        Assert.Contains("Steam query timed out, using local data.", log.ToString());

        // With every local file unreadable, the game is expected to start fresh: no progress, 113
        // time slots (one per level), the audio slider at 8 and no ghosts.
        foreach (string f in new[] { "playerStats.dat", "options.dat", "ghostRecordings.dat" })
            File.WriteAllText(file(f), "garbage");
        restart();
        Assert.Equal(0, stats.MaxLevel);
        Assert.Equal(113, stats.LevelTimes.Split(',').Length);
        Assert.Equal(8, menu.audioLevelSlider.value);
        Assert.Empty(gc.ghostRecordingManager._ghostRecordings);
    }

    // ---------- level select ----------
    [Fact]
    public void levelSelectShowsProgressAndStartsTheChosenLevel()
    {
        boot();
        saveAndRestart(() =>
        {
            // MaxLevel 3 opens levels 0 to 3, so level 4 is the first locked one, with grey number
            // text and the lock tile.
            stats.MaxLevel = 3;
            psm.setLevelTime(0, 5);
            psm.setLevelTime(2, 6);
            // updateStatInt returns the medal stat with one level's entry set. Level 0 gets time
            // medal 2 and level 2 rotation medal 1, while level 1 stays at 0.
            stats.LevelTimesMedal = psm.updateStatInt(stats.LevelTimesMedal, 0, 2);
            stats.LevelRotationsMedal = psm.updateStatInt(stats.LevelRotationsMedal, 2, 1);
            // Thirteen digits with only the first set; the checks below on buttons 9, 100 and 101
            // show where the game places collectible icons for this value.
            stats.Collectibles = "1000000000000";
        });

        Assert.NotNull(find("levelBtn112"));
        Assert.Equal("Best time\nN/A", text("levelBtnSpeedrun/LevelTimeText"));
        Assert.Equal("Best time\n05.000", text("levelBtn0/LevelTimeText"));
        Assert.Equal("levelIconRed", sprite("levelBtn24/roundBlackBox"));
        Assert.Equal("levelIconRainbow", sprite("levelBtn100/roundBlackBox"));
        Assert.Equal(2, anim("levelBtn0/timeMedal").GetInteger("medalColor"));
        Assert.Equal(1, anim("levelBtn2/rotationMedal").GetInteger("medalColor"));
        Assert.Equal(0, anim("levelBtn1/rotationMedal").GetInteger("medalColor"));
        Assert.NotNull(find("levelBtn9/menuCollectibleIcon(Clone)"));
        Assert.Null(find("levelBtn100/menuCollectibleIcon(Clone)"));
        Assert.NotNull(find("levelBtn101/menuCollectibleIcon(Clone)"));
        Assert.NotNull(find("levelBtn1/skipToken0"));
        Assert.Null(find("skipTokenIcon0"));
        Assert.NotNull(find("skipTokenIcon4"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), find("levelBtn4/textLevelNum").GetComponent<TextMesh>().color);
        Assert.NotEqual(new Color(0.5f, 0.5f, 0.5f), find("levelBtn3/textLevelNum").GetComponent<TextMesh>().color);

        // The highlight starts on level 0. Holding RIGHT stops at 3, the highest open level, and
        // holding LEFT runs past 0 onto the speedrun button (-1).
        Assert.Equal(0, highlighted());
        hold("RIGHT", 60);
        Assert.Equal(3, highlighted());
        frames(60);
        // After 60 more frames, the lock tile must line up with button 4 on x, compared to 3
        // decimal places.
        Assert.Equal(find("levelBtn4").transform.position.x, find("lockTile").transform.position.x, 3);
        hold("LEFT", 80);
        Assert.Equal(-1, highlighted());
        hold("RIGHT", 60);
        // The layout for level 3 is swapped for the small room before SELECT, so the run that
        // starts is short.
        room(3);
        hold("SELECT");
        at(3);
        Assert.Equal(3, stats.CurrentLevel);
    }

    [Fact]
    public void afterTheMainGameBonusLevelsOpenOnePerCollectibleAndCannotBeSkipped()
    {
        boot();
        saveAndRestart(() =>
        {
            // All 100 main levels have times, so nothing in the main game is locked and no lock
            // tile is drawn.
            for (int i = 0; i < 100; i++)
                psm.setLevelTime(i, 5);
            stats.MaxLevel = 100;
            stats.CurrentLevel = 99;
            stats.Collectibles = "0100000000001";
        });
        Assert.Null(find("lockTile"));
        hold("RIGHT", 40);
        Assert.Equal(101, highlighted());
        // RESET skips a level elsewhere, but on bonus level 101 it only plays skipFail, and
        // MaxLevel stays at 100.
        hold("RESET");
        Assert.Equal(_AC.instance.skipFail, lastSfx);
        Assert.Equal(100, stats.MaxLevel);
    }

    // ---------- save data ----------
    [Fact]
    public void progressOptionsAndGhostsSurviveRestartsAndSteamKeepsAnEncryptedCopy()
    {
        boot();
        psm.setLevelTime(99, 500);
        menu.buttonLanguage.value = 2;
        menu.buttonGhost.isOn = true;
        menu.buttonColorblind.isOn = true;
        // Level 0 is won at once and level 1 is left as a plain room, so playLevel(0) ends on
        // level 1 with MaxLevel 1.
        room(0, true);
        room(1);
        playLevel(0);
        at(1);

        // With noSteam set, the restart cannot use the Steam copy, so every value checked below
        // comes from the local files.
        Scenes.noSteam = true;
        restart();
        Assert.Equal(1, stats.MaxLevel);
        Assert.NotEqual(0, psm.getLevelTime(0));
        Assert.Equal(2, menu.buttonLanguage.value);
        Assert.True(menu.buttonGhost.isOn);
        // Colourblind mode is checked through the red material, which it swaps for the colourblind
        // texture.
        Assert.Same(gc.CB_redTexture, _GC.redMaterial);
        Assert.True(gc.ghostRecordingManager._ghostRecordings.ContainsKey("0"));

        // The Steam copy is encrypted: the key name shows only after SteamIntegration.Decrypt.
        // Deleting the local file and turning Steam back on then proves progress comes back from
        // that copy alone.
        string steam = File.ReadAllText(file("steam_remote/playerStats.dat"));
        Assert.DoesNotContain("MaxLevel", steam);
        Assert.Contains("\"MaxLevel\":1", SteamIntegration.Decrypt(steam));
        File.Delete(file("playerStats.dat"));
        Scenes.noSteam = false;
        restart();
        Assert.Equal(1, stats.MaxLevel);
    }

    static void askDelete()
    {
        // Clicking delete hides the button and moves selection to the confirming control, whose
        // value decides the answer.
        menu.buttonDeleteSave.onClick.Invoke();
        frames(10);
        Assert.False(menu.buttonDeleteSave.gameObject.activeSelf);
        Assert.Equal(menu.buttonDeleteSaveSure.gameObject, menu.eventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void deleteSaveAsksTwiceAndOnlyOneConfirms()
    {
        boot();
        saveAndRestart(() => stats.MaxLevel = 2);
        hold("DOWN");
        askDelete();
        // SELECT on the confirming control at its starting value backs out: the two controls swap
        // back and MaxLevel stays 2.
        hold("SELECT");
        Assert.True(menu.buttonDeleteSave.gameObject.activeSelf);
        Assert.False(menu.buttonDeleteSaveSure.gameObject.activeSelf);
        Assert.Equal(2, stats.MaxLevel);
        askDelete();
        // Value 1 is the answer that deletes. The menu is rebuilt with MaxLevel 0, and the reset
        // is still there after a restart.
        menu.buttonDeleteSaveSure.value = 1;
        newMenu();
        Assert.Equal(0, stats.MaxLevel);
        restart();
        Assert.Equal(0, stats.MaxLevel);
    }

    // ---------- skip tokens ----------
    [Fact]
    public void resetOnTheHighestLevelSpendsUpToFiveSkipTokens()
    {
        boot();
        // Each round skips the current highest level with RESET, waits for the skip, then moves
        // RIGHT onto the newly opened level. Six rounds give five skips and one refusal.
        for (int i = 0; i < 6; i++)
        {
            hold("RESET");
            frames(50);
            hold("RIGHT");
            frames(10);
        }
        Assert.Equal(5, stats.MaxLevel);
        Assert.Equal(_AC.instance.skipFail, lastSfx);
        // Level 4, the last one skipped, carries the skip token icon, and icon 4 is gone from the
        // token counter. After a restart, the same mark is rebuilt as skipToken4.
        Assert.NotNull(find("levelBtn4/iconSkipToken(Clone)"));
        Assert.Null(find("skipTokenIcon4"));

        restart();
        Assert.Equal(5, stats.MaxLevel);
        Assert.NotNull(find("levelBtn4/skipToken4"));
    }

    [Fact]
    public void skipIsRefusedOnABossLevelAndBelowTheHighest()
    {
        boot();
        saveAndRestart(() =>
        {
            for (int i = 0; i < 24; i++)
                psm.setLevelTime(i, 5);
            // Level 24 is a boss level, so RESET there is refused.
            stats.MaxLevel = stats.CurrentLevel = 24;
        });
        Assert.Equal(24, highlighted());
        hold("RESET");
        Assert.Equal(_AC.instance.skipFail, lastSfx);
        frames(30);
        // LEFT moves to 23, below the highest level, where RESET is refused too. Token icon 0
        // still being present shows no token was spent.
        hold("LEFT");
        hold("RESET");
        Assert.Equal(_AC.instance.skipFail, lastSfx);
        Assert.Equal(24, stats.MaxLevel);
        Assert.NotNull(find("skipTokenIcon0"));
    }

    // ---------- options ----------
    [Fact]
    public void optionsChangeSoundColoursGhostRumbleCounterAndLanguage()
    {
        boot();
        MenuController m = menu;
        // The expected volumes fit (value / 10) squared: 3 gives 0.09 and 5 gives 0.25.
        m.audioLevelSlider.value = 3;
        m.sfxLevelSlider.value = 5;
        m.buttonColorblind.isOn = true;
        m.buttonGhost.isOn = true;
        m.buttonRumble.isOn = false;
        // The rotation button switches the in-level counter from degrees to a count, seen later as
        // "0 / 2".
        m.buttonRotation.onClick.Invoke();
        // Language 3 is Russian: the options title, the title sprite and the level name all
        // change.
        m.buttonLanguage.value = 3;

        Assert.Equal(0.09f, _AC.instance.masterVolume, 4);
        Assert.Equal(0.25f, _AC.instance.SFXVolume, 4);
        Assert.True(gc.ghostModeEnabled);
        Assert.False(GameOptionsManager.getUseRumble());
        Assert.False(m.buttonRotationDegreesValue.activeSelf);
        Assert.True(m.buttonRotationCountValue.activeSelf);
        Assert.Equal("Настройки", find("optionsTitle").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("russian", sprite("titleImage"));

        room(0);
        playLevel(0);
        Assert.Equal("00: Комната", text("textLevelName"));
        Assert.Equal("0 / 2", text("textRotation"));
        Renderer cb = find("Yellow/ColorblindTexture").GetComponent<Renderer>();
        Assert.True(cb.enabled);
        Assert.Same(gc.CB_yellowTexture, cb.sharedMaterial);
    }

    [Fact]
    public void optionsOpenAndBackReturnsOnceOutOfTheLevelSelect()
    {
        boot();
        // Opening options fires goToOptions and puts the selection on Return.
        menu.buttonOptions.onClick.Invoke();
        frames(20);
        Assert.True(menu.animator.GetTrigger("goToOptions"));
        Assert.Equal(menu.buttonReturn.gameObject, menu.eventSystem.currentSelectedGameObject);
        // BACK right after opening does not fire returnToMain. Only after a DOWN press does BACK
        // fire it and hand the selection back to the Options button.
        hold("BACK");
        Assert.False(menu.animator.GetTrigger("returnToMain"));
        hold("DOWN");
        hold("BACK");
        frames(20);
        Assert.True(menu.animator.GetTrigger("returnToMain"));
        Assert.Equal(menu.buttonOptions.gameObject, menu.eventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void fullscreenTogglesAndQuitSavesTheSelectedLevel()
    {
        boot();
        saveAndRestart(() => stats.MaxLevel = 2);
        // In this engine, windowed mode is 1536 wide and full screen 1920; each click toggles
        // between them.
        menu.buttonFullscreen.onClick.Invoke();
        Assert.False(Screen.fullScreen);
        Assert.Equal(1536, Screen.width);
        menu.buttonFullscreen.onClick.Invoke();
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);

        // Holding RIGHT lands on 2, the highest open level. Quitting saves that choice, so the
        // level select comes back highlighting 2.
        hold("RIGHT", 30);
        find("buttonQuit").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.quitRequested);
        restart();
        Assert.Equal(2, highlighted());
    }

    // ---------- win screen and credits ----------
    [Fact]
    public void beatingLevel99ShowsStatsScrollsAndReturnsToMenu()
    {
        boot();
        // Winning room 99 at once brings up the end-of-game screen.
        room(99, true);
        playLevel(99);
        winScreen();
        string s = text("WinStats");
        Assert.StartsWith("Thank you for playing!", s);
        Assert.Contains("Deaths: 0", s);
        // 226 is two for each of 113 levels, just as the demo's "/ 50" is two for each of its 25.
        Assert.Contains("Medals earned: 2 / 226", s);

        Transform crawl = find("TextCrawl").transform;
        // The crawl moves up by itself. After the first SELECT, menu is null while the crawl
        // stays, and holding UP moves it more than 10 units. A later SELECT leads to a new menu.
        frames(60);
        Assert.True(crawl.position.y > 0);
        hold("SELECT");
        frames(60);
        Assert.Null(menu);
        float y = crawl.position.y;
        hold("UP", 40);
        Assert.True(crawl.position.y > y + 10);
        frames(100);
        hold("SELECT");
        newMenu();
        // Beating level 99 opens level 100.
        Assert.Equal(100, stats.MaxLevel);
    }

    [Fact]
    public void creditsFromTheMenuThankInTheChosenEnglish()
    {
        boot();
        // Language 1 gives the "Colour" spelling in the credits and sets EULanguageEnabled on the
        // logo animator.
        menu.buttonLanguage.value = 1;
        menu.buttonCredits.onClick.Invoke();
        winScreen();
        Assert.StartsWith("Thanks for playing Colour Jumper!", text("WinStats"));
        Assert.True(anim("CJ_LogoText").GetBool("EULanguageEnabled"));
        frames(250);
        hold("BACK");
        newMenu();
    }

    // ---------- convention mode ----------
    [Fact]
    public void conventionTimerEndsTheRunWithItsStats()
    {
        Scenes.conventionMode = true;
        boot();
        Assert.True(find("ConventionModeSprite").GetComponent<SpriteRenderer>().enabled);
        room(5);
        playLevel(5);
        frames(10);
        // The convention clock reads 09:59 after 10 frames, and its object sits at z 16.
        Assert.StartsWith("Timer: 09:59", find("Timer").GetComponent<TextMesh>().text);
        Assert.Equal(new Vector3(0, 0, 16), gc.conventionTimerObject.localPosition);

        // Setting the clock to 0.05 runs it out within 5 frames: play stops and the popup moves to
        // z 6.5 with the run's stats.
        gc.conventionTimer = 0.05f;
        frames(5);
        Assert.False(level.gameActive);
        Assert.Equal(new Vector3(0, 0, 6.5f), gc.conventionPopupText.localPosition);
        Assert.Equal("Level Started: 5\nLevels Completed: 4\nTotal deaths: 0", text("conPopupStats"));
        // A JUMP at once is ignored and the popup stays. After 150 frames, JUMP closes it, the
        // menu is rebuilt with level 0 highlighted, and the popup is parked at x 100, y 100.
        hold("JUMP");
        Assert.Equal(new Vector3(0, 0, 6.5f), gc.conventionPopupText.localPosition);
        frames(150);
        hold("JUMP");
        newMenu();
        Assert.Equal(0, highlighted());
        Assert.Equal(new Vector3(100, 100, 6.5f), gc.conventionPopupText.localPosition);
    }

    // ---------- demo mode ----------
    [Fact]
    public void demoHas25LevelsAndEndsAfterLevel24()
    {
        // Demo mode shows the DemoMode sprite and only buttons 0 to 24, and winning level 24 goes
        // straight to the win screen.
        Scenes.demoMode = true;
        boot();
        Assert.True(find("DemoMode").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(find("levelBtn24"));
        Assert.Null(find("levelBtn25"));
        room(24, true);
        playLevel(24);
        winScreen();
        Assert.Contains("/ 50", text("WinStats"));
    }

    [Fact]
    public void demoKeepsTheSelectionWithinItsLevels()
    {
        boot();
        // Progress to 40 is saved first. Once demo mode is on, the highlight is held at 24, the
        // demo's last level, even with RIGHT held.
        saveAndRestart(() => stats.MaxLevel = stats.CurrentLevel = 40);
        Scenes.demoMode = true;
        restart();
        Assert.Equal(24, highlighted());
        hold("RIGHT", 20);
        Assert.Equal(24, highlighted());
    }

    // ---------- debug level loader ----------
    [Fact]
    public void debugLoaderOpensAfterFiveHeldSecondsAndLoadsALevel()
    {
        boot();
        // Holding RESET and BACK for 100 frames and then letting go cancels the loader. Holding
        // them for 260 frames opens it in place of the menu canvas.
        hold("RESET+BACK", 100);
        frames(200);
        Assert.Null(find("DebugMenu"));
        Assert.Contains("Debug menu cancelled!", log.ToString());

        hold("RESET+BACK", 260);
        Assert.NotNull(find("DebugMenu"));
        Assert.Null(find("MenuCanvas"));
        // The slider picks the level, shown padded to two digits as "L07", and the load button
        // starts that level with no menu left.
        find("debugLevelSlider").GetComponent<Slider>().value = 7;
        Assert.Equal("L07", find("debugLevelText").GetComponent<TextMeshProUGUI>().text);
        room(7);
        find("debugLoadButton").GetComponent<Button>().onClick.Invoke();
        at(7);
        frames(100);
        Assert.Equal(7, stats.CurrentLevel);
        Assert.Null(menu);
    }

    // ---------- gamepad prompts and rumble ----------
    [Fact]
    public void promptsAndRumbleFollowThePluggedInGamepad()
    {
        boot();
        // With no gamepad, the prompts use the Switch sprites. A DualShock 4 added to the Rewired
        // joystick list switches them within one frame.
        Assert.Equal("switchFullKey", sprite("controlsPrompt"));
        Assert.Equal("ZR", sprite("skipPrompt"));
        Joystick ds4 = new Joystick(GamepadGuid.DUALSHOCK4);
        pad.controllers.Joysticks.Add(ds4);
        frames(1);
        Assert.Equal("dualshock4", sprite("controlsPrompt"));
        Assert.Equal("R2", sprite("skipPrompt"));
        // Rumble is on by default, so SELECT drives both motors of the new pad at 0.25.
        hold("SELECT");
        Assert.Equal(0.25f, ds4.vibrationLeft);
        Assert.Equal(0.25f, ds4.vibrationRight);
    }
}

/*
 * Acts as the game-wide controller, reached through the static instance field. It sets up the
 * options, player-stats and ghost-recording managers, then waits for stats to load before opening
 * the main menu or the level scene already present. Levels are loaded additively by name from
 * levelList, and tempLevelName remembers the scene on screen so each transition can unload it
 * first. winLevel and loseLevel update times, medals, achievements and speedrun totals, then start
 * the same transition coroutines. A full-screen texture drawn in OnGUI covers each load as the
 * coroutines flip fadeDirection, and updateCameraOrtho resizes the orthographic camera to the
 * window and can pause time behind an aspect warning.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Awake stores this component in the static instance field, so a later _GC that runs Awake would
/// replace the earlier one there.
/// </summary>
public class _GC : MonoBehaviour {
    /// <summary>
    /// Both of these are read from their static instance fields in Start, so they are null during
    /// Awake.
    /// </summary>
    private _AC _AC;
    private _ACH _ACH;

    /// <summary>
    /// Overwritten in Awake with Application.version minus every character except digits and dots,
    /// so "1.2.3-beta" becomes "1.2.3".
    /// </summary>
    public string versionNumber;
    public bool demoMode;
    public bool noSteam;
    public bool conventionMode;
    public float conventionTimer;
    /// <summary>
    /// Found by name in Awake. It is hidden by moving it to a far local position rather than by
    /// disabling it.
    /// </summary>
    public Transform conventionTimerObject { get; private set; }
    [HideInInspector] public Transform conventionPopupText;
    [HideInInspector] public TextMesh conventionTimerText;

    // Major camera vars
    [HideInInspector] public Camera gameCamera;
    [HideInInspector] public Resolution defaultResolution;
    /// <summary>
    /// Update sets this the first time it sees the 0.01 time scale that updateCameraOrtho uses with
    /// the warning, then calls updateCameraOrtho again. Nothing here sets it back to false.
    /// </summary>
    bool aspectRatioOverride = false;
    /// <summary>
    /// Taken from the scene's LevelController when a GameController object exists, and 1 otherwise.
    /// </summary>
    float cameraZoom;
    /// <summary>
    /// The previous frame's screen size, compared in Update to detect a resize.
    /// </summary>
    Vector2 pastFrameSize;

    // UI and text
    [HideInInspector] public GameObject textUI;

    // Replay vars
    [Header("Level List")]
    public List<string> levelList;
    /// <summary>
    /// Name of the level or menu scene currently loaded additively. While it is null,
    /// loadSceneByString loads the new scene before fading instead of unloading an old one.
    /// </summary>
    [HideInInspector] private string tempLevelName = null;
    /// <summary>
    /// Moved to x = 100 on every scene load.
    /// </summary>
    public GameObject endOfLevel;
    /// <summary>
    /// Set when the game starts with a level scene already open. winLevel then leaves CurrentLevel
    /// unchanged, and loseLevel reloads tempLevelName by name.
    /// </summary>
    [HideInInspector] public bool replayLevel = false;
    [HideInInspector] public bool levelFirstLoad = false;

    // Speedrun vars
    [HideInInspector] public bool speedrunModeEnabled = false;
    /// <summary>
    /// Running total in seconds. winLevel always adds the level duration, and loseLevel adds it
    /// only when speedrun mode is off.
    /// </summary>
    [HideInInspector] public float speedrunTime = 0;
    /// <summary>
    /// Each addition is a comma followed by the invariant-culture total, e.g. ",12.5,30.1".
    /// </summary>
    [HideInInspector] public string speedrunTimeTracking;
    [HideInInspector] public float speedrunOldTime = 0;
    /// <summary>
    /// winLevel compares this with section-end levels; 0 means the run began at the first level.
    /// </summary>
    [HideInInspector] public int runStartLevel = 0;
    [HideInInspector] public int runDeathCount = 0;
    [HideInInspector] public int runRotateCount = 0;
    /// <summary>
    /// Counts deaths on the current level; winLevel resets it to 0.
    /// </summary>
    [HideInInspector] public int levelDeathCount = 0;

    // Fade transition variables and gray texture
    [Header("Fade Transition Vars")]
    public Texture2D fadeTexture;
    /// <summary>
    /// Seconds for a full fade. OnGUI adds deltaTime / fadeSpeed each call, so at 0.25 and a 0.05 s
    /// frame alpha moves 0.2 per frame.
    /// </summary>
    public float fadeSpeed;
    public Color fadeColor;
    /// <summary>
    /// Starting fully opaque and fading in (-1) means the game opens on a fade from fadeColor.
    /// </summary>
    private float fadeAlpha = 1f;
    private int fadeDirection = -1;
    /// <summary>
    /// In IMGUI a lower GUI.depth draws on top, so -1000 keeps the fade above other GUI.
    /// </summary>
    private int drawDepth = -1000;
    /// <summary>
    /// -1 means nothing was collected. collectibleObtained sets it, winLevel records it, and every
    /// scene load resets it.
    /// </summary>
    private int collectibleGetIndex = -1;

    // Regular materials
    [Header("Default Materials")]
    public Material blackTexture;
    public Material blueTexture;
    public Material grayTexture;
    public Material greenTexture;
    public Material redTexture;
    public Material yellowTexture;

    // Colorblind materials
    [Header("Colorblind Materials")]
    public Material CB_blackTexture;
    public Material CB_blueTexture;
    public Material CB_greenTexture;
    public Material CB_redTexture;
    public Material CB_yellowTexture;
    public Material CB_blackParticle;
    public Material CB_blueParticle;
    public Material CB_greenParticle;
    public Material CB_redParticle;
    public Material CB_yellowParticle;

    // Main material variables
    public static Material blackMaterial;
    public static Material blueMaterial;
    public static Material grayMaterial;
    public static Material greenMaterial;
    public static Material redMaterial;
    public static Material yellowMaterial;

    // Main particle variables
    public static Material blackParticle;
    public static Material blueParticle;
    public static Material grayParticle;
    public static Material greenParticle;
    public static Material redParticle;
    public static Material yellowParticle;

    /// <summary>
    /// Filled in Awake from GameOptionsManager; toggleColorBlind also keeps colorBlindMode in step
    /// with the stored option.
    /// </summary>
    public bool colorBlindMode, rotationCounterDegrees, ghostModeEnabled;
    
    public float cameraShake;

    /////////////////////////////////////////////////////////////////////////////////////

    public static _GC instance;
    [HideInInspector] public string _messageOutput;
    /// <summary>
    /// Rotations in the current level only. It is reset after each transition, while runRotateCount
    /// keeps the run total.
    /// </summary>
    [HideInInspector] public int numberOfRotations;
    /// <summary>
    /// Time.time when startTimer was last called; level durations are Time.time minus this.
    /// </summary>
    [HideInInspector] public float levelTimer = 0;
    [HideInInspector] public string pastLevelStats;
    [HideInInspector] public bool displayPastLevelStats;

    // Player stats vars
    public PlayerStatsManager playerStatsManager;
    public GhostRecordingManager ghostRecordingManager;
    public GameOptionsManager gameOptionsManager;
    /// <summary>
    /// initializeSteam checks this every fixed step and does nothing else until it becomes true.
    /// </summary>
    [HideInInspector] public bool playerStatsLoaded;
    /// <summary>
    /// Before a first-time "MainMenu" load finishes, loadSceneByString waits until this is true.
    /// </summary>
    [HideInInspector] public bool mainMenuLoaded;
    [HideInInspector] public bool mainMenuActive;
    [HideInInspector] public bool loadCreditsOnly;

    /// <summary>
    /// Sets up state that other objects may read, including the static instance.
    /// </summary>
    void Awake(){
        // Keeps digits and dots only, e.g. "v2.10" becomes "2.10".
        versionNumber = Regex.Replace(Application.version, "[^0-9.]", "");
        // The options store is initialized before anything else because the last three lines read
        // from it.
        DataManager.initializeSwitchDataStore();
        GameOptionsManager.Initialize();
        instance = this;
        gameCamera = Camera.main;
        
        playerStatsManager = new PlayerStatsManager();
        playerStatsLoaded = false;
        playerStatsManager.Awake();

        ghostRecordingManager = new GhostRecordingManager();
        ghostRecordingManager.Awake();

        // Both convention objects must exist in the scene, since .transform on a failed Find
        // throws.
        conventionTimerObject = GameObject.Find("conventionTimer").transform;

        conventionPopupText = GameObject.Find("conventionPopup").transform;
        conventionTimerText = conventionTimerObject.GetComponentInChildren<TextMesh>();

        // Both convention elements start hidden off-screen.
        showConventionPopup(false);
        showConventionTimer(false);

        Cursor.visible = false;

        defaultResolution = Screen.currentResolution;

        colorBlindMode = GameOptionsManager.getColorBlindMode();
        rotationCounterDegrees = GameOptionsManager.getShowDegrees();
        ghostModeEnabled = GameOptionsManager.getGhostMode();
    }

    /// <summary>
    /// Unity runs every Awake before any Start, so the other controllers' instances can be fetched
    /// here.
    /// </summary>
    void Start(){
        _ACH = _ACH.instance;
        _AC = _AC.instance;

        // On Windows in full screen, the current desktop resolution is applied again.
        if(Application.platform == RuntimePlatform.WindowsPlayer && Screen.fullScreen){
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }

        textUI = GameObject.Find("textUI");
        textUI.transform.position = new Vector3(-3.5f, 20, 1);

        // Applies the material set that matches the stored colorblind option.
        toggleColorBlind(colorBlindMode);
        
        fadeColor = Color.black;
        fadeSpeed = 0.25f;
        
        playerStatsManager.Start();
        ghostRecordingManager.Start();

        // Starting by name lets StopCoroutine with the same string cancel it.
        StartCoroutine("initializeSteam");
    }

    /// <summary>
    /// Moves fadeAlpha toward 1 or 0 depending on fadeDirection, then draws the tinted texture over
    /// the whole screen.
    /// </summary>
    void OnGUI () {
        if((fadeDirection == 1 && fadeAlpha < 1) || (fadeDirection == -1 && fadeAlpha > 0)){
            // Example: direction 1, alpha 0.9, deltaTime 0.05, speed 0.25 gives 1.1, which the
            // clamp brings to 1, stopping further change.
            fadeAlpha += fadeDirection * (Time.deltaTime / fadeSpeed);
            fadeAlpha = Mathf.Clamp01(fadeAlpha);
        }

        // Once alpha reaches 0 nothing is drawn.
        if(fadeAlpha > 0){       
            GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, fadeAlpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
        }
    }

    /// <summary>
    /// Only a change in window size triggers a camera refit, so the per-frame cost stays low.
    /// </summary>
    void Update(){
        if(pastFrameSize != new Vector2(Screen.width, Screen.height)){
            // In full screen, widths above 1920 are replaced with 1920×1080.
            if(Screen.width > 1920 && Screen.fullScreen) {
                Screen.SetResolution(1920, 1080, true);
            }
            updateCameraOrtho();
        }
        pastFrameSize = new Vector2(Screen.width, Screen.height);

        // 0.01 is the exact time scale updateCameraOrtho sets when it shows the aspect warning.
        if(Time.timeScale == 0.01f && !aspectRatioOverride){
            Debug.Log("aspect ratio override!");
            aspectRatioOverride = true;
            updateCameraOrtho();
        }
    }

    /// <summary>
    /// levelInt must index levelList, since levelTransition loads levelList[CurrentLevel].
    /// </summary>
    public void loadLevel(int levelInt){
        playerStatsManager._currentStats.CurrentLevel = levelInt;
        StartCoroutine("levelTransition");
    }

    /// <summary>
    /// Waits 1.5 s, then does a one-second black fade into the menu and removes the loading text
    /// after one more second.
    /// </summary>
    IEnumerator loadMainMenu() {
        yield return new WaitForSeconds(1.5f);
        fadeColor = Color.black;
        fadeSpeed = 1f;
        StartCoroutine("loadSceneByString", "MainMenu");
        Destroy(GameObject.Find("LoadingText"), 1f);
    }

    /// <summary>
    /// A nonzero stored best time for level 99 counts as having beaten every level.
    /// </summary>
    public bool allLevelsBeaten(){
        return playerStatsManager.getLevelTime(99) != 0;
    }

    public void collectibleObtained(int i){
        collectibleGetIndex = i;
    }

    /// <summary>
    /// Records the finished level: speedrun time, achievements, best time and rotation records,
    /// medals, then either ends the game or moves on. The medal is based on goalTime and
    /// platGoalTime.
    /// </summary>
    public void winLevel(float goalTime, float platGoalTime, int goalRotations) {
        // The level's duration is added to the run before any early return.
        speedrunTime += Time.time - levelTimer;
        speedrunTimeTracking += ("," + speedrunTime.ToString(CultureInfo.InvariantCulture));

        playerStatsManager.addRotationsToTotal(numberOfRotations);

        // Needs more than 20 deaths, so 21 qualifies and 20 does not.
        if(levelDeathCount > 20){
            _ACH.UnlockAchievement(_ACH.AchievementKey.PERSERVERENCE);
        }
        levelDeathCount = 0;

        // Levels 24, 49, 74 and 99 close the four blocks that these messages call sections, and
        // each needs a run that began at or before that block.
        if(runDeathCount < 5) {
            if(playerStatsManager._currentStats.CurrentLevel == 24 && runStartLevel == 0) { Debug.Log("YOU BEAT IT WITHOUT DYING! #1"); }
            if(playerStatsManager._currentStats.CurrentLevel == 49 && runStartLevel <= 25) { Debug.Log("YOU BEAT IT WITHOUT DYING! #2"); }
            if(playerStatsManager._currentStats.CurrentLevel == 74 && runStartLevel <= 50) { Debug.Log("YOU BEAT IT WITHOUT DYING! #3"); }
            if(playerStatsManager._currentStats.CurrentLevel == 99 && runStartLevel <= 75) { Debug.Log("YOU BEAT IT WITHOUT DYING! #4"); }
        }

        if(_AC.intensityStayedLow){
            if(playerStatsManager._currentStats.CurrentLevel == 24 && runStartLevel == 0) { Debug.Log("YOU KEPT YOUR COOL IN SECTION 1"); }
            if(playerStatsManager._currentStats.CurrentLevel == 49 && runStartLevel <= 25) { Debug.Log("YOU CHILLED OUT IN SECTION 2"); }
            if(playerStatsManager._currentStats.CurrentLevel == 74 && runStartLevel <= 50) { Debug.Log("YOU WERE ICE COLD IN SECTION 3"); }
            if(playerStatsManager._currentStats.CurrentLevel == 99 && runStartLevel <= 75) { Debug.Log("YOU CHILLED TO THE MAX IN SECTION 4"); }
        }

        // Sets the flag back to true after each of the first three section ends so the next
        // section is judged on its own.
        if(playerStatsManager._currentStats.CurrentLevel == 24 ||
        playerStatsManager._currentStats.CurrentLevel == 49 ||
        playerStatsManager._currentStats.CurrentLevel == 74){
            _AC.intensityStayedLow = true;
        }

        if(playerStatsManager.bonusLevelsComplete()){
            _ACH.UnlockAchievement(_ACH.AchievementKey.SUMMIT);
        }

        if(playerStatsManager._currentStats.CurrentLevel == 71){
            _ACH.UnlockAchievement(_ACH.AchievementKey.DIDNT_GET_SHOT);
        }
        
        // The measured level duration, used for the best-time and medal checks.
        float levelRunTimer = Time.time - levelTimer;
        Debug.Log("Time: " + levelRunTimer + " and Rotations: " + numberOfRotations);

        // A collectible picked up during this level is saved only on a win.
        if(collectibleGetIndex != -1){
            playerStatsManager._currentStats.Collectibles = playerStatsManager.updateStatInt(playerStatsManager._currentStats.Collectibles, collectibleGetIndex, 1);
            playerStatsManager.collectibleCount();
        }

        if(playerStatsManager._currentStats.CurrentLevel != playerStatsManager._currentStats.MaxLevel){
            playerStatsManager.getLevelTime(playerStatsManager._currentStats.CurrentLevel);
        }
        
        // 0 means no stored time, so a first clear is always saved and later clears only when
        // faster.
        float storedLevelTimer = playerStatsManager.getLevelTime(playerStatsManager._currentStats.CurrentLevel);
        if(storedLevelTimer == 0 || levelRunTimer < storedLevelTimer){
            playerStatsManager.setLevelTime(playerStatsManager._currentStats.CurrentLevel, levelRunTimer);
        }

        // Medal values are 0 none, 1 goal, 2 platinum. Example: goal 30, platinum 20, run 25 with
        // stored 0 stores 1, and a later 18 stores 2. An existing 2 is never lowered because the
        // goal branch needs a stored 0.
        if(levelRunTimer <= platGoalTime && playerStatsManager.getStatInt(playerStatsManager._currentStats.LevelTimesMedal, playerStatsManager._currentStats.CurrentLevel) < 2){
            playerStatsManager._currentStats.LevelTimesMedal = playerStatsManager.updateStatInt(playerStatsManager._currentStats.LevelTimesMedal, playerStatsManager._currentStats.CurrentLevel, 2);
            
            if(playerStatsManager._currentStats.CurrentLevel == 42){
                _ACH.UnlockAchievement(_ACH.AchievementKey.FURIOUS_FLIPPING);
            }
        } else if(levelRunTimer <= goalTime && playerStatsManager.getStatInt(playerStatsManager._currentStats.LevelTimesMedal, playerStatsManager._currentStats.CurrentLevel) == 0){
            playerStatsManager._currentStats.LevelTimesMedal = playerStatsManager.updateStatInt(playerStatsManager._currentStats.LevelTimesMedal, playerStatsManager._currentStats.CurrentLevel, 1);
        }

        // A stored 0 counts as no record unless goalRotations is 0. Example: stored 0, goal 5, run
        // 7 stores 7, and a later run of 4 stores 4.
        int storedRotationCount = playerStatsManager.getLevelRotations(playerStatsManager._currentStats.CurrentLevel);
        if((storedRotationCount == 0 && goalRotations != 0) ||
        numberOfRotations < storedRotationCount){
            playerStatsManager.setLevelRotations(playerStatsManager._currentStats.CurrentLevel, numberOfRotations);
        }

        playerStatsManager.checkMedalCount();

        // Granted on any win within the goal, e.g. 4 rotations against a goal of 5.
        if(numberOfRotations <= goalRotations){
            playerStatsManager._currentStats.LevelRotationsMedal = playerStatsManager.updateStatInt(playerStatsManager._currentStats.LevelRotationsMedal, playerStatsManager._currentStats.CurrentLevel, 1);
        }

        // The game ends at level 99, at the last entry of levelList, or at level 24 in demo mode,
        // but only when not replaying.
        if(playerStatsManager._currentStats.CurrentLevel == 99 || playerStatsManager._currentStats.CurrentLevel == (levelList.Count - 1) || (demoMode && playerStatsManager._currentStats.CurrentLevel == 24)){
            if(!replayLevel){
                if(speedrunModeEnabled){
                    _ACH.UnlockAchievement(_ACH.AchievementKey.SPEEDSTER);

                    speedrunTimeTracking += ("," + speedrunTime.ToString(CultureInfo.InvariantCulture));
                    
                    // A stored total of 0 means no earlier full run, so the first complete run is
                    // always saved.
                    speedrunOldTime = playerStatsManager._currentStats.SpeedrunTotal;
                    if(speedrunTime < speedrunOldTime){
                        _ACH.UnlockAchievement(_ACH.AchievementKey.SELF_IMPROVEMENT);
                    }

                    if(speedrunTime < speedrunOldTime || speedrunOldTime == 0){
                        playerStatsManager._currentStats.SpeedrunTimes = speedrunTimeTracking;
                        playerStatsManager._currentStats.SpeedrunTotal = speedrunTime;
                    }

                    // The full-run total must be under 2100 seconds and the run's rotations under
                    // 2500.
                    if(speedrunTime < 2100){
                        _ACH.UnlockAchievement(_ACH.AchievementKey.TRUE_SPEEDRUN);
                        _ACH.UnlockAchievement(_ACH.AchievementKey.SELF_IMPROVEMENT);
                    }
                    if(runRotateCount < 2500){
                        _ACH.UnlockAchievement(_ACH.AchievementKey.ONE_EIGHTY_K_DEGREES);
                    }
                }

                // Stats are saved before the scene change starts.
                playerStatsManager.UpdateStats();

                // MaxLevel becomes 100 after level 99, and the return skips the unlock and advance
                // steps below.
                if(playerStatsManager._currentStats.CurrentLevel == 99){
                    StartCoroutine("loadSceneByString", "WinScreen");
                    playerStatsManager._currentStats.MaxLevel = playerStatsManager._currentStats.CurrentLevel + 1;
                    return;
                }

                if(demoMode && playerStatsManager._currentStats.CurrentLevel == 24){
                    StartCoroutine("loadSceneByString", "WinScreen");
                    return;
                }

                // Any other ending, such as the last levelList entry, goes back to the main menu.
                fadeSpeed = 0.25f;
                StartCoroutine("loadSceneByString", "MainMenu");
                return;
            }
        }
        
        // Unlocks the next level unless this is the last list entry or it is already unlocked.
        if(playerStatsManager._currentStats.CurrentLevel != (levelList.Count - 1) && playerStatsManager._currentStats.MaxLevel < playerStatsManager._currentStats.CurrentLevel + 1){
            playerStatsManager._currentStats.MaxLevel = playerStatsManager._currentStats.CurrentLevel + 1;
        }

        // In replay mode CurrentLevel stays the same, so the transition reloads the same level.
        if(!replayLevel){
            playerStatsManager._currentStats.CurrentLevel++;
        }

        // The limit grows with collectibles: with 3, level 102 can load, but reaching 103 steps
        // back and returns to the menu.
        if(playerStatsManager._currentStats.CurrentLevel >= 100 + playerStatsManager.collectibleCount()){
            playerStatsManager._currentStats.CurrentLevel--;
            fadeSpeed = 0.25f;
            StartCoroutine("loadSceneByString", "MainMenu");
            return;
        }

        // Saves the advanced level before the transition loads levelList[CurrentLevel].
        playerStatsManager.UpdateStats();
        StartCoroutine("endLevelScreen");
    }

    /// <summary>
    /// A restart (levelRestart true) still banks rotations and time but adds no death.
    /// </summary>
    public void loseLevel(float fadeTime, bool levelRestart = false){
        fadeColor = Color.black;
        playerStatsManager.addRotationsToTotal(numberOfRotations);
        if(!levelRestart){
            runDeathCount++;
            levelDeathCount++;
            playerStatsManager._currentStats.DeathTotal++;
            if(playerStatsManager._currentStats.DeathTotal >= 500){
                _ACH.UnlockAchievement(_ACH.AchievementKey.WHAT_DOESNT_KILL_YOU);
            }

            // Unlocked only for the run's first death on level 1, from a run started at level 0,
            // within 2 seconds of startTimer.
            if(playerStatsManager._currentStats.CurrentLevel == 1 && runStartLevel == 0 && runDeathCount == 1 && (Time.time - levelTimer) < 2){
                _ACH.UnlockAchievement(_ACH.AchievementKey.AT_LEAST_YOU_TRIED);
            }
        }

        // Outside speedrun mode the failed attempt's time is still added to the total. In speedrun
        // mode the on-screen death counter is padded to two digits, e.g. 7 shows "07" and 12 shows
        // "12".
        if(!speedrunModeEnabled){
            speedrunTime += Time.time - levelTimer;
        } else {
            GameObject.Find("textDeathCount").GetComponent<TextMesh>().text = (runDeathCount < 10 ? "0" : "") + runDeathCount;
        }

        // A replay reloads the same scene by name with a 0.1 s fade. Otherwise levelTransition
        // reloads levelList[CurrentLevel], which a loss does not change.
        if(replayLevel){
            fadeSpeed = 0.1f;
            StartCoroutine("loadSceneByString", tempLevelName);
            numberOfRotations = 0;
        } else {
            fadeSpeed = fadeTime;
            StartCoroutine("levelTransition");
        }

        // Sounds stop halfway through the fade-out.
        StartCoroutine("stopSoundsDelay", fadeTime / 2);
    }

    public void startTimer(){
        levelTimer = Time.time;
    }

    public void addRotation(){
        numberOfRotations++;
        runRotateCount++;
    }

    /// <summary>
    /// Starts a 0.25 s black transition to the level that winLevel has just made current.
    /// </summary>
    IEnumerator endLevelScreen() {
        if(!speedrunModeEnabled){
            fadeColor = Color.black;
            fadeSpeed = 0.25f;
            StartCoroutine("levelTransition");
        } else {
            fadeColor = Color.black;
            fadeSpeed = 0.25f;
            StartCoroutine("levelTransition");
        }

        yield return new WaitForFixedUpdate();
    }
    
    /// <summary>
    /// Waits until player stats are loaded, then chooses the first scene from what is already open.
    /// </summary>
    IEnumerator initializeSteam() {
        while(!playerStatsLoaded){
            yield return new WaitForFixedUpdate();
        }

        // Marks the stats with the running version.
        playerStatsManager._currentStats.VersionNumber = versionNumber;

        StartCoroutine("updateCameraTimer");

        // A level scene is already open, so the level number comes from its scene name after the
        // first character. For example, "A07" gives 7, and a name whose remainder is not numeric
        // makes int.Parse throw.
        if(GameObject.Find("GameController")){
            string levelName = GameObject.Find("GameController").GetComponent<LevelController>().sceneName;
            replayLevel = true;
            playerStatsManager._currentStats.CurrentLevel = int.Parse(levelName.Substring(1));
            // The open copy is unloaded and then loaded again through loadSceneByString so that
            // tempLevelName starts tracking it.
            SceneManager.UnloadSceneAsync(levelName);
            Destroy(GameObject.Find("LoadingText"));

            StartCoroutine("loadSceneByString", levelName);
        } else if(GameObject.Find("GameMenu")){
            SceneManager.UnloadSceneAsync(GameObject.Find("GameMenu").GetComponent<MenuController>().sceneName);
            StartCoroutine("loadMainMenu");
        } else {
            StartCoroutine("loadMainMenu");
        }
    }

	/// <summary>
	/// Fades to fadeColor, unloads the current scene, and loads the level at CurrentLevel without
	/// awaiting it.
	/// </summary>
	IEnumerator levelTransition() {
        fadeDirection = 1;
        yield return new WaitForSeconds(fadeSpeed);

        // Skips the unload when no scene has been tracked yet.
        if(tempLevelName != null){
            AsyncOperation asyncLoad = SceneManager.UnloadSceneAsync(tempLevelName);
            yield return asyncLoad;
        }

        // The index must be valid for levelList or this throws.
        SceneManager.LoadSceneAsync(levelList[playerStatsManager._currentStats.CurrentLevel], LoadSceneMode.Additive);
        
        tempLevelName = levelList[playerStatsManager._currentStats.CurrentLevel];
        endOfLevel.transform.position = Vector3.right * 100;
        // These waits let objects in the newly loaded scene appear before updateCameraOrtho looks
        // for GameController.
        yield return new WaitForFixedUpdate();
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.1f);
        updateCameraOrtho();
        fadeDirection = -1;
        // Clears per-level state for the new attempt.
        collectibleGetIndex = -1;

        numberOfRotations = 0;
    }

    /// <summary>
    /// Fades to white over 3 s, holds for 3 s, then fades back over 2 s.
    /// </summary>
    IEnumerator bossDeathFade() {
        fadeColor = Color.white;
        fadeSpeed = 3;
        fadeDirection = 1;
        yield return new WaitForSeconds(3);
        fadeSpeed = 2;
        fadeDirection = -1;
    }

    /// <summary>
    /// The first load (tempLevelName null) loads before fading, because fadeAlpha starts at 1 and
    /// the screen is already covered. Later loads fade out first, then unload the old scene and
    /// load the new one.
    /// </summary>
    IEnumerator loadSceneByString(string levelName){
        if(tempLevelName == null){
            AsyncOperation newLevel = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
            // Waits until the async load reports 0.9 or more.
            while(newLevel.progress < 0.9f){
                yield return new WaitForFixedUpdate();
            }
            // The main menu also has to set mainMenuLoaded before the fade continues.
            if(levelName == "MainMenu"){
                while(!mainMenuLoaded){
                    yield return new WaitForFixedUpdate();
                }
            }
        }

        // Fades out over fadeSpeed seconds.
        fadeDirection = 1;
        yield return new WaitForSeconds(fadeSpeed);
        
        // The second load happens only on this path, so a first-time scene is never loaded twice.
        if(tempLevelName != null){
            AsyncOperation asyncLoad = SceneManager.UnloadSceneAsync(tempLevelName);
            yield return asyncLoad;
            SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        }
        
        // Recorded so the next transition knows what to unload.
        tempLevelName = levelName;
        endOfLevel.transform.position = Vector3.right * 100;
        yield return new WaitForSeconds(0.1f);
        // Clears the speedrunMode flag on the text UI's animator for every scene loaded this way.
        textUI.GetComponent<Animator>().SetBool("speedrunMode", false);
        
        updateCameraOrtho();
        Resources.UnloadUnusedAssets();

        fadeDirection = -1;
        collectibleGetIndex = -1;

        // The menu camera snaps to the origin instead of keeping its previous position.
        if(levelName == "MainMenu"){
            FindObjectOfType<CameraController>().snapToPosition(Vector3.zero);
        }
    }

    /// <summary>
    /// Stores the choice through GameOptionsManager and repoints every static material. Gray has no
    /// colorblind variant, so both modes use grayTexture for the gray material and particle.
    /// </summary>
    public void toggleColorBlind(bool value){
        colorBlindMode = value;
        GameOptionsManager.setColorBlindMode(value);
        if(colorBlindMode){
            blackMaterial = CB_blackTexture;
            blueMaterial = CB_blueTexture;
            grayMaterial = grayTexture;
            greenMaterial = CB_greenTexture;
            redMaterial = CB_redTexture;
            yellowMaterial = CB_yellowTexture;
            
            blackParticle = CB_blackParticle;
            blueParticle = CB_blueParticle;
            grayParticle = grayTexture;
            greenParticle = CB_greenParticle;
            redParticle = CB_redParticle;
            yellowParticle = CB_yellowParticle;

            return;
        }

        // Non-colorblind particles reuse the surface materials.
        blackMaterial = blackTexture;
        blueMaterial = blueTexture;
        grayMaterial = grayTexture;
        greenMaterial = greenTexture;
        redMaterial = redTexture;
        yellowMaterial = yellowTexture;
        
        blackParticle = blackTexture;
        blueParticle = blueTexture;
        grayParticle = grayTexture;
        greenParticle = greenTexture;
        redParticle = redTexture;
        yellowParticle = yellowTexture;
    }

    /// <summary>
    /// Keeps the visible width at 35 × cameraZoom world units for any aspect, and shows or hides
    /// the aspect warning.
    /// </summary>
    public void updateCameraOrtho(){
        if(GameObject.Find("GameController")){
            cameraZoom = GameObject.Find("GameController").GetComponent<LevelController>().cameraZoom;
        } else {
            cameraZoom = 1;
        }

        // Example: at 16:9 (aspect 1.778) and zoom 1, the size is 35 / 1.778 / 2 ≈ 9.84, and the
        // width is 2 × 9.84 × 1.778 = 35.
        gameCamera.orthographicSize = (35 / gameCamera.aspect) / 2 * cameraZoom;

        // In a window with aspect below 1.3 (e.g. 5:4 = 1.25) or above 1.9, the warning is shown
        // and time slows to 0.01 until aspectRatioOverride is set. Full screen always hides it.
        if(!Screen.fullScreen){
            if(gameCamera.aspect < 1.3f || gameCamera.aspect > 1.9f){
                if(!aspectRatioOverride){
                    GameObject.Find("aspectWarningText").GetComponent<MeshRenderer>().enabled = true;
                    GameObject.Find("aspectWarningSubtext").GetComponent<MeshRenderer>().enabled = true;
                    GameObject.Find("aspectWarningBlack").GetComponent<SpriteRenderer>().enabled = true;
                    Time.timeScale = 0.01f;
                } else {
                    GameObject.Find("aspectWarningText").GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("aspectWarningSubtext").GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("aspectWarningBlack").GetComponent<SpriteRenderer>().enabled = false;
                    Time.timeScale = 1f;
                }
            } else {
                GameObject.Find("aspectWarningText").GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("aspectWarningSubtext").GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("aspectWarningBlack").GetComponent<SpriteRenderer>().enabled = false;
                Time.timeScale = 1f;
            }
        } else {
            GameObject.Find("aspectWarningText").GetComponent<MeshRenderer>().enabled = false;
            GameObject.Find("aspectWarningSubtext").GetComponent<MeshRenderer>().enabled = false;
            GameObject.Find("aspectWarningBlack").GetComponent<SpriteRenderer>().enabled = false;
            Time.timeScale = 1f;
        }
        
        // Only inside a level, textUI is placed 14.5 × zoom from the camera's left edge and 7.5 ×
        // zoom below its top, and the UI is scaled by the zoom.
        if(GameObject.Find("GameController")){
            textUI.transform.position = gameCamera.transform.position + new Vector3(-(gameCamera.orthographicSize * gameCamera.aspect) + (14.5f * cameraZoom), gameCamera.orthographicSize - (7.5f * cameraZoom), 1);
            textUI.transform.localScale = Vector3.one * cameraZoom;

            conventionTimerObject.transform.localScale = Vector3.one * cameraZoom;
        }
    }

    /// <summary>
    /// Formats seconds as h:mm:ss.ss or mm:ss.sss, with "N/A" for 0.
    /// </summary>
    public string formatTime(float inputTime){
        if(inputTime == 0){
            return "N/A";
        }

        // Example: 3725.5 gives "1:", then minutes 2 become "02:", and seconds become "05.50", so
        // the result is "1:02:05.50". 75.25 gives "01:15.250".
        string hours = (inputTime > 3600 ? Mathf.Floor(inputTime / 3600).ToString() + ":" : "");
        string minutes = (inputTime > 60 ? Mathf.Floor((inputTime % 3600) / 60).ToString() + ":" : "");
        string seconds = (inputTime > 3600) ? (inputTime % 60f).ToString("F2") : (inputTime % 60f).ToString("F3");

        // Both padding steps cover a one-digit minutes value like "2:"; after the first one runs,
        // the length is 3 and the second is skipped.
        if(hours != "" && minutes.Length == 2){
            minutes = "0" + minutes;
        }
        if(minutes.Length == 2){
            minutes = "0" + minutes;
        }

        // Adds a leading zero to seconds under 10, e.g. "5.000" becomes "05.000".
        if(inputTime % 60 < 10){
            seconds = "0" + seconds;
        }

        return hours + minutes + seconds;
    }

    public void versionControl(){
        // Runs only when the stored version differs. It then saves the current version and writes
        // out stats and recordings.
        if(playerStatsManager._currentStats.VersionNumber != versionNumber){
            string previousVersionNumber = playerStatsManager._currentStats.VersionNumber;
            bool cleanGhostData = false;

            Debug.Log("Disparity in version number detected (" + previousVersionNumber + " vs " + versionNumber + "). Doing version control cleanup.");
            // Only the listed previous version requests removal of ghost recordings 5 and 6.
            switch(previousVersionNumber){
                case "v1.05":
                    cleanGhostData = true;
                break;
            }

            if(cleanGhostData){
                ghostRecordingManager.RemoveRecording(5);
                ghostRecordingManager.RemoveRecording(6);
            }

            // The new version is written even when no cleanup case matched, so the cleanup runs
            // once per version change.
            playerStatsManager._currentStats.VersionNumber = versionNumber;
            playerStatsManager.UpdateStats();
            ghostRecordingManager.UpdateRecordings();
        }
    }

    /// <summary>
    /// Waits one fixed update step and then ends.
    /// </summary>
    IEnumerator updateCameraTimer(){
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Waits stopTimer seconds, then calls stopAllSounds on _AC.
    /// </summary>
    IEnumerator stopSoundsDelay(float stopTimer){
        yield return new WaitForSeconds(stopTimer);
        _AC.stopAllSounds();
    }

    /// <summary>
    /// Toggles between far off-screen and the parent's origin, keeping z at 16.
    /// </summary>
    public void showConventionTimer(bool show){
        if(!show){
            conventionTimerObject.localPosition = new Vector3(100, 100, 16);
        } else {
            conventionTimerObject.localPosition = new Vector3(0, 0, 16);
        }
    }

    /// <summary>
    /// Same approach as the timer, with z fixed at 6.5.
    /// </summary>
    public void showConventionPopup(bool show){
        if(!show){
            conventionPopupText.localPosition = new Vector3(100, 100, 6.5f);
        } else {
            conventionPopupText.localPosition = new Vector3(0, 0, 6.5f);
        }
    }
}

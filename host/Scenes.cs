// The start's scenes: what Unity's scene files would hold, built by code (public, so that tests load the same scenes
// and build their own layouts with the same helpers).
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // What Unity's inspector would set on _GC (the start's flags).
    public static bool demoMode, conventionMode, noSteam;

    // Registers every scene of the game: "Init", "MainMenu", "WinScreen" and "L00".."L112" (one layout for all).
    public static void register()
    {
        SceneManager.sceneBuilders["Init"] = init;
        SceneManager.sceneBuilders["MainMenu"] = mainMenu;
        SceneManager.sceneBuilders["WinScreen"] = winScreen;
        for (int i = 0; i <= 112; i++)
            SceneManager.sceneBuilders[levelName(i)] = level;
    }

    public static string levelName(int i) { return "L" + i.ToString("00"); }

    // ---------- small helpers ----------

    // A new object at (x, y, z) under parent (parented before any component is added).
    public static GameObject go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static Material mat(string name, Color color)
    {
        return new Material { name = name, color = color };
    }

    public static SpriteRenderer sprite(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        SpriteRenderer r = go(name, parent, x, y).AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(name);
        return r;
    }

    public static Animator anim(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        return go(name, parent, x, y).AddComponent<Animator>();
    }

    // A TextMesh with its MeshRenderer and a material of its own.
    public static TextMesh text(string name, string value, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject g = go(name, parent, x, y);
        g.AddComponent<MeshRenderer>().sharedMaterial = mat(name, Color.white);
        TextMesh t = g.AddComponent<TextMesh>();
        t.text = value;
        return t;
    }

    public static TextMeshProUGUI tmp(string name, string value, GameObject parent = null)
    {
        TextMeshProUGUI t = go(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = value;
        return t;
    }

    public static ParticleSystem particles(string name, GameObject parent)
    {
        GameObject g = go(name, parent);
        g.AddComponent<MeshRenderer>();
        return g.AddComponent<ParticleSystem>();
    }

    public static Button button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = go(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle toggle(string name, GameObject parent, UnityEngine.Events.UnityAction<bool> onChange)
    {
        Toggle t = go(name, parent).AddComponent<Toggle>();
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static Slider slider(string name, GameObject parent, float min, float max, UnityEngine.Events.UnityAction<float> onChange)
    {
        Slider s = go(name, parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = true;
        s.onValueChanged.AddListener(onChange);
        return s;
    }

    public static Color colorOf(HazardBlock.HazardColor c)
    {
        switch (c)
        {
            case HazardBlock.HazardColor.red: return new Color(0.9f, 0.2f, 0.2f);
            case HazardBlock.HazardColor.blue: return new Color(0.2f, 0.4f, 0.9f);
            case HazardBlock.HazardColor.yellow: return new Color(0.95f, 0.85f, 0.1f);
            case HazardBlock.HazardColor.green: return new Color(0.2f, 0.8f, 0.3f);
            case HazardBlock.HazardColor.black: return Color.black;
            default: return new Color(0.5f, 0.5f, 0.5f);
        }
    }

    // ---------- level pieces ----------

    // A block of the level: HazardBlock on layer 8 (Blocks), centred at (x, y), w x h units (a unit BoxCollider2D on
    // a scaled transform), a renderer of its colour, particles (not for gray) and a hidden colour-blind texture.
    public static HazardBlock block(string name, HazardBlock.HazardColor color, float x, float y, float w, float h, GameObject parent = null)
    {
        return hazard(name, color, x, y, w, h, parent, false);
    }

    static HazardBlock hazard(string name, HazardBlock.HazardColor color, float x, float y, float w, float h, GameObject parent, bool spriteRenderer)
    {
        GameObject g = go(name, parent, x, y);
        g.layer = 8;
        g.transform.localScale = new Vector3(w, h, 1);
        Renderer r = spriteRenderer ? (Renderer)g.AddComponent<SpriteRenderer>() : g.AddComponent<MeshRenderer>();
        r.sharedMaterial = mat(color.ToString(), colorOf(color));
        g.AddComponent<BoxCollider2D>().size = Vector2.one;
        if (color != HazardBlock.HazardColor.gray)
        {
            particles("BlockParticles", g).GetComponent<Renderer>().sharedMaterial = mat(color + "Particle", colorOf(color));
            go("ColorblindTexture", g).AddComponent<MeshRenderer>().enabled = false;
        }
        HazardBlock hb = g.AddComponent<HazardBlock>();
        hb.hazardColor = color;
        return hb;
    }

    // A block that moves by 'moveTo' (relative) at 'speed' units a second, back and forth.
    public static HazardBlock movingBlock(string name, HazardBlock.HazardColor color, float x, float y, float w, float h, Vector3 moveTo, float speed, GameObject parent = null)
    {
        HazardBlock hb = block(name, color, x, y, w, h, parent);
        hb.isMoving = true;
        hb.moveLoop = true;
        hb.moveTo = moveTo;
        hb.timeToMove = speed;
        return hb;
    }

    public static KeyController key(int keyInt, float x, float y, GameObject parent = null)
    {
        GameObject g = go("Key" + keyInt, parent, x, y);
        g.AddComponent<BoxCollider2D>().size = Vector2.one;
        sprite("KeySprite", g);
        sprite("KeyGlow", g);
        particles("KeyParticles", g);
        KeyController k = g.AddComponent<KeyController>();
        k.keyInt = keyInt;
        return k;
    }

    // A gray block that the key with the same number opens.
    public static LockController lockBlock(int lockInt, float x, float y, float w, float h, GameObject parent = null)
    {
        HazardBlock hb = hazard("Lock" + lockInt, HazardBlock.HazardColor.gray, x, y, w, h, parent, true);
        sprite("whiteSquare", hb.gameObject);
        LockController l = hb.gameObject.AddComponent<LockController>();
        l.lockInt = lockInt;
        return l;
    }

    public static CollectibleController collectible(int collectIndex, float x, float y, GameObject parent = null)
    {
        GameObject g = go("Collectible", parent, x, y);
        g.AddComponent<Animator>();
        g.AddComponent<BoxCollider2D>().size = Vector2.one;
        GameObject visual = go("Visual", g);
        go("QuadHolder", visual).AddComponent<MeshRenderer>();
        sprite("collectGlow", g);
        sprite("collectGlowRotate", g);
        particles("CollectParticles", g);
        particles("KaTingParticles", g);
        CollectibleController c = g.AddComponent<CollectibleController>();
        c.collectIndex = collectIndex;
        return c;
    }

    public static GameObject playerStart(float x, float y, GameObject parent = null)
    {
        GameObject g = go("PlayerStart", parent, x, y);
        g.tag = "PlayerStart";
        g.AddComponent<SpriteRenderer>().sprite = new Sprite("PlayerStart");
        g.AddComponent<Animator>();
        return g;
    }

    public static GoalController goal(float x, float y, GameObject parent = null)
    {
        GameObject g = go("PlayerGoal", parent, x, y);
        g.AddComponent<Animator>();
        g.AddComponent<BoxCollider2D>().size = Vector2.one;
        GoalController gc = g.AddComponent<GoalController>();
        gc.goalClosed = sprite("goalClosed", g).gameObject;
        gc.goalOpen = sprite("goalOpen", g).gameObject;
        return gc;
    }

    // The level's random background: BackgroundController with "BackgroundFlat" and "BackgroundTile".
    public static BackgroundController background(GameObject parent = null)
    {
        GameObject flat = go("BackgroundFlat", parent, 0, 0, 40);
        flat.transform.localScale = new Vector3(60, 40, 1);
        flat.AddComponent<MeshRenderer>();
        GameObject tile = go("BackgroundTile", parent, 0, 0, 35);
        tile.transform.localScale = new Vector3(40, 25, 1);
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<MeshFilter>();
        GameObject gradient = Engine.Prefab("whiteGradient");
        gradient.AddComponent<SpriteRenderer>().sprite = new Sprite("whiteGradient");
        BackgroundController bc = go("BackgroundController", parent).AddComponent<BackgroundController>();
        bc.whiteGradient = gradient;
        return bc;
    }

    // The player prefab "PlayerObject": tag Player, layer 9, unit BoxCollider2D, PlayerController colliding with
    // Blocks, Animator; SpriteHolder/PlayerSprite; PlayerParticles with its emitter and particle systems.
    public static GameObject playerPrefab()
    {
        GameObject p = Engine.Prefab("PlayerObject");
        p.tag = "Player";
        p.layer = 9;
        p.AddComponent<BoxCollider2D>().size = Vector2.one;
        p.AddComponent<Animator>();
        sprite("PlayerSprite", go("SpriteHolder", p));
        GameObject parts = go("PlayerParticles", p);
        foreach (string n in new[] { "WallSlideParticlesBlue", "WallSlideParticlesGreen", "WallSlideParticlesRed", "WallSlideParticlesYellow", "GroundParticles" })
            particles(n, parts);
        parts.AddComponent<PlayerParticleEmitter>();
        PlayerController pc = p.AddComponent<PlayerController>();
        pc.collisionMask = 1 << 8;
        return p;
    }

    public static GameObject ghostPrefab()
    {
        GameObject g = Engine.Prefab("GhostObject");
        sprite("GhostSprite", g);
        g.AddComponent<ghostController>();
        return g;
    }

    // "GameController" (tagged) with its LevelController, as every level has.
    public static LevelController levelController(string name, float timeGoal, int rotationGoal)
    {
        GameObject g = go("GameController");
        g.tag = "GameController";
        LevelController lc = g.AddComponent<LevelController>();
        lc.levelName = name;
        lc.levelName_UK = "";
        lc.levelName_FR = "";
        lc.levelName_RU = "";
        lc.levelName_DE = "";
        lc.levelTimeGoal = timeGoal;
        lc.levelRotationGoal = rotationGoal;
        lc.cameraZoom = 1;
        lc.playerObject = playerPrefab();
        lc.ghostObject = ghostPrefab();
        return lc;
    }

    // ---------- the level (every "L##") ----------
    //
    // Units: the player is 1x1, walks 0.15/frame, jumps ~3.6 high and ~5.5 far; each jump turns it 90 degrees
    // clockwise (bottom edge: start yellow, then blue, red, green, yellow).
    // Room: x -15..15, floor top at y = -5 (coordinates are block centres, then width x height):
    //   base floor     gray   ( 0.0, -6.5) 30 x 1     under everything (the bottom of the two dips)
    //   floor          gray   (-13.0, -5.5) 4 x 1    x -15..-11
    //   yellow bridge  yellow (-10.0, -5.5) 2 x 1    x -11..-9: holds the player (bottom yellow at the start)
    //   floor          gray   ( -8.0, -5.5) 2 x 1    x -9..-7
    //   red bridge     red    ( -6.0, -5.5) 2 x 1    x -7..-5: the player drops through into a 1-deep dip
    //   floor          gray   (  5.0, -5.5) 20 x 1   x -5..15 (jump out of the dip onto it)
    //   left wall      gray   (-15.5, 1.5) 1 x 17;  right wall gray (15.5, 1.5) 1 x 17;  ceiling gray (0, 9.5) 32 x 1
    //   black block    black  (  3.0, -2.0) 2 x 1    x 2..4, y -2.5..-1.5: walk under it; a jump under it kills
    //   moving block   blue   ( -4.0, 4.0) 2 x 0.5   moves +8 in x and back at 2 units/s (out of reach)
    //   goal step      gray   ( 13.5, -4.5) 3 x 1    x 12..15, top at y = -4
    //   lock 1         gray   (  9.5, 2.0) 1 x 14    x 9..10, floor to ceiling: blocks the way to the goal
    //   PlayerStart (-13, -4.5); key 1 (0.5, -4.5); collectible 0 (6, -4.5); PlayerGoal (13.5, -3.5)
    // Way through: walk right over the yellow bridge, drop through the red one, jump out (1 rotation), walk under
    // the black block taking the key (the lock opens) and the collectible, jump onto the step (2) and the goal.
    public static void level()
    {
        LevelController lc = levelController("Color Basics", 10, 2);
        lc.levelName_UK = "Colour Basics";
        lc.levelName_FR = "Les couleurs";
        lc.levelName_RU = "Основы цвета";
        lc.levelName_DE = "Farbgrundlagen";
        GameObject root = lc.gameObject;
        var gray = HazardBlock.HazardColor.gray;

        block("BaseFloor", gray, 0, -6.5f, 30, 1, root);
        block("FloorStart", gray, -13, -5.5f, 4, 1, root);
        block("YellowBridge", HazardBlock.HazardColor.yellow, -10, -5.5f, 2, 1, root);
        block("FloorMid", gray, -8, -5.5f, 2, 1, root);
        block("RedBridge", HazardBlock.HazardColor.red, -6, -5.5f, 2, 1, root);
        block("FloorEnd", gray, 5, -5.5f, 20, 1, root);
        block("WallLeft", gray, -15.5f, 1.5f, 1, 17, root);
        block("WallRight", gray, 15.5f, 1.5f, 1, 17, root);
        block("Ceiling", gray, 0, 9.5f, 32, 1, root);
        block("BlackBlock", HazardBlock.HazardColor.black, 3, -2, 2, 1, root);
        movingBlock("MovingBlock", HazardBlock.HazardColor.blue, -4, 4, 2, 0.5f, new Vector3(8, 0, 0), 2, root);
        block("GoalStep", gray, 13.5f, -4.5f, 3, 1, root);
        lockBlock(1, 9.5f, 2, 1, 14, root);

        playerStart(-13, -4.5f, root);
        key(1, 0.5f, -4.5f, root);
        collectible(0, 6, -4.5f, root);
        goal(13.5f, -3.5f, root);
        background();
    }

    // ---------- Init ----------
    public static void init()
    {
        go("_IN").AddComponent<_IN>();

        GameObject gcObject = go("_GC");
        _GC gc = gcObject.AddComponent<_GC>();
        gc.demoMode = demoMode;
        gc.conventionMode = conventionMode;
        gc.noSteam = noSteam;
        gc.levelList = new List<string>();
        for (int i = 0; i <= 112; i++)
            gc.levelList.Add(levelName(i));
        gc.endOfLevel = go("EndOfLevel", null, 100, 0);
        gc.fadeTexture = new Texture2D(1, 1);
        gc.fadeSpeed = 0.25f;
        gc.fadeColor = Color.black;
        string[] colours = { "black", "blue", "gray", "green", "red", "yellow" };
        Color[] values = { Color.black, new Color(0.2f, 0.4f, 0.9f), new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.8f, 0.3f), new Color(0.9f, 0.2f, 0.2f), new Color(0.95f, 0.85f, 0.1f) };
        for (int i = 0; i < colours.Length; i++)
        {
            setField(gc, colours[i] + "Texture", mat(colours[i] + "Texture", values[i]));
            if (colours[i] == "gray") continue;
            setField(gc, "CB_" + colours[i] + "Texture", mat("CB_" + colours[i] + "Texture", values[i]));
            setField(gc, "CB_" + colours[i] + "Particle", mat("CB_" + colours[i] + "Particle", values[i]));
        }

        // _AC: a blank clip of its own in every clip field, four in every clip array.
        _AC ac = go("_AC").AddComponent<_AC>();
        foreach (FieldInfo f in typeof(_AC).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(ac, AudioClip.Create(f.Name, 60));
            else if (f.FieldType == typeof(AudioClip[]))
            {
                AudioClip[] clips = new AudioClip[4];
                for (int i = 0; i < 4; i++) clips[i] = AudioClip.Create(f.Name + i, 60);
                f.SetValue(ac, clips);
            }
        }
        go("_ACH").AddComponent<_ACH>();
        go("SteamIntegration").AddComponent<SteamIntegration>();

        GameObject cam = go("Main Camera", null, 0, 0, -20);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>().lerpSpeed = 5;

        // HUD
        GameObject ui = go("textUI", null, -3.5f, 20, 1);
        ui.AddComponent<Animator>();
        text("textTimer", "", ui);
        text("textRotation", "", ui, 0, -1);
        text("textLevelName", "", ui, 0, 1);
        text("textPBRotation", "", ui, 4, -1);
        text("textPB", "", ui, 4, 0);
        text("textDeathCount", "", ui, 8, 0);
        sprite("whiteSkull", ui, 7, 0).enabled = false;
        anim("uiSpriteTimeIcon", ui, -1, 0);
        anim("uiSpriteRotationIcon", ui, -1, -1);
        anim("speedrunExit", ui, 0, -2);

        text("Timer", "", go("conventionTimer"));
        text("conPopupStats", "", go("conventionPopup"));
        text("aspectWarningText", "Please use a 16:9 window", null, 0, 1).GetComponent<MeshRenderer>().enabled = false;
        text("aspectWarningSubtext", "(or press any key to play anyway)", null).GetComponent<MeshRenderer>().enabled = false;
        sprite("aspectWarningBlack", null).enabled = false;
        text("LoadingText", "Loading...", null);

        // The menu's tiled background (the MainMenu turns it on).
        GameObject bg = go("Background", null, 0, 0, 50);
        bg.transform.localScale = new Vector3(40, 25, 1);
        bg.AddComponent<MeshRenderer>().enabled = false;
        bg.AddComponent<MeshFilter>();
        Background b = bg.AddComponent<Background>();
        b.tileWidth = 2;
        b.tileHeight = 2;
        b.tileColors = new Gradient();
        b.tileColors.colorKeys = new[] { new GradientColorKey(new Color(0.15f, 0.15f, 0.2f), 0), new GradientColorKey(new Color(0.3f, 0.3f, 0.4f), 1) };
    }

    static void setField(object target, string name, object value)
    {
        target.GetType().GetField(name).SetValue(target, value);
    }

    // ---------- MainMenu ----------
    public static void mainMenu()
    {
        GameObject menuObject = go("GameMenu");
        menuObject.AddComponent<Animator>();
        MenuController menu = menuObject.AddComponent<MenuController>();
        menu.sceneName = "MainMenu";
        menu.animator = menuObject.GetComponent<Animator>();
        menu.staticAssetsAnimator = anim("StaticAssets");
        menu.levelListHolder = go("LevelListHolder");

        // A level button: the button's own Animator, then its children in the order generateMainLevelList reads them.
        GameObject icon = Engine.Prefab("levelIconTemplate");
        icon.AddComponent<Animator>();
        text("textLevelNum", "00", icon);
        anim("timeMedal", icon, -0.5f, -1);
        anim("rotationMedal", icon, 0.5f, -1);
        sprite("roundBlackBox", icon);
        text("LevelTimeText", "", icon, 0, -1.5f);
        anim("LoopModeText", icon, 0, 1);
        menu.levelIconTemplate = icon;

        GameObject speedrun = Engine.Prefab("levelIconSpeedrun");
        speedrun.AddComponent<Animator>();
        text("LevelTimeText", "", speedrun, 0, -1.5f);
        menu.levelIconSpeedrun = speedrun;

        GameObject collect = Engine.Prefab("menuCollectibleIcon");
        GameObject visual = go("Visual", collect);
        sprite("collectGlow", visual);
        sprite("collectGlowRotate", visual);
        particles("CollectParticles", collect);
        particles("KaTingParticles", collect);
        collect.AddComponent<CollectibleIconStatic>();
        menu.menuCollectibleIcon = collect;

        GameObject token = Engine.Prefab("iconSkipToken");
        token.AddComponent<SpriteRenderer>().sprite = new Sprite("iconSkipToken");
        token.AddComponent<Animator>();
        menu.iconSkipToken = token;

        menu.levelGlowActive = mat("levelGlowActive", Color.white);
        menu.levelGlowInactive = mat("levelGlowInactive", Color.gray);
        menu.levelIconRed = new Sprite("levelIconRed");
        menu.levelIconRainbow = new Sprite("levelIconRainbow");
        menu.eventSystem = go("EventSystem").AddComponent<EventSystem>();
        menu.levelSelectDummyButton = go("levelSelectDummyButton").AddComponent<Button>().gameObject;

        // The options (the game menu's canvas), wired as the scene wires them.
        GameObject canvas = go("MenuCanvas");
        menu.buttonOptions = button("buttonOptions", canvas, menu.optionsButtonHandler);
        menu.buttonCredits = button("buttonCredits", canvas, menu.creditsButtonHandler);
        button("buttonQuit", canvas, menu.quitButtonHandler);
        menu.buttonReturn = button("buttonReturn", canvas, menu.returnButtonHandler);
        menu.audioLevelSlider = slider("audioLevelSlider", canvas, 0, 10, menu.musicSliderHandler);
        menu.sfxLevelSlider = slider("sfxLevelSlider", canvas, 0, 10, menu.sfxVolumeHandler);
        menu.buttonRotation = button("buttonRotation", canvas, () => menu.rotationButtonHandler(true));
        menu.buttonRotationDegreesValue = go("buttonRotationDegreesValue", menu.buttonRotation.gameObject);
        menu.buttonRotationCountValue = go("buttonRotationCountValue", menu.buttonRotation.gameObject);
        menu.buttonGhost = toggle("buttonGhost", canvas, menu.ghostButtonHandler);
        menu.buttonColorblind = toggle("buttonColorblind", canvas, menu.colorblindButtonHandler);
        menu.buttonRumble = toggle("buttonRumble", canvas, menu.rumbleButtonHandler);
        menu.buttonChangeController = button("buttonChangeController", canvas, menu.changeControllerButtonHandler);
        menu.buttonFullscreen = button("buttonFullscreen", canvas, menu.fullScreenButtonHandler);
        menu.buttonLanguage = slider("buttonLanguage", canvas, 0, 4, menu.languageSliderHandler);
        menu.buttonDeleteSave = button("buttonDeleteSave", canvas, menu.deleteSaveButtonHandler);
        menu.buttonDeleteSaveSure = slider("buttonDeleteSaveSure", canvas, 0, 1, menu.deleteSaveButtonSureHandler);
        localized(menu.buttonDeleteSaveSure.gameObject, "Are you sure?", "Are you sure?", "Vous êtes sûr ?", "Вы уверены?", "Bist du sicher?");
        menu.buttonDeleteSaveSure.gameObject.SetActive(false);
        localized(go("optionsTitle", canvas), "Options", "Options", "Options", "Настройки", "Optionen");

        GameObject levelSelect = go("LevelSelectBackground", null, 0, 0, 55);
        levelSelect.AddComponent<MeshRenderer>().sharedMaterial = menu.levelGlowActive;
        levelSelect.AddComponent<ParticleSystem>();
        sprite("lockTile", menu.levelListHolder, 200, 0);
        text("skipTokens", "", null, 200, 0);
        anim("MenuVolumeControl", canvas);
        anim("MenuSFXControl", canvas);
        tmp("versionNumber", "", canvas);
        sprite("DemoMode", null, 0, 5).enabled = false;
        sprite("ConventionModeSprite", go("ConventionMode", null, 0, 5)).enabled = false;

        // Prompts that follow the gamepad type and the language, and the title logo.
        ControlKeyPicker keys = go("controlsPrompt", canvas).AddComponent<ControlKeyPicker>();
        keys.spriteRenderer = keys.gameObject.AddComponent<SpriteRenderer>();
        placeholderSprites(keys);
        SkipPromptController skip = go("skipPrompt", null, 200, 0).AddComponent<SkipPromptController>();
        skip.spriteRenderer = skip.gameObject.AddComponent<SpriteRenderer>();
        placeholderSprites(skip);
        ImageLocalizationAtlas title = go("titleImage", null, 0, 6).AddComponent<ImageLocalizationAtlas>();
        title.image = title.gameObject.AddComponent<SpriteRenderer>();
        placeholderSprites(title);
        sprite("logoBox", null, -6, 6).gameObject.AddComponent<LogoBoxFlip>();
        CycleValues cycle = go("controllerNames", menu.buttonChangeController.gameObject).AddComponent<CycleValues>();
        cycle.textField = cycle.gameObject.AddComponent<TextMeshProUGUI>();
        cycle.values = new[] { "Xbox", "PlayStation", "Switch" };

        // The hidden debug level loader (RESET + BACK held five seconds).
        DebugLoadLevel debug = go("DebugLoadLevel").AddComponent<DebugLoadLevel>();
        debug.gameMenu = canvas;
        debug.debugMenu = go("DebugMenu", debug.gameObject);
        debug.text = tmp("debugLevelText", "", debug.debugMenu);
        slider("debugLevelSlider", debug.debugMenu, 0, 112, debug.setLevel);
        button("debugLoadButton", debug.debugMenu, debug.loadLevel);
    }

    static void localized(GameObject g, string us, string uk, string fr, string ru, string de)
    {
        TextLocalizationAtlas t = g.AddComponent<TextLocalizationAtlas>();
        t.textField = g.AddComponent<TextMeshProUGUI>();
        t.englishUS = us; t.englishUK = uk; t.french = fr; t.russian = ru; t.german = de;
    }

    // Every public Sprite field gets a placeholder Sprite named after the field.
    static void placeholderSprites(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(Sprite))
                f.SetValue(c, new Sprite(f.Name));
    }

    // ---------- WinScreen ----------
    public static void winScreen()
    {
        WinScreenController win = go("WinScreen").AddComponent<WinScreenController>();
        win.textCrawl = go("TextCrawl");
        win.winStatsParent = go("WinStatsParent", win.textCrawl).transform;
        win.winStats = text("WinStats", "", win.winStatsParent.gameObject).gameObject;
        win.creditsSprite = sprite("CreditsSprite", win.textCrawl, 0, -15);
        win.creditsSprite.transform.localScale = new Vector3(10, 20, 1);
        win.scrollSpeed = 0.2f;
        anim("CJ_LogoText", null, 0, 4.5f);
        sprite("CJ_LogoImage", null, 0, 7);
        text("WinText", "Color Jumper", null, 0, 2);
    }
}

// The start: does Unity's part (flags as the inspector and a plugged-in gamepad would set them, the scene registry,
// the frame loop) and feeds typed commands to the Rewired stand-in; one status line after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// These are the only button names accepted as commands, so "JUMP+RIGHT" is run as a command
    /// while any other word falls through to "unknown command".
    /// </summary>
    static readonly string[] actions = { "JUMP", "LEFT", "RIGHT", "UP", "DOWN", "SELECT", "BACK", "RESET", "PAUSE" };
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Holds the buttons let go by the previous action command; step empties it after every frame,
    /// so the names last only until the next frame runs.
    /// </summary>
    static readonly HashSet<string> justReleased = new HashSet<string>();
    static Rewired.Player player;

    public static int Main(string[] args)
    {
        // Player 0 is fetched before the flags are read, because --pad adds its joystick to this
        // player's controllers.
        player = Rewired.ReInput.players.GetPlayer(0);
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--demo": Scenes.demoMode = true; break;
                case "--convention": Scenes.conventionMode = true; break;
                case "--nosteam": Scenes.noSteam = true; break;
                case "--pad":
                    // --pad consumes the next argument as its value; with nothing after it, pad is
                    // empty, maps to Guid.Empty and ends in usage.
                    string pad = i + 1 < args.Length ? args[++i] : "";
                    Guid guid = pad == "xbox360" ? GamepadGuid.XBOX_360_CONTROLLER : pad == "xboxone" ? GamepadGuid.XBOX_ONE_CONTROLLER
                        : pad == "ds4" ? GamepadGuid.DUALSHOCK4 : Guid.Empty;
                    if (guid == Guid.Empty) return usage("unknown pad: " + pad);
                    player.controllers.Joysticks.Add(new Rewired.Joystick(guid));
                    break;
                default: return usage("unknown flag: " + args[i]);
            }
        }
        Application.version = "1.06";
        Scenes.register();
        SceneManager.LoadSceneAsync("Init", LoadSceneMode.Additive);

        // Boot: run until the main menu is up and the fade of its first load has lifted (at most 30 s of game time).
        for (int f = 0; f < 1500 && !Engine.quitRequested && !booted(); f++)
            step();
        // The status line after boot shows where the boot loop stopped, including when it hit the
        // 1500-frame cap rather than finishing.
        status();

        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting with a null separator splits on any whitespace, and RemoveEmptyEntries
            // drops runs of spaces, so a blank line yields no words and is skipped.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string cmd = words[0].ToLowerInvariant();
            // quit ends the loop without a status line, as do end of input and a quit request from
            // the game.
            if (cmd == "quit") break;
            // A false result means the words were rejected before any frame ran, so no status line
            // is printed for them.
            if (!run(cmd, words))
            {
                Console.WriteLine("unknown command: " + line.Trim());
                continue;
            }
            status();
        }
        return 0;
    }

    static bool booted()
    {
        _GC gc = _GC.instance;
        // A Unity object tests false when missing, so an absent _GC stops the check before its
        // fields are read; fadeAlpha is unboxed as a float, so the field must hold one.
        return gc && gc.mainMenuActive && field(gc, "tempLevelName") != null && (float)field(gc, "fadeAlpha") == 0;
    }

    static int usage(string error)
    {
        Console.Error.WriteLine(error);
        Console.Error.WriteLine("usage: ColorJumper [--demo] [--convention] [--nosteam] [--pad xbox360|xboxone|ds4] < commands");
        // Exit code 2 marks a bad command line; a normal run returns 0.
        return 2;
    }

    static bool run(string cmd, string[] words)
    {
        int n;
        switch (cmd)
        {
            case "wait":
                // wait N runs N frames; a zero or negative N runs none but still counts as a
                // command and prints a status line.
                if (words.Length != 2 || !int.TryParse(words[1], out n)) return false;
                for (int i = 0; i < n && !Engine.quitRequested; i++) step();
                return true;
            case "click":
            {
                if (words.Length != 2) return false;
                GameObject g = GameObject.Find(words[1]);
                Button b = g ? g.GetComponent<Button>() : null;
                Toggle t = g ? g.GetComponent<Toggle>() : null;
                // The object is selected before its handler runs, so the handler runs with the
                // clicked object already selected.
                if (g && g.GetComponent<Selectable>() && EventSystem.current) EventSystem.current.SetSelectedGameObject(g);   // a click selects
                if (b) b.onClick.Invoke();
                else if (t) t.isOn = !t.isOn;
                else Console.WriteLine("no button or toggle named " + words[1]);
                // One frame runs even when no button or toggle was found, and the command still
                // counts as known.
                step();
                return true;
            }
            case "set":
            {
                float v;
                // The value is parsed with the invariant culture, so "0.5" reads the same under
                // any system locale.
                if (words.Length != 3 || !float.TryParse(words[2], NumberStyles.Float, inv, out v)) return false;
                GameObject g = GameObject.Find(words[1]);
                Slider s = g ? g.GetComponent<Slider>() : null;
                if (s) s.value = v;
                else Console.WriteLine("no slider named " + words[1]);
                step();
                return true;
            }
        }

        // ACTION[+ACTION...] [N]
        string[] held = words[0].ToUpperInvariant().Split('+');
        if (held.Any(a => !actions.Contains(a)) || words.Length > 2) return false;
        n = 1;
        // The optional count must be a positive integer, so "JUMP 0" and "JUMP x" are rejected;
        // without a count the buttons are held for one frame.
        if (words.Length == 2 && (!int.TryParse(words[1], out n) || n < 1)) return false;
        if (held.Any(justReleased.Contains)) step();   // a button let go by the last command is seen up for a frame
        foreach (string a in held) player.setButton(a, true);
        // UP and DOWN also drive the Vertical axis: UP alone gives 1, DOWN alone -1, and both
        // together 0.
        player.setAxis("Vertical", (held.Contains("UP") ? 1 : 0) - (held.Contains("DOWN") ? 1 : 0));
        for (int i = 0; i < n && !Engine.quitRequested; i++) step();
        // The released buttons are recorded so that a next command pressing any of them first runs
        // one frame with them up; otherwise "JUMP" followed by "JUMP" would read as one long hold.
        foreach (string a in held) { player.setButton(a, false); justReleased.Add(a); }
        player.setAxis("Vertical", 0);
        return true;
    }

    static void step()
    {
        Engine.Step();
        // Clearing after every frame means run adds its release frame only when the very next
        // command reuses a button; a wait or click in between has already run frames.
        justReleased.Clear();
    }

    // One line of what the screen shows: the live level, the menu, the win screen, or else the loaded scenes.
    static void status()
    {
        string s = "[t=" + Time.time.ToString("F2", inv) + "] ";
        LevelController lc = UnityEngine.Object.FindObjectOfType<LevelController>();
        MenuController menu = UnityEngine.Object.FindObjectOfType<MenuController>();
        if (lc && lc.player)
        {
            PlayerController pc = lc.playerScript;
            Vector3 p = lc.player.transform.position;
            s += lc.gameObject.scene.name + " | player (" + p.x.ToString("F2", inv) + ", " + p.y.ToString("F2", inv) + ") edges top="
                + pc.edgeColors.top + " right=" + pc.edgeColors.right + " bottom=" + pc.edgeColors.bottom + " left=" + pc.edgeColors.left
                + " | HUD " + hud("textLevelName") + " | " + hud("textTimer") + " | " + hud("textRotation");
        }
        else if (menu && _GC.instance && _GC.instance.mainMenuActive)
        {
            // A selectedLevel of -1 is shown as speedrun; other values are padded to two digits,
            // so 7 prints "level 07".
            int level = (int)field(menu, "selectedLevel");
            s += "MainMenu | " + (level == -1 ? "speedrun" : "level " + level.ToString("00")) + " selected";
            if (_GC.instance.replayLevel) s += " (replay)";
            if ((bool)field(menu, "inOptionsMenu")) s += " | options";
            // The focused object is reported only while the level select is not in use.
            if (!(bool)field(menu, "usingLevelSelect"))
            {
                GameObject sel = menu.eventSystem.currentSelectedGameObject;
                s += " | focus " + (sel ? sel.name : "none");
            }
        }
        else if (UnityEngine.Object.FindObjectOfType<WinScreenController>())
            s += "WinScreen | credits";
        else
        {
            List<string> names = new List<string>();
            // Only names in the builder registry are checked, so only registered scenes can appear
            // in this list.
            foreach (string name in SceneManager.sceneBuilders.Keys)
                if (SceneManager.GetSceneByName(name).isLoaded) names.Add(name);
            s += "scenes: " + string.Join(", ", names);
        }
        Console.WriteLine(s);
    }

    static string hud(string name)
    {
        GameObject g = GameObject.Find(name);
        // hud returns an empty string when no object has that name, and it expects a TextMesh on
        // any object it finds.
        return g ? g.GetComponent<TextMesh>().text : "";
    }

    static object field(object o, string name)
    {
        // field reads a public or non-public instance field by its exact name; a wrong name makes
        // GetField return null, and the GetValue call then throws.
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }
}

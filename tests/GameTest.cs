// Shared by the tests: a fresh engine and data folder per test (removed after it, as is a culture a test sets), the
// start's scenes, input through the Rewired stand-in.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string oldDataPath = Environment.GetEnvironmentVariable("COLORJUMPER_DATA");
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    protected readonly string dataPath;

    protected GameTest()
    {
        Engine.Reset();
        Rewired.ReInput.Reset();
        // A fixed seed keeps UnityEngine.Random draws the same every run.
        UnityEngine.Random.InitState(12345);
        Screen.SetResolution(1920, 1080, true);
        // A folder of its own per test; "N" is 32 hex digits without dashes.
        dataPath = Path.Combine(Path.GetTempPath(), "colorjumper-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("COLORJUMPER_DATA", dataPath);
        Scenes.demoMode = Scenes.conventionMode = Scenes.noSteam = false;
        Application.version = "1.06";
        // Output goes to log, which tests search for "ERROR".
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
        Engine.Reset();
        Rewired.ReInput.Reset();
        Environment.SetEnvironmentVariable("COLORJUMPER_DATA", oldDataPath);
        // Directory.Delete throws on a missing folder; true removes its contents too.
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }

    protected static Rewired.Player pad { get { return Rewired.ReInput.players.GetPlayer(0); } }
    protected static _GC gc { get { return _GC.instance; } }
    protected static PlayerStats stats { get { return _GC.instance.playerStatsManager._currentStats; } }
    protected static LevelController level { get { return UnityEngine.Object.FindObjectOfType<LevelController>(); } }
    /// <summary>
    /// Throws when no LevelController is loaded.
    /// </summary>
    protected static PlayerController player { get { return level.playerScript; } }
    protected static MenuController menu { get { return UnityEngine.Object.FindObjectOfType<MenuController>(); } }

    protected static bool unlocked(string key)
    {
        // Steam ids are the keys with "ACH_" in front.
        return Array.Exists(Facepunch.Steamworks.Client.Instance.Achievements.All, a => a.Id == "ACH_" + key && a.State);
    }

    // Boots "Init" as the start does and runs until the main menu is up.
    protected void boot()
    {
        Scenes.register();
        SceneManager.LoadSceneAsync("Init", LoadSceneMode.Additive);
        until(() => gc && gc.mainMenuActive, 1500);
    }

    // A second start on the same data folder.
    protected void restart()
    {
        // dataPath and the environment variable are kept, so saved data carries over.
        Engine.Reset();
        Rewired.ReInput.Reset();
        boot();
    }

    protected static void frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Step();
    }

    protected static void until(Func<bool> condition, int maxFrames = 1000)
    {
        // The condition is checked before each step: if it is true at once, no frame runs; still
        // false after maxFrames steps fails.
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < maxFrames, "condition not reached in " + maxFrames + " frames");
            Engine.Step();
        }
    }

    // Holds "A" or "A+B" for n frames, then lets go for one frame.
    protected static void hold(string actions, int n = 1)
    {
        string[] held = actions.Split('+');
        foreach (string a in held)
            pad.setButton(a, true);
        // UP+DOWN cancels to 0.
        pad.setAxis("Vertical", (Array.IndexOf(held, "UP") >= 0 ? 1 : 0) - (Array.IndexOf(held, "DOWN") >= 0 ? 1 : 0));
        frames(n);
        foreach (string a in held)
            pad.setButton(a, false);
        pad.setAxis("Vertical", 0);
        // The release frame means the next hold starts from released buttons.
        frames(1);
    }

    // From the main menu, starts level n as SELECT does, and runs until the player can move.
    protected static void playLevel(int n)
    {
        menu.unloadMenuAndLoadLevel(n);
        at(n);
    }

    // Runs until level n is up and playing (a new one when the level repeats).
    protected static void at(int n, LevelController old = null)
    {
        // The scene name check means only level n counts; old excludes the outgoing instance when
        // a level repeats.
        until(() => level && level != old && level.gameActive && level.gameObject.scene.name == Scenes.levelName(n), 800);
    }

    // A beam (BeamController with its wave visual, particles and tile prefabs) under parent.
    protected static BeamController beam(GameObject parent, float x, float y, BeamController.BeamDirection d, BeamController.BeamColor colour = BeamController.BeamColor.black)
    {
        GameObject g = Scenes.go("Beam" + d, parent, x, y);
        BeamController bc = g.AddComponent<BeamController>();
        bc.beamColor = colour;
        bc.beamDirection = d;
        // Layers 8, 9 and 10.
        bc.layerMask = (1 << 8) | (1 << 9) | (1 << 10);
        GameObject v = Engine.Prefab("beamVisual");
        v.AddComponent<MeshRenderer>();
        v.AddComponent<MeshFilter>();
        WaveController w = v.AddComponent<WaveController>();
        w.meshDetail = 10;
        w.waveAmplitude = 0.1f;
        w.waveFrequency = 1;
        w.waveSpeed = 10;
        bc.beamObject = v;
        bc.beamTileBG = particlePrefab("beamTile");
        bc.beamColorblindOverlay = Scenes.go("overlay", g);
        bc.beamColorblindOverlay.AddComponent<MeshRenderer>();
        bc.beamParticleStart = particlePrefab("beamStart");
        bc.beamParticleMiddle = particlePrefab("beamMiddle");
        bc.beamParticleEnd = particlePrefab("beamEnd");
        return bc;
    }

    protected static GameObject particlePrefab(string name)
    {
        GameObject g = Engine.Prefab(name);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<ParticleSystem>();
        return g;
    }

    // A straight turret (DumbTurretController) under parent, its projectile prefab "Bullet" (tag Projectile).
    protected static DumbTurretController dumbTurret(GameObject parent, float x, float y, DumbTurretController.ShootDirection dir, float interval)
    {
        GameObject g = Scenes.go("DumbTurret", parent, x, y);
        g.AddComponent<Animator>();
        DumbTurretController t = g.AddComponent<DumbTurretController>();
        t.shootDir = dir;
        t.fireInterval = interval;
        GameObject p = Engine.Prefab("Bullet");
        p.tag = "Projectile";
        p.AddComponent<BoxCollider2D>();
        Scenes.particles("ProjectileSprite", p);
        DumbProjectileController pc = p.AddComponent<DumbProjectileController>();
        pc.bulletSpeed = 0.2f;
        pc.collisionMask = 1 << 8;
        pc.projectileExplosion = particlePrefab("Explosion");
        t.projectileObject = p;
        return t;
    }

    // Replaces the layout of level n (tests build their own rooms with the start's helpers).
    protected static void layout(int n, Action build)
    {
        // Replaces any builder for that name; it must be set before the level loads.
        SceneManager.sceneBuilders[Scenes.levelName(n)] = build;
    }
}

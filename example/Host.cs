/*
 * Builds the Menu and Game scenes in code, registers them with Engine by build index, and loads
 * the menu when constructed. Run turns one typed command into input state, direct script calls or
 * some Engine frames, then appends the text screen from Show. Input sets are filled only for the
 * frames a command runs and are cleared right after, so nothing stays pressed between commands.
 * Show reads the live scene: the active UI tree, extra cameras, the bird, the terrain blocks, the
 * playing sounds and the ad pause flag. The scene builders set each script's serialized fields by
 * reflection through Add, as a loaded scene file would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part that Unity plays: builds the two scenes in code as they would load, runs frames
/// and hands the player's typed input to the scripts.
/// </summary>
public class Host
{
    /// <summary>
    /// Engine.Scenes is static and outlives any Host, so it is cleared first to keep exactly Menu
    /// at build index 0 and Game at 1. Load(0) then builds the menu at once and sends OnEnable to
    /// its active objects.
    /// </summary>
    public Host()
    {
        Engine.Scenes.Clear();
        Engine.Scenes.Add(("Menu", Menu));
        Engine.Scenes.Add(("Game", Game));
        Engine.Load(0);
    }

    /// <summary>Carries out one command and returns what the screen then shows.</summary>
    public string Run(string command)
    {
        // Runs of spaces collapse. A blank line yields no words, so FirstOrDefault gives null and
        // the default branch returns the command list.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var note = "";
        switch (words.FirstOrDefault())
        {
            case "frames":
                // A missing or non-numeric count throws here; Program prints the exception and
                // keeps reading.
                Frames(int.Parse(words[1]));
                break;
            case "key":
            case "hold":
                // Parsing ignores case, so "space" matches; a name outside KeyCode throws.
                var key = Enum.Parse<KeyCode>(words[1], true);
                // The first frame sees the key as both pressed and held, so GetKeyDown is true
                // exactly once; down is emptied before any further frames.
                Input.down.Add(key);
                Input.held.Add(key);
                Engine.Frame();
                Input.down.Clear();
                // key runs one frame in all, while hold K N runs N: for hold D 15 that is this
                // frame plus Frames(14). A count below 1 still runs this first frame.
                Frames(words[0] == "hold" ? int.Parse(words[2]) - 1 : 0);
                Input.held.Clear();
                break;
            case "touch":
                // Only the x coordinate is taken and y is 0; the touch exists for exactly one
                // frame.
                Input.touches.Add(new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(float.Parse(words[2]), 0) });
                Engine.Frame();
                Input.touches.Clear();
                break;
            case "drag":
                Input.mouseDown = true;
                Engine.Frame();
                Input.mouseDown = false;
                // No frame runs between press and release. The strip's localPosition is shifted by
                // DX directly, so the release frame sees the moved strip. Outside the menu there
                // is no ScrollView and this line throws.
                GameObject.Find("ScrollView").transform.localPosition += new Vector3(float.Parse(words[1]), 0, 0);
                Input.mouseUp = true;
                Engine.Frame();
                Input.mouseUp = false;
                break;
            case "click":
                // Find sees only objects active in the hierarchy, so a button on a hidden panel is
                // reported as not active. A disabled BoxCollider is what marks a button disabled.
                // The action runs without a frame, so effects driven by Update wait for the next
                // frames.
                var button = GameObject.Find(words[1])?.GetComponent<UIButton>();
                if (button == null) note = $"no active button {words[1]}\n";
                else if (!button.GetComponent<BoxCollider>().enabled) note = $"{words[1]} is disabled\n";
                else button.onClick?.Invoke();
                break;
            case "countdown":
                // UnPause is called directly, without a frame; when no CountDown object is active
                // this does nothing.
                GameObject.Find("CountDown")?.GetComponent<CountDown>().UnPause();
                break;
            case "hit":
                // OnCollisionEnter goes with an empty Collision to every script on the bird,
                // without running a frame; with no bird nothing happens.
                Bird()?.gameObject.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
                break;
            case "background":
            case "foreground":
                // background sends true and foreground sends false to the OnApplicationPause of
                // every active behaviour.
                Engine.Broadcast("OnApplicationPause", words[0] == "background");
                break;
            default:
                note = "commands: frames N, key K, hold K N, touch began|moved|ended X, drag DX, click NAME, countdown, hit, background, foreground\n";
                break;
        }
        // The note, if any, goes above the screen text, which the tests match with StartsWith.
        return note + Show();
    }

    static void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// This is the first child of Players, which the tests expect to be the spawned bird, such as
    /// Bird3(Clone). It is null in the menu, which has no Players object.
    /// </summary>
    static Transform Bird() => GameObject.Find("Players")?.transform.Cast<Transform>().FirstOrDefault();

    public static string Show()
    {
        // The header names the loaded scene whatever index is passed, since GetSceneAt reads
        // Engine.Loaded.
        var screen = new StringBuilder($"== {SceneManager.GetSceneAt(0).name}, timeScale {Time.timeScale}\n");
        // Skip(1) drops UI Root itself, and inactive branches are left out. Depth counts every
        // ancestor, UI Root included, so a direct child of UI Root is indented 2 spaces and
        // Continue under PausePanel is indented 4.
        foreach (var t in GameObject.Find("UI Root").transform.Tree().Skip(1).Where(t => t.gameObject.activeInHierarchy))
        {
            int depth = 0;
            for (var p = t.parent; p != null; p = p.parent) depth++;
            screen.Append(new string(' ', 2 * depth) + t.gameObject.name);
            // A label's colour is printed only when it differs from opaque white, the UILabel
            // default.
            if (t.GetComponent<UILabel>() is { } label)
                screen.Append($" \"{label.text}\"" + (label.color == new Color(1, 1, 1, 1) ? "" : $" {label.color}"));
            if (t.GetComponent<UIButton>() is { } button) screen.Append($" [{button.state}]");
            screen.Append('\n');
        }
        // Lists the enabled cameras other than Camera.main, such as the menu's BirdCamera, with
        // each camera's rect and its size to three decimals.
        foreach (var camera in Engine.Active().Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled && c != Camera.main))
            screen.Append($"camera {camera.gameObject.name}: rect {camera.rect}, size {camera.orthographicSize:0.###}\n");
        if (Bird() is { } bird)
        {
            var animator = bird.GetComponent<Animator>();
            screen.Append($"bird {bird.gameObject.name} at {bird.position}, animator {animator.state} speed {animator.speed}\n");
        }
        // Lists each block under GeometryDynamic with its z and the number of EventTree-tagged
        // transforms anywhere below it. The empty fallback covers the menu, which has no terrain.
        foreach (var block in GameObject.Find("GeometryDynamic")?.transform.Cast<Transform>() ?? [])
            screen.Append($"{block.gameObject.name} z {block.position.z:0.##}, event trees {block.Tree().Count(t => t.tag == "EventTree")}\n");
        var sounds = Engine.Active().Select(g => g.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying);
        screen.Append($"playing: {string.Join(", ", sounds.Select(s => s.gameObject.name))}\nads: {(Vungle.paused ? "paused" : "running")}\n");
        return screen.ToString();
    }

    /// <summary>
    /// The parent is set before the position because the parent setter keeps the world position; x,
    /// y and z written afterwards are therefore local to the parent. Block1 at z 70 puts its Row1
    /// at world z 90.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>Adds a component and sets its serialized fields by name, as a scene file would.</summary>
    static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component, new()
    {
        var component = target.AddComponent<T>();
        // Fields are found by exact name, public or not. A misspelt name makes GetField return
        // null and the next line throw, and a value of the wrong type makes SetValue throw. This
        // runs during the scene build, before any Start.
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    /// <summary>
    /// Every button gets a BoxCollider because Run's click treats a disabled collider as a disabled
    /// button.
    /// </summary>
    static UIButton Button(string name, GameObject parent)
    {
        var button = Make(name, parent);
        button.AddComponent<BoxCollider>();
        return button.AddComponent<UIButton>();
    }

    static UILabel Label(string name, GameObject parent, float x = 0) => Add<UILabel>(Make(name, parent, x));

    static void Menu()
    {
        // The camera sits at z -10 and is tagged MainCamera, so Camera.main finds it and Show
        // leaves it out of the camera list.
        var main = Make("Main Camera", z: -10);
        main.tag = "MainCamera";
        Add<Camera>(main, ("orthographicSize", 1f));
        var ui = Make("UI Root");
        var total = Label("TotalScore", ui);
        // The three crowns start hidden; StartGame receives them together with the crown scores
        // 10, 30 and 60.
        var crowns = Enumerable.Range(1, 3).Select(i => Make("Crown" + i, ui)).ToList();
        crowns.ForEach(crown => crown.SetActive(false));
        var strip = Make("ScrollView", ui);
        Add<UIPanel>(strip);
        Add<ChangeScrollView>(strip);
        var grid = Make("Grid", strip);
        Add<UIGrid>(grid, ("cellWidth", 0.9f));
        // The four unlock labels are spaced 0.9 apart, the grid's cellWidth, so UnlockLabel3 sits
        // at x 2.7. BirdController gets one label for each unlock score: 0, 10, 30 and 60.
        var unlockLabels = Enumerable.Range(0, 4).Select(i => Label("UnlockLabel" + i, grid, 0.9f * i)).ToList();
        var startButton = Button("StartBtn", ui);
        var cantStartButton = Button("CantStartBtn", ui);
        var adsButton = Button("AdsBtn", ui);
        var adsLabel = Label("AdsLabel", ui);
        adsLabel.text = "Watch an ad: +10";
        var topLeft = Make("FrameTL", ui, -0.6f, 0.5f);
        var bottomRight = Make("FrameBR", ui, 0.6f, -0.4f);
        var birdCamera = Make("BirdCamera", ui);
        Add<Camera>(birdCamera);
        // BirdCamera's UIViewport gets two frame markers, top left at (-0.6, 0.5) and bottom right
        // at (0.6, -0.4).
        Add<UIViewport>(birdCamera, ("topLeft", topLeft.transform), ("bottomRight", bottomRight.transform));

        var startObject = Make("StartGame");
        var birdController = Make("BirdController");
        // StartGame and StartAdCtrl share one object, and both get the same TotalScore label.
        var start = Add<StartGame>(startObject, ("TotalScore", total), ("BirdCtrl", birdController),
            ("Crown1", crowns[0]), ("Crown2", crowns[1]), ("Crown3", crowns[2]),
            ("Crown1Score", 10), ("Crown2Score", 30), ("Crown3Score", 60));
        var ads = Add<StartAdCtrl>(startObject, ("TotalScore", total), ("AdsBtn", adsButton.gameObject), ("AdsLabel", adsLabel.gameObject));
        Add<BirdController>(birdController, ("Birds", strip), ("StartBtn", startButton.gameObject),
            ("CantStartBtn", cantStartButton.gameObject), ("BirdsUnlock", new List<int> { 0, 10, 30, 60 }), ("UnlockLabel", unlockLabels));
        // Clicks call script methods directly; Run's click command invokes them.
        startButton.onClick = start.StartTestScene;
        adsButton.onClick = ads.PlayAd;
    }

    static void Game()
    {
        var controllerObject = Make("GameController");
        // Players sits at y 7, the height at which the tests expect the bird before the countdown
        // ends.
        var players = Make("Players", y: 7);
        var terrain = Make("GeometryDynamic");
        // There are three blocks 70 apart in z. Each has rows at 0, 20 and 40 further on, with
        // trees at x -4, 0 and 4, so nine trees per block.
        var blocks = Enumerable.Range(0, 3).Select(i => Make("Block" + i, terrain, z: 70 * i)).ToList();
        foreach (var block in blocks)
            for (int r = 0; r < 3; r++)
            {
                var row = Make("Row" + r, block, z: 20 * r);
                // The third row of each block is tagged NoReset; the tests expect its trees to
                // stay active and unrotated when the block is re-laid.
                if (r == 2) row.tag = "NoReset";
                for (int c = 0; c < 3; c++) Make("Tree" + c, row, 4 * c - 4);
            }
        // Each sound is its own top-level object named after it, so Show and the tests can tell by
        // name which ones are playing.
        var sounds = new[] { "HitSound", "DeadSound", "FlySound", "GameOverSound", "ScoreSound", "BGM" }
            .ToDictionary(name => name, name => Make(name).AddComponent<AudioSource>());
        var countDown = Add<CountDown>(Make("CountDown"), ("BGM", sounds["BGM"]));

        var ui = Make("UI Root");
        var score = Label("Score", ui);
        var pauseButton = Button("PauseBtn", ui);
        var pausePanel = Make("PausePanel", ui);
        var continueButton = Button("Continue", pausePanel);
        var finished = Make("UIFinished", ui);
        var result = Label("ResultScore", finished);
        var total = Label("TotalScore", finished);
        var doubleButton = Button("DoubleScore", finished);
        var restartButton = Button("Restart", finished);
        var menuButton = Button("Menu", finished);

        var birds = Enumerable.Range(0, 4).Select(i =>
        {
            var bird = Make("Bird" + i);
            Add<PlayerController>(bird, ("BirdMoveSpeed", (float)i));
            Add<Animator>(bird, ("state", "flying"));
            bird.AddComponent<Rigidbody>();
            bird.AddComponent<BoxCollider>();
            // Engine.Prefab takes each bird and its children out of the scene list, so Find, Show
            // and Frame ignore it; only copies made by Instantiate join the scene. BirdMoveSpeed
            // is the bird's index, 0 to 3.
            return Engine.Prefab(bird);
        }).ToList();
        var eventTrees = Enumerable.Range(0, 2).Select(i =>
        {
            var tree = Make("EventTree" + i);
            tree.tag = "EventTree";
            // The two event trees are prefabs too, tagged so that Show and the tests can count
            // them in the terrain.
            return Engine.Prefab(tree);
        }).ToList();

        var controller = Add<GameController>(controllerObject, ("Birds", birds), ("Score", score), ("ResultScore", result),
            ("TotalScore", total), ("ScoreGO", score.gameObject), ("GeoDyn", terrain), ("Players", players), ("ScoreSound", sounds["ScoreSound"]));
        Add<GeometryMove>(terrain, ("Player", players.transform));
        foreach (var block in blocks) Add<ResetBlock>(block, ("GameCtrlObj", controllerObject), ("EventTrees", eventTrees));
        Add<PauseGame>(pausePanel, ("BGM", sounds["BGM"]));
        // The panel is hidden during the build, so the OnEnable that Load sends skips the panel's
        // PauseGame. That script first gets OnEnable when PauseBtn shows the panel.
        pausePanel.SetActive(false);
        Add<FinishedUIController>(finished, ("GameCtrl", controllerObject), ("NguiDoubleScore", doubleButton));
        var ad = Add<AdController>(finished, ("GameCtrl", controllerObject), ("DoubleScore", doubleButton));
        Add<PauseGame>(finished, ("BGM", sounds["BGM"]));

        pauseButton.onClick = () => pausePanel.SetActive(true);
        continueButton.onClick = () =>
        {
            pausePanel.SetActive(false);
            countDown.UnPause();
        };
        // DoubleScore runs the ad controller's PlayAd, while Restart and Menu run the game
        // controller's methods.
        doubleButton.onClick = ad.PlayAd;
        restartButton.onClick = controller.RestartGame;
        menuButton.onClick = controller.BackMenu;
    }
}

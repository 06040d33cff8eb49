/*
 * Clears the world, makes the GameData, level, donut and icon assets, and builds the menu at once.
 * It registers BuildGame under "Game", so loading that scene builds it later. Each builder keeps
 * its root inactive while Set fills serialized fields, then activates it, so every script wakes
 * with its fields in place. Contact, Enter and Touch deliver collisions, trigger entries and
 * touches, and the public fields keep the built objects for Program and the tests to press and
 * inspect.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: what the asset and scene files would hold, built from src's classes,
/// and the physics' reports of contacts.
/// </summary>
public class Scenes
{
    public GameData gd;
    public LevelBundle lb;
    /// <summary>
    /// One Level asset is handed to GameSceneManager, LevelAccessor and InfoLevel alike, and
    /// pressing a level fills it with a copy of that level's values.
    /// </summary>
    public Level selected;
    public Donuts donuts;
    /// <summary>
    /// One sprite per CREAMTYPE value from 0 to 3, each named after its value: sprite 1 is
    /// CHOCOLATE, as the tests read back.
    /// </summary>
    public Sprite[] icons = new Sprite[4];
    public GameObject manager, panel, grid, reward, popup, play;
    public GameObject game, cam, hud, popupWin, player, wall, dispenser, creamSwitch, sprinkles, donutPrefab, placer, back, reset;

    /// <summary>
    /// Empties the world, makes the assets and loads the menu scene; "Game" is registered.
    /// </summary>
    public Scenes()
    {
        // Reset must come first: every new GameObject registers itself in Engine.objects, and
        // scenes, input, time and random state would otherwise carry over from an earlier run.
        Engine.Reset();
        gd = ScriptableObject.CreateInstance<GameData>();
        lb = ScriptableObject.CreateInstance<LevelBundle>();
        selected = ScriptableObject.CreateInstance<Level>();
        donuts = ScriptableObject.CreateInstance<Donuts>();
        for (int i = 0; i < icons.Length; i++)
            icons[i] = new Sprite { name = ((CREAMTYPE)i).ToString() };
        Color[] colors = { new Color(0.4f, 0.2f, 0.1f), new Color(1, 0.5f, 0.6f), new Color(1, 0.9f, 0.7f) };
        donuts.list = new Donut[3];
        for (int i = 0; i < 3; i++)
        {
            donuts.list[i] = ScriptableObject.CreateInstance<Donut>();
            // Donut i gets icon and cream type i + 1, so the three donuts cover cream values 1 to
            // 3, and all decorate with sprinkles.
            Set(donuts.list[i], "img", icons[i + 1], "color", colors[i], "creamType", (CREAMTYPE)(i + 1), "decoType", DECOTYPE.SPRINKLES);
        }
        lb.levels = new List<Level>();
        for (int i = 0; i < 6; i++)
        {
            Level l = ScriptableObject.CreateInstance<Level>();
            // Objectives are indexed by cream type: level 0 gets {0, 1, 0, 0}, one donut of type
            // 1, while level 5 gets {0, 1, 2, 1}.
            l.objectives = new[] { 0, 1, i / 2, i / 4 };
            // The thresholds rise with the level: level 0 gets {8, 5, 3}, which its info popup
            // shows as <8, <5 and <3.
            l.starConditions = new[] { 8 + i, 5 + i, 3 + i };
            lb.levels.Add(l);
        }
        BuildMenu();
        SceneManager.scenes["Game"] = BuildGame;
    }

    void BuildMenu()
    {
        // Menu and Prefabs start inactive, so AddComponent wakes no script before Set has filled
        // its fields. The templates under Prefabs never wake here, since Prefabs is never turned
        // on.
        GameObject menu = Make("Menu", null), prefabs = Make("Prefabs", menu);
        menu.SetActive(false);
        prefabs.SetActive(false);
        GameObject levelButton = Make("LevelButton", prefabs), line = Make("Line", prefabs);
        levelButton.AddComponent<Button>();
        levelButton.AddComponent<Image>();
        Make("Done", levelButton).AddComponent<Image>();
        Text(levelButton, "Label");
        line.AddComponent<Image>();
        line.AddComponent<TMP_Text>();

        manager = Make("Manager", menu);
        GameSceneManager gsm = manager.AddComponent<GameSceneManager>();
        Set(gsm, "sl", selected, "gd", gd);
        manager.AddComponent<StateMachine>();
        // The Animator reports triggers by name. This callback plays the clip that closes the
        // popup and reopens the level panel.
        manager.AddComponent<Animator>().onTrigger = (a, t) =>
        {
            if (t == "Game1ToLevelSelect")
            {
                popup.SetActive(false);
                panel.SetActive(true);
            }
        };

        // The callback above reads the panel and popup fields only when it runs, so creating them
        // after it is set works.
        panel = Make("LevelSelect", menu);
        grid = Make("Grid", panel);
        popup = Make("InfoPopup", menu);
        popup.SetActive(false);
        Set(panel.AddComponent<LevelAccessor>(), "lb", lb, "butonPrefab", levelButton, "verticalPrefab", Make("Vertical", prefabs),
            "horizontalPrefab", Make("Horizontal", prefabs), "holder", grid, "popup", popup, "selectedLevel", selected);
        reward = Make("Reward", panel);
        reward.AddComponent<Button>();
        Set(reward.AddComponent<StarReward>(), "lb", lb, "condition", 3, "text", Text(reward, "Needed"));

        GameObject[] stars = Stars(popup);
        Set(popup.AddComponent<InfoLevel>(), "sl", selected, "star1", stars[0], "star2", stars[1], "star3", stars[2],
            "condition1", Text(popup, "Condition1"), "condition2", Text(popup, "Condition2"), "condition3", Text(popup, "Condition3"),
            "comandHolder", Make("Order", popup), "linePrefab", line, "imgs", icons, "dialogue", Text(popup, "Dialogue"));
        play = Make("Play", popup);
        Button button = play.AddComponent<Button>();
        // Listeners run in the order they were added, so the game mode starts before the panel is
        // hidden.
        button.onClick.AddListener(gsm.StartGameMode1);
        button.onClick.AddListener(() => panel.SetActive(false));
        // Activating the menu wakes every script under it, Awake then OnEnable for each, with all
        // fields now set.
        menu.SetActive(true);
    }

    /// <summary>
    /// SceneManager.LoadScene calls this when "Game" loads and keeps the returned root under that
    /// name, so unloading destroys the whole scene.
    /// </summary>
    GameObject BuildGame()
    {
        game = Make("Game", null);
        game.SetActive(false);
        GameObject prefabs = Make("Prefabs", game);
        prefabs.SetActive(false);

        cam = Make("Camera", game);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<ScreenShaker>();

        hud = Make("Hud", game);
        GameObject counter = Make("Counter", prefabs), caps = Make("Flicks", prefabs);
        counter.AddComponent<Image>();
        counter.AddComponent<TMP_Text>();
        caps.AddComponent<TMP_Text>().text = "x 0";
        popupWin = Make("PopupWin", hud);
        GameObject popupLose = Make("PopupLose", hud);
        popupWin.SetActive(false);
        popupLose.SetActive(false);
        GameObject[] stars = Stars(popupWin);
        Game1 g1 = hud.AddComponent<Game1>();
        Set(g1, "gd", gd, "UiDonutCountHolder", Make("Order", hud), "UiPrefabCounter", counter, "UiCapsCountHolder", Make("FlickCount", hud),
            "UiPrefabCapsCount", caps, "imgs", icons, "popupWin", popupWin, "popupLose", popupLose, "star1", stars[0], "star2", stars[1], "star3", stars[2]);
        hud.AddComponent<Animator>().onTrigger = (a, t) =>
        {
            if (t == "PlayToWin")
                popupWin.SetActive(true);
        };

        player = Make("Player", game);
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, -3);
        SwipeControll swipe = player.AddComponent<SwipeControll>();
        Set(swipe, "gd", gd, "line", player.AddComponent<LineRenderer>());
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<Animator>();
        // These listeners are bound to g1 and swipe, so once the game is destroyed, the event
        // skips them.
        back = Button(hud, "Back", g1.GoBackToLevelSelect);
        reset = Button(hud, "Reset", swipe.ResetPosition);

        wall = Make("Wall", game);
        wall.tag = "Wall";
        wall.transform.position = new Vector3(6, 0, 0);
        wall.AddComponent<SphereCollider>();

        dispenser = Make("CreamDispenser", game);
        dispenser.transform.position = new Vector3(4, 0, 4);
        dispenser.AddComponent<SphereCollider>();
        GameObject fx = Make("Fx", dispenser), fluid = Make("Fluid", dispenser);
        fluid.AddComponent<Renderer>();
        CreamDispencer cd = dispenser.AddComponent<CreamDispencer>();
        creamSwitch = Button(hud, "CreamSwitch", cd.buttonCreamSwitch);
        Image icon = creamSwitch.AddComponent<Image>();
        icon.sprite = donuts.list[0].img;
        Set(cd, "creamType", donuts.list[0].creamType, "creamColor", donuts.list[0].color, "listFx", new List<ParticleSystem> { fx.AddComponent<ParticleSystem>() },
            "fluids", new List<GameObject> { fluid }, "creamIcon", icon, "ld", donuts.list);

        sprinkles = Make("Sprinkles", game);
        sprinkles.transform.position = new Vector3(-4, 0, 4);
        sprinkles.AddComponent<SphereCollider>();
        Set(sprinkles.AddComponent<Sprinkles>(), "decorationType", DECOTYPE.SPRINKLES);

        donutPrefab = Make("Donut", prefabs);
        donutPrefab.tag = "Donuts";
        DonutBehaviour db = donutPrefab.AddComponent<DonutBehaviour>();
        donutPrefab.AddComponent<Rigidbody>();
        donutPrefab.AddComponent<SphereCollider>();
        donutPrefab.AddComponent<Wobbling>();
        // The "Die" clip plays the death effect, whose end the effect reports.
        donutPrefab.AddComponent<Animator>().onTrigger = (a, t) =>
        {
            // Works through the animator it is given, not donutPrefab, so a spawned copy reaches
            // its own DonutIsDead.
            if (t == "Die")
                a.gameObject.GetComponentInChildren<DonutIsDead>().gameObject.SendMessage("OnParticleSystemStopped", null);
        };
        // The hidden children start inactive; creaming, decorating and hitting a wall turn them
        // on.
        GameObject model = Make("Model", donutPrefab), death = Make("DeathFx", donutPrefab), fxCream = Hidden(donutPrefab, "FxCream");
        model.AddComponent<Renderer>();
        fxCream.AddComponent<ParticleSystem>();
        death.AddComponent<ParticleSystem>();
        Set(death.AddComponent<DonutIsDead>(), "d", db);
        Set(db, "donutModel", model, "FxCream", fxCream, "donutDecoration", Hidden(donutPrefab, "Decoration"),
            "FxDecoration", Hidden(donutPrefab, "FxDecoration"), "bongDir", Make("BongDir", donutPrefab), "FxBong", Hidden(donutPrefab, "FxBong"),
            "gameData", gd, "sfx", donutPrefab.AddComponent<AudioSource>());

        placer = Make("Spawner", game);
        // One prefab at two positions: the spawner places a donut at (-1, 0, 0) and another at (1,
        // 0, 1).
        Set(placer.AddComponent<GoPlacer>(), "mode", PLACEMODE.SINGLEOBJECT, "gameObjects", new List<GameObject> { donutPrefab },
            "transforms", new List<Vector3> { new Vector3(-1, 0, 0), new Vector3(1, 0, 1) }, "gd", gd);
        // Activation wakes every script of the scene with its fields set, and Start waits for the
        // next Engine.Frame.
        game.SetActive(true);
        return game;
    }

    /// <summary>
    /// A contact, reported to both bodies as the physics engine would; normal points from b to a.
    /// </summary>
    public static void Contact(GameObject a, GameObject b, Vector3 normal)
    {
        // Each side receives the other's collider: Contact(donut, wall, (-1, 0, 0)) gives the
        // donut (-1, 0, 0) and the wall (1, 0, 0).
        a.SendMessage("OnCollisionEnter", new Collision { collider = b.GetComponent<Collider>(), contacts = new[] { new ContactPoint { normal = normal } } });
        b.SendMessage("OnCollisionEnter", new Collision { collider = a.GetComponent<Collider>(), contacts = new[] { new ContactPoint { normal = normal * -1 } } });
    }

    /// <summary>
    /// A body entering a trigger.
    /// </summary>
    public static void Enter(GameObject trigger, GameObject body)
    {
        trigger.SendMessage("OnTriggerEnter", body.GetComponent<Collider>());
    }

    /// <summary>
    /// The first touch on the screen for one frame.
    /// </summary>
    public static void Touch(Vector2 position, TouchPhase phase)
    {
        // Clearing on both sides makes the touch exist for exactly this frame, so a Flick takes
        // three frames: Began, Moved and Ended.
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = position, phase = phase });
        Engine.Frame();
        Input.touches.Clear();
    }

    public static void Flick(Vector2 from, Vector2 to)
    {
        Touch(from, TouchPhase.Began);
        Touch(to, TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
    }

    static GameObject Make(string name, GameObject parent)
    {
        var g = new GameObject(name);
        // The implicit bool skips a null parent and also a destroyed one. SetParent with false
        // leaves the child's local position at zero.
        if (parent)
            g.transform.SetParent(parent.transform, false);
        return g;
    }

    static TMP_Text Text(GameObject parent, string name) => Make(name, parent).AddComponent<TMP_Text>();

    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject g = Make(name, parent);
        g.SetActive(false);
        return g;
    }

    static GameObject Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static GameObject[] Stars(GameObject parent) => new[] { Make("Star1", parent), Make("Star2", parent), Make("Star3", parent) };

    /// <summary>
    /// Sets serialized fields by name, as a scene file holds them.
    /// </summary>
    static void Set(object o, params object[] pairs)
    {
        // The pairs alternate field name and value. A name the type lacks makes GetField return
        // null and SetValue throw, and an odd count throws on the missing value.
        for (int i = 0; i < pairs.Length; i += 2)
            o.GetType().GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, pairs[i + 1]);
    }
}

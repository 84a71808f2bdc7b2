// The start: the host's part that Unity plays for the game. It builds each scene in code from the
// scripts of src/, runs the frames and turns typed lines into touches, keys and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Frames run only inside a line, so nothing moves between lines.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Every scene a script loads must be registered before Engine.Start builds the first one;
    /// PlayScene1 is the second mode of the same builder.
    /// </summary>
    public static void Start()
    {
        Screen.SetResolution(720, 1280, true);
        Engine.AddScene("SplashScene", Splash);
        Engine.AddScene("StartScene", Menu);
        Engine.AddScene("PlayScene", () => Play(false));
        Engine.AddScene("PlayScene1", () => Play(true));
        Engine.AddScene("SpinScene", Spin);
        Engine.Start("SplashScene");
    }

    /// <summary>One typed line: wait, tap, drag, key, send or show.</summary>
    public static void Run(string line)
    {
        // Extra spaces are dropped, so a blank line has no words and falls to the null case.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parsing uses the invariant culture, so 0.5 reads the same everywhere; a missing or bad
        // number throws.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w.FirstOrDefault())
        {
            case "wait":
                Wait(F(1));
                break;
            case "tap":
                // Three words give a screen point, two give an active object's projected position.
                // The press frame is when the engine sends OnMouseDown to the collider that was
                // hit; the release frame carries the button-up.
                Engine.Press(w.Length > 2 ? new Vector2(F(1), F(2)) : (Vector2)Camera.main.WorldToScreenPoint(Find(w[1]).transform.position));
                Engine.Frame();
                Engine.Release();
                Engine.Frame();
                break;
            case "drag":
                Engine.Press(new Vector2(F(1), F(2)));
                Engine.Frame();
                // drag 0 0 300 600 moves 20 px right and 40 px up each frame, ending on 300 600 at
                // i = 15; the whole drag takes 17 frames.
                for (int i = 1; i <= 15; i++)
                {
                    Engine.Move(new Vector2(F(1) + (F(3) - F(1)) * i / 15, F(2) + (F(4) - F(2)) * i / 15));
                    Engine.Frame();
                }
                Engine.Release();
                Engine.Frame();
                break;
            case "key":
                // Key names are case-sensitive; Frame clears the key after this one frame.
                Engine.Key(Enum.Parse<KeyCode>(w[1]));
                Engine.Frame();
                break;
            case "send":
                // With no fourth word the argument is null, which Engine.Send drops so the
                // method's defaults apply; otherwise it is a number, then an active object of that
                // name, then the word itself. No frame runs after the call.
                object arg = w.Length < 4 ? null : float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : (object)Find(w[3]) ?? w[3];
                Find(w[1]).SendMessage(w[2], arg);
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("lines: wait S | tap X Y | tap NAME | drag X1 Y1 X2 Y2 | key NAME | send OBJECT METHOD [ARG] | show");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // wait 2 runs 120 frames; wait 0.01 rounds 0.6 up to one frame.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    /// <summary>
    /// Returns the first match in creation order; children of the inactive Prefabs root are never
    /// found, only their spawned copies.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

    static void Show()
    {
        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Screen positions are the pixels a tap line would use for that object.
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && o.hideFlags == HideFlags.None))
        {
            Text text = go.GetComponent<Text>();
            Console.WriteLine($"  {go.name} at {go.transform.position}, screen {(Vector2)Camera.main.WorldToScreenPoint(go.transform.position)}"
                + (text != null && text.enabled ? $": \"{text.text.Replace("\n", " ")}\"" : ""));
        }
        // Read from the file: each line holds key, type letter and value split by tabs, and the
        // type is left out; the list is empty if nothing was saved.
        string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        Console.WriteLine("PlayerPrefs: " + (File.Exists(prefs) ? string.Join(", ", File.ReadAllLines(prefs).Select(l => l.Split('\t')).Select(f => f[0] + " = " + f[2])) : ""));
    }

    /// <summary>
    /// The parent is set first and localPosition after it, so x and y are relative to the parent;
    /// the parent setter on its own keeps the world position.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent = null, float y = 0) => Obj(name, 0, y, parent).AddComponent<Text>();

    /// <summary>
    /// Each scene makes its own camera at z -10; tap NAME and show project through it.
    /// </summary>
    static void MainCamera() => Obj("Main Camera", 0, 0).AddComponent<UnityEngine.Camera>().transform.position = new Vector3(0, 0, -10);

    /// <summary>
    /// LevelManager, AdManager and fbScript keep their objects across scenes on their first Start,
    /// so later scenes use them without building them again; fbScript's score rows are kept with it
    /// as its children.
    /// </summary>
    static void Splash()
    {
        MainCamera();
        Obj("LevelManager").AddComponent<LevelManager>();
        Obj("SoundManager").AddComponent<SoundManager>();
        Obj("MusicManager").AddComponent<MusicManager>();
        Obj("AdManager").AddComponent<AdManager>();
        fbScript fb = Obj("fbScript").AddComponent<fbScript>();
        fb.scoreEntries = new List<ScoreEntry>();
        for (int i = 1; i <= 3; i++)
        {
            // Rows run from y 3 down to y 1; each holds an inactive row made of an image and three
            // labels.
            ScoreEntry entry = Obj("Entry" + i, 0, 4 - i, fb.gameObject).AddComponent<ScoreEntry>();
            entry.currentObj = Obj("Row" + i, 0, 0, entry.gameObject, false);
            entry.DPImage = entry.currentObj.AddComponent<Image>();
            entry.rank = Label("Rank" + i, entry.currentObj);
            entry.userName = Label("Name" + i, entry.currentObj);
            entry.userScore = Label("UserScore" + i, entry.currentObj);
            fb.scoreEntries.Add(entry);
        }
        GameObject iap = Obj("NewIAPScript");
        iap.AddComponent<NewIAPScript>();
        PurchaseHandler store = iap.AddComponent<PurchaseHandler>();
        // Parallel to productIds: spins_5 gives 5 spins and spins_12 gives 12.
        store.productIds = new[] { "spins_5", "spins_12" };
        store.spins = new[] { 5, 12 };
        Obj("ChangeScene").AddComponent<ChangeSceneScript>();
    }

    static void Menu()
    {
        MainCamera();
        RandomMove mover = Obj("Ladybug").AddComponent<RandomMove>();
        mover.velocidadMax = 0.02f;
        mover.xMin = -2;
        mover.xMax = 2;
        mover.yMin = -4;
        mover.yMax = 4;
        GameObject body = Obj("Body", 0, -2);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<RandomScript2>();
        Obj("Paths").AddComponent<Paths>();
    }

    /// <summary>A bug prefab: its sprite, animator, collider, body and the sprites its script names.</summary>
    static GameObject Bug(GameObject parent, string name, params Type[] scripts)
    {
        GameObject go = Obj(name, 0, 0, parent);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        // A prefab has a body; the orbiting bee is carried by its insect.
        if (parent.name == "Prefabs") go.AddComponent<Rigidbody2D>();
        foreach (Type t in scripts) go.AddComponent(t);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Any script with a public killSprite field gets one, whatever its type; the others
            // skip through ?..
            c.GetType().GetField("killSprite")?.SetValue(c, new Sprite(name + "_kill"));
            if (c is InsectScript insect)
            {
                insect.tapImg = new Sprite(name + "_tap");
                insect.sliceImg = new[] { new Sprite(name + "_slice") };
            }
        }
        return go;
    }

    /// <summary>
    /// Prefabs sit under an inactive root, so they run no scripts and take no hits; Instantiate
    /// copies are roots of their own and start active.
    /// </summary>
    static void Play(bool second)
    {
        MainCamera();
        GameObject prefabs = Obj("Prefabs", 0, 0, null, false);
        GameObject orbiting = Bug(prefabs, "Bug3", typeof(InsectScript));
        GameObject bee = Bug(orbiting, "OrbitBee", typeof(BeeRotateArround));
        bee.transform.localPosition = new Vector3(1.5f, 0);
        // Instantiate remaps these references within a copy, so each spawned insect's bee circles
        // that same insect.
        bee.GetComponent<BeeRotateArround>().target = orbiting.transform;
        orbiting.GetComponent<InsectScript>().beeScript = bee.GetComponent<BeeRotateArround>();
        // Five insects in the first mode and four in the second, where Bug5 is left out.
        var insects = new List<GameObject> { Bug(prefabs, "Bug1", typeof(InsectScript)), Bug(prefabs, "Bug2", typeof(InsectScript)), orbiting, Bug(prefabs, "Bug4", typeof(InsectScript)) };
        insects[1].GetComponent<InsectScript>().tapImg = new Sprite("Bug_2_5");
        if (!second) insects.Add(Bug(prefabs, "Bug5", typeof(InsectScript)));
        GameObject dot = Bug(prefabs, "DotBug", typeof(DotBugScript), typeof(InsectScript));
        dot.GetComponent<DotBugScript>()._insScript = dot.GetComponent<InsectScript>();
        dot.GetComponent<DotBugScript>()._controller = new RuntimeAnimatorController();
        // Disabled, so the engine never starts or updates this script; DotBugScript holds the
        // reference.
        dot.GetComponent<InsectScript>().enabled = false;
        GameObject[] others = { Bug(prefabs, "Bee", typeof(BeeMovement)), Bug(prefabs, "CrossBee", typeof(BeeCrossMovement)), dot };
        GameObject bigAnt = Bug(prefabs, "BigAnt", typeof(InsectScript));
        bigAnt.GetComponent<InsectScript>().isBigAnt = true;
        GameObject[] points = Enumerable.Range(0, 5).Select(i => Obj("Spawn" + i)).ToArray();

        GameObject spawner = Obj("Spawner");
        if (second)
        {
            IncsectSpawnScript1 s = spawner.AddComponent<IncsectSpawnScript1>();
            (s.insects, s.otherInsects, s.spawnPoints, s.bigAntBug) = (insects.ToArray(), others, points, bigAnt);
        }
        else
        {
            IncsectSpawnScript s = spawner.AddComponent<IncsectSpawnScript>();
            (s.insects, s.otherInsects, s.spawnPoints, s.bigAntBug) = (insects.ToArray(), others, points, bigAnt);
        }

        GameObject bottom = Obj("Bottom", 0, -5.5f);
        BoxCollider2D edge = bottom.AddComponent<BoxCollider2D>();
        edge.isTrigger = true;
        // Spans y -6 to -5, just below the view; having no body, it registers only colliders that
        // have one, as the spawned bugs do.
        edge.size = new Vector2(20, 1);
        // In the second mode the bottom edge's lives are Life's; ScoreScript only keeps the score there.
        ScoreScript score = (second ? Obj("Scores") : bottom).AddComponent<ScoreScript>();
        score.scoreText = Label("Score", null, 4.5f);
        score.txtLifeCounter = Label("LifeCounter", null, 4);
        // Only the middle marker starts active.
        score.lifeObj = new List<GameObject> { Obj("Life1", -0.5f, 4, null, false), Obj("Life2", 0, 4), Obj("Life3", 0.5f, 4, null, false) };
        score.gameOverPanel = Obj("GameOverPanel", 0, 0, null, false);
        score.txtGameOverDisplayScore = Label("GameOverScore", score.gameOverPanel, 1);
        // A child of the inactive panel, so it stays hidden until the panel shows.
        score.spinBtn = Obj("SpinButton", 0, -1, score.gameOverPanel);
        if (second)
        {
            // Put on the trigger object, since contact messages reach only scripts on the objects
            // touching.
            Life life = bottom.AddComponent<Life>();
            (life.life1, life.life2, life.life3) = (Obj("Heart1", -0.5f, 3.5f), Obj("Heart2", 0, 3.5f), Obj("Heart3", 0.5f, 3.5f));
            life.GameOver = Obj("GameOver", 0, 0, null, false);
        }
        Obj("SliceEffect").AddComponent<SliceEffect>().lineMaterial = new Material();
    }

    static void Spin()
    {
        MainCamera();
        SpinWheel wheel = Obj("Wheel").AddComponent<SpinWheel>();
        wheel.prize = new List<int> { 1, 2, 1, 3, 1, 2, 1, 10 };
        // Curves run in straight lines between keys here: Evaluate(0.65) on the second curve is
        // 0.7 + 0.3 × 0.35 / 0.7 = 0.85.
        wheel.animationCurves = new List<AnimationCurve>
        {
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 0.7f), new Keyframe(1, 1)),
        };
        wheel.txtReward = Label("Reward", null, 3);
        // Zero scale hides the label while it stays enabled.
        wheel.txtReward.transform.localScale = Vector3.zero;
        // Far below the camera's view, which spans y -5 to 5.
        wheel.btnPurchase = Obj("BuyButton", 0, -600);
        Obj("SwipeManager").AddComponent<SwipeManager>();
    }
}

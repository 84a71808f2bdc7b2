/*
 * Plays the example game through its scenes under xUnit, one fresh test instance per case,
 * checking scene names, on-screen texts, PlayerPrefs and captured console output. The constructor
 * clears PlayerPrefs, fixes the random seed, redirects the console and starts the program. Each
 * test then drives the game with typed lines ("wait", "send", "tap", "drag", "key") through
 * Program.Run, or with direct Engine presses and frames. Helpers such as Play, Spawn, Lose and
 * Wheel build the common setups. Tests run one at a time because they share static game state and
 * PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs, played through the example's scenes and typed lines, each from clean PlayerPrefs.</summary>
public class JobTests
{
    /// <summary>
    /// Collects everything the game writes to the console, so tests can assert on log lines such as
    /// ad, purchase and sound messages.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this setup runs before each one.
    /// </summary>
    public JobTests()
    {
        // Prefs are cleared before Program.Start so the game reads defaults. The fixed seed makes
        // random spawn choices repeat from run to run.
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(3);
        // The console is redirected before Start so that start-up output is captured too.
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Lines are handed to Program.Run one after another, in the order given.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
    static string Scene => SceneManager.GetActiveScene().name;
    static GameObject Find(string name) => Program.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Only objects active in the hierarchy count, so inactive insects are left out of the results.
    /// </summary>
    static T[] All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

    /// <summary>Opens a play scene from the menu, with lives banked so that no game ends by itself.</summary>
    static void Play(string scene = "PlayScene", int rewardLife = 50)
    {
        // Banked lives must be stored before the scene loads. The 1.6 s wait passes the splash,
        // which switches to the menu after 1.5 s.
        PlayerPrefs.SetInt("RewardLife", rewardLife);
        Run("wait 1.6", "send LevelManager loadLevel " + scene, "wait 0.1");
    }

    /// <summary>Puts a copy of one of the spawner's prefabs at (0, y), as the spawner copies them, and names it.</summary>
    static GameObject Spawn(Func<IncsectSpawnScript, GameObject> prefab, string name, float y = 2)
    {
        // FindObjectOfType needs a loaded play scene that holds the spawner. The short wait that
        // follows lets the copy start up before the caller uses it.
        GameObject bug = UnityEngine.Object.Instantiate(prefab(UnityEngine.Object.FindObjectOfType<IncsectSpawnScript>()), new Vector3(0, y), Quaternion.identity);
        bug.name = name;
        Run("wait 0.1");
        return bug;
    }

    [Fact]
    public void SplashOpensTheMenuAfterOneAndAHalfSeconds()
    {
        Run("wait 1.4");
        Assert.Equal("SplashScene", Scene);
        Run("wait 0.2");
        Assert.Equal("StartScene", Scene);
    }

    [Fact]
    public void MenuButtonsOpenTheScenesAndTheWheelGoesBack()
    {
        Run("wait 1.6");
        foreach (string scene in new[] { "PlayScene", "PlayScene1", "SpinScene" })
        {
            Run("send LevelManager loadLevel " + scene, "wait 0.1");
            Assert.Equal(scene, Scene);
        }
        Run("send Wheel goBack StartScene", "wait 0.1");
        Assert.Equal("StartScene", Scene);
    }

    [Fact]
    public void InsectsSpawnFallAndAreRemovedAndExtraBugsCome()
    {
        Play();
        Run("wait 3");
        // Spawned ants carry an "@Ant-" name prefix.
        GameObject[] ants = Engine.Objects.Where(o => o.name.StartsWith("@Ant-")).ToArray();
        Assert.NotEmpty(ants);
        Assert.All(ants, a => Assert.True(a.GetComponent<path2>() || a.GetComponent<path3>() || a.GetComponent<InsectType1>()));
        Assert.All(ants, a => Assert.Contains(a.transform.parent.gameObject.name, new[] { "Spawn0", "Spawn1", "Spawn2", "Spawn3", "Spawn4" }));
        // No bees or dot bugs appear in the first three seconds. After 26 s in total, some have
        // come, and every early ant has been removed.
        Assert.Empty(All<BeeMovement>().Concat<Component>(All<BeeCrossMovement>()).Concat(All<DotBugScript>()));
        Run("wait 23");
        Assert.NotEmpty(All<BeeMovement>().Concat<Component>(All<BeeCrossMovement>()).Concat(All<DotBugScript>()));
        Assert.All(ants, a => Assert.True(a == null));
    }

    [Fact]
    public void EachFortySevenPointsAWaveComesFaster()
    {
        Play();
        // With the score set to 47, a wave starts within 9.6 s and lowers the speed multiplier
        // below 0.96.
        ScoreScript.newScore = 47;
        Run("wait 9.6");
        Assert.True(LevelManager.bugSpeedMultiplier < 0.96f);
        Assert.Contains("insectSpawnTimer : ", output.ToString());
    }

    static int[] Ants() => Engine.Objects.Where(o => o.name.StartsWith("@Ant-")).Select(o => int.Parse(o.name.Substring(5))).ToArray();

    [Fact]
    public void ABigAntWavePausesTheSpawnersUntilItGoes()
    {
        Play(rewardLife: 100000);
        ScoreScript.newScore = 47 * 1000;
        // Polls at most 1200 times at 0.5 s each, stopping once an active BigAnt copy exists.
        for (int i = 0; i < 1200 && !Engine.Objects.Any(o => o.activeInHierarchy && o.name == "BigAnt(Clone)"); i++) Run("wait 0.5");
        // Spawning is paused while the big ant is on screen, so the highest ant index stays fixed
        // for 7 s and then grows within 2 s more.
        int last = Ants().Max();
        Run("wait 7");
        Assert.Equal(last, Ants().Max());
        Run("wait 2");
        Assert.True(Ants().Max() > last);
    }

    [Fact]
    public void TapKillsAnInsectForItsPoints()
    {
        Play();
        GameObject bug = Spawn(s => s.insects[0], "bug");
        Run("tap bug");
        Assert.Equal("1", Text("Score"));
        Assert.Equal("Bug1_tap", bug.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(bug.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void TapsThatBug_2_5AndABigAntTake()
    {
        Play();
        GameObject bug = Spawn(s => s.insects[1], "bug");
        // Pressed but not yet released, the bug's collider is still on, so this bug counts only
        // when the press is released.
        Engine.Press(Camera.main.WorldToScreenPoint(bug.transform.position));
        Engine.Frame();
        Assert.True(bug.GetComponent<BoxCollider2D>().enabled);
        Engine.Release();
        Engine.Frame();
        Assert.Equal("1", Text("Score"));
        GameObject ant = Spawn(s => s.bigAntBug, "ant");
        Run("drag 50 200 300 200"); // a slide that misses the ant counts nothing on it
        int taps = 0;
        while (ant.GetComponent<BoxCollider2D>().enabled && taps++ < 30) Run("tap ant");
        Assert.Equal(6, taps);
        Assert.Equal("21", Text("Score"));
    }

    /// <summary>A bug put on the bottom edge: one life lost.</summary>
    static void Lose(int lives = 1)
    {
        // A y of -5.3 puts the bug on the bottom edge, which costs a life.
        for (int i = 0; i < lives; i++) Spawn(s => s.insects[0], "fallen", -5.3f);
    }

    [Fact]
    public void SliceKillsAnInsectAndLeavesATrail()
    {
        Play();
        GameObject bug = Spawn(s => s.insects[0], "bug");
        LineRenderer line = Find("Line").GetComponent<LineRenderer>();
        Engine.Press(new Vector2(100, 896));
        Engine.Frame();
        // Three moves leave three line positions. Each position is mirrored by a BoxCollider
        // centred on it.
        for (int x = 150; x <= 250; x += 50)
        {
            Engine.Move(new Vector2(x, 896));
            Engine.Frame();
        }
        Assert.Equal(3, line.positions.Count);
        Assert.Equal(line.positions, line.gameObject.GetComponents<BoxCollider>().Select(c => c.center));
        // Finishing the drag kills the bug and clears both the positions and the colliders.
        Run("drag 250 896 620 896");
        Assert.Empty(line.positions);
        Assert.Empty(line.gameObject.GetComponents<BoxCollider>());
        Assert.Equal("Bug1_slice", bug.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("1", Text("Score"));
    }

    [Fact]
    public void LivesAreACounterAboveThreeThenIconsAndTheLastEndsTheGame()
    {
        Play(rewardLife: 2);
        // Two banked lives show as the counter "x 5" with no icons. After two losses, the counter
        // empties, icons appear and the banked count drops to 0. Two more losses leave the game
        // running; the fifth ends it.
        Assert.Equal("x 5", Text("LifeCounter"));
        Assert.Null(Find("Life1"));
        Lose(2);
        Assert.Equal("", Text("LifeCounter"));
        Assert.NotNull(Find("Life1"));
        Assert.NotNull(Find("Life3"));
        Assert.Equal(0, PlayerPrefs.GetInt("RewardLife"));
        Lose(2);
        Assert.False(GameManager.isGameOver);
        Lose();
        Assert.True(GameManager.isGameOver);
        Assert.NotNull(Find("GameOverPanel"));
    }

    [Fact]
    public void LivesLeftAboveThreeAreBankedAtGameOver()
    {
        Play(rewardLife: 3);
        // Ending at once with nothing lost keeps all three banked lives.
        Run("send Bottom showGameOverPanel");
        Assert.Equal(3, PlayerPrefs.GetInt("RewardLife"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void TappingABeeEndsTheGame(int kind)
    {
        Play();
        // Kinds 0 and 1 are bees from otherInsects. Kind 2 is a host insect whose orbiting bee is
        // the object named "OrbitBee".
        Spawn(s => kind < 2 ? s.otherInsects[kind] : s.insects[2], "bee");
        Run("tap " + (kind < 2 ? "bee" : "OrbitBee"));
        // The game does not end on the tap itself, only within the next 1.1 s.
        Assert.False(GameManager.isGameOver);
        Run("wait 1.1");
        Assert.True(GameManager.isGameOver);
        Assert.NotNull(Find("GameOverPanel"));
    }

    [Fact]
    public void AnOrbitingBeeFallsAwayWhenItsInsectIsKilled()
    {
        Play();
        GameObject host = Spawn(s => s.insects[2], "host");
        BeeRotateArround bee = host.GetComponent<InsectScript>().beeScript;
        Run("wait 0.5");
        Assert.NotNull(bee.target);
        Run("tap host");
        Assert.Null(bee.target);
        Run("wait 1.6");
        // Unity's == on a destroyed object is true, so this checks that the bee was destroyed.
        Assert.True(bee == null);
    }

    [Fact]
    public void TappingADotBugPlaysItsKillAnimationAndKillsIt()
    {
        Play();
        GameObject dot = Spawn(s => s.otherInsects[2], "dot");
        // A dot bug's InsectScript stays disabled until it is tapped, which swaps in its kill
        // controller.
        Assert.False(dot.GetComponent<InsectScript>().enabled);
        Run("tap dot");
        Assert.Same(dot.GetComponent<DotBugScript>()._controller, dot.GetComponent<Animator>().runtimeAnimatorController);
        Assert.True(dot.GetComponent<InsectScript>().enabled);
        Assert.Equal("1", Text("Score"));
    }

    [Fact]
    public void GameOverKeepsTheScoreShowsAnAdAndRestartReloads()
    {
        // With no banked lives, three losses end the game.
        Play(rewardLife: 0);
        Spawn(s => s.insects[0], "bug");
        Run("tap bug");
        Lose(3);
        Assert.Equal("1", Text("GameOverScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
        Assert.Contains("Appodeal: test ad 1 shown", output.ToString());
        // The spin button keeps turning on the game-over panel.
        float angle = Find("SpinButton").transform.eulerAngles.z;
        Run("wait 0.3");
        Assert.NotEqual(angle, Find("SpinButton").transform.eulerAngles.z);
        // ResetScore reloads PlayScene and clears the game-over flag.
        Run("send Bottom ResetScore", "wait 0.1");
        Assert.Equal("PlayScene", Scene);
        Assert.Null(Find("GameOverPanel"));
        Assert.False(GameManager.isGameOver);
    }

    [Fact]
    public void LogInFillsTheLeaderboardWithTheScoreAtGameOver()
    {
        Play(rewardLife: 0);
        Run("send Bottom loginToFB");
        Assert.True(fbScript.isLoggedIntoFB());
        Spawn(s => s.insects[0], "bug");
        Run("tap bug");
        Lose(3);
        Assert.Equal("1", Text("Rank1"));
        Assert.Equal(Environment.UserName, Text("Name1"));
        Assert.Equal("1", Text("UserScore1"));
    }

    [Fact]
    public void ShareSavesTheScreenAndPostsIt()
    {
        Play();
        Run("send Bottom loginToFB", "send Bottom shareOnFB");
        // The saved screen must begin with the PNG signature, and the logged post reports its
        // exact byte length.
        byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "SavedScreen.png"));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Contains($"photo of {png.Length} bytes posted", output.ToString());
    }

    /// <summary>
    /// Passes the splash and opens the wheel scene.
    /// </summary>
    static void Wheel() => Run("wait 1.6", "send LevelManager loadLevel SpinScene", "wait 0.1");

    [Fact]
    public void TheWheelGivesOneFreeSpinAnHour()
    {
        Wheel();
        Run("send Wheel startSpin");
        // Polls for at most 80 × 0.1 s = 8 s for the win text.
        for (int i = 0; i < 80 && !Text("Reward").StartsWith("You Win"); i++) Run("wait 0.1");
        int lives = PlayerPrefs.GetInt("RewardLife");
        Assert.InRange(lives, 1, 10);
        Run("wait 1.5");
        Assert.Contains("Appodeal: test ad 1 shown", output.ToString());
        // A second spin within the hour grants nothing and shows a countdown that starts at 59
        // minutes.
        Run("send Wheel startSpin", "wait 8.5");
        Assert.Equal(lives, PlayerPrefs.GetInt("RewardLife"));
        Assert.StartsWith("Next Free Spin in\n59 : ", Text("Reward"));
    }

    [Theory]
    [InlineData(61, true)]
    [InlineData(59, false)]
    public void AFreeSpinComesAnHourAfterTheLast(int minutesAgo, bool spins)
    {
        // The last play time is stored as local DateTime text. Sixty-one minutes ago allows a
        // spin; fifty-nine minutes ago does not.
        PlayerPrefs.SetString("PlayDate", Convert.ToString(DateTime.Now.AddMinutes(-minutesAgo)));
        Wheel();
        Run("send Wheel startSpin", "wait 8.5");
        Assert.Equal(spins, PlayerPrefs.GetInt("RewardLife") > 0);
    }

    /// <summary>
    /// Diagonal swipes spin in either direction. A straight vertical swipe or a short one does not.
    /// </summary>
    [Theory]
    [InlineData("drag 600 1000 200 400", true)]
    [InlineData("drag 200 400 600 1000", true)]
    [InlineData("drag 400 1000 400 400", false)]
    [InlineData("drag 400 400 350 350", false)]
    public void ADiagonalSwipeSpinsTheWheel(string swipe, bool spins)
    {
        Wheel();
        Run(swipe, "wait 8.5");
        Assert.Equal(spins, PlayerPrefs.GetInt("RewardLife") > 0);
    }

    [Fact]
    public void ThePurchaseIsDeclinedUnlessPaidAndBoughtSpinsBypassTheHour()
    {
        Wheel();
        Run("send Wheel startSpin", "wait 8.5", "send Wheel buyFreeSpins spins_5");
        Assert.Contains("Purchase of spins_5 failed: PaymentDeclined", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("AvailableFreeSpins"));
        string playDate = PlayerPrefs.GetString("PlayDate");
        int lives = PlayerPrefs.GetInt("RewardLife");
        // The static flag is reset in finally, so later tests see declined payments even if this
        // Run throws.
        UnityPurchasing.Pays = true;
        try
        {
            Run("send Wheel buyFreeSpins spins_5");
        }
        finally
        {
            UnityPurchasing.Pays = false;
        }
        // Five spins are bought. Spending one leaves 4, adds lives and keeps PlayDate, so the hour
        // limit is not restarted.
        Assert.Equal(5, PlayerPrefs.GetInt("AvailableFreeSpins"));
        Run("send Wheel startSpin", "wait 8.5");
        Assert.Equal(4, PlayerPrefs.GetInt("AvailableFreeSpins"));
        Assert.True(PlayerPrefs.GetInt("RewardLife") > lives);
        Assert.Equal(playDate, PlayerPrefs.GetString("PlayDate"));
    }

    [Fact]
    public void VolumesAreKeptFromRunToRunAndZeroIsSilent()
    {
        Run("wait 1.6", "send SoundManager PlaySound minion", "send MusicManager PlayMusic minion");
        Assert.Contains("SoundManager plays minion at volume 1", output.ToString());
        Assert.Contains("MusicManager plays minion at volume 1", output.ToString());
        Run("send SoundManager setSoundVolume 0.5", "send MusicManager setMusicVolume 0.3");
        // Starting again without clearing PlayerPrefs acts as a new run that reads the saved
        // volumes.
        Program.Start();
        Play();
        Spawn(s => s.insects[0], "bug");
        Run("tap bug", "send MusicManager PlayMusic minion");
        Assert.Contains("SoundManager plays antTap at volume 0.5", output.ToString());
        Assert.Contains("MusicManager plays minion at volume 0.3", output.ToString());
        Run("send SoundManager setSoundVolume 0");
        Spawn(s => s.insects[0], "bug2");
        Run("tap bug2");
        // Splitting on the phrase and skipping the first piece counts how often it occurs. One
        // occurrence means the tap at volume 0 logged no sound.
        Assert.Single(output.ToString().Split("plays antTap").Skip(1));
    }

    [Fact]
    public void TheBackKeyInPlaySceneReturnsToTheMenu()
    {
        Play("PlayScene1");
        // Escape does nothing in PlayScene1 but returns to the menu from PlayScene.
        Run("key Escape", "wait 0.1");
        Assert.Equal("PlayScene1", Scene);
        Run("send LevelManager loadLevel PlayScene", "wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal("StartScene", Scene);
    }

    [Fact]
    public void TheSecondModeSpawnsInOrderAndEndsAfterThreeLives()
    {
        Play("PlayScene1");
        Run("wait 3.6");
        string[] sprites = Engine.Objects.Where(o => o.name.StartsWith("@Ant-")).Select(o => o.GetComponent<SpriteRenderer>().sprite.name).ToArray();
        // With the fixed seed, the second mode spawns Bug1 to Bug4 in order within 3.6 s, with a
        // bee among them.
        Assert.Equal(new[] { "Bug1", "Bug2", "Bug3", "Bug4" }, sprites);
        Assert.NotEmpty(All<BeeMovement>());
        Run("wait 2.4");
        Assert.Equal(6, Ants().Length);
        Assert.Single(All<BeeMovement>());
        Assert.NotNull(Find("Heart3"));
        // By 18 s the third heart is gone, the game is over and an ad has been shown.
        Run("wait 12");
        Assert.Null(Find("Heart3"));
        Assert.NotNull(Find("GameOver"));
        Assert.True(GameManager.isGameOver);
        Assert.Contains("Appodeal: test ad 1 shown", output.ToString());
    }

    [Fact]
    public void TheMenusMoversMove()
    {
        Run("wait 1.6", "wait 5");
        Vector3 wander = Find("Ladybug").transform.localPosition;
        // The ladybug wanders inside a ±2.1 by ±4.1 box and has left x = 0.
        Assert.InRange(wander.x, -2.1f, 2.1f);
        Assert.InRange(wander.y, -4.1f, 4.1f);
        Assert.NotEqual(Vector3.zero.x, wander.x);
        // Choosing the Body path puts it low on the left. MoveInDirection then gives it a nonzero
        // velocity.
        Run("send Paths SelectedPath Body");
        Vector3 body = Find("Body").transform.position;
        Assert.True(body.x <= 0 && body.y < -2);
        Run("send Body MoveInDirection");
        Assert.True(Find("Body").GetComponent<Rigidbody2D>().velocity.magnitude > 0);
    }
}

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
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(3);
        Console.SetOut(output);
        Program.Start();
    }

    static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
    static string Scene => SceneManager.GetActiveScene().name;
    static GameObject Find(string name) => Program.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static T[] All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

    /// <summary>Opens a play scene from the menu, with lives banked so that no game ends by itself.</summary>
    static void Play(string scene = "PlayScene", int rewardLife = 50)
    {
        PlayerPrefs.SetInt("RewardLife", rewardLife);
        Run("wait 1.6", "send LevelManager loadLevel " + scene, "wait 0.1");
    }

    /// <summary>Puts a copy of a spawner's prefab at the top, as the spawner does, and names it.</summary>
    static GameObject Spawn(Func<IncsectSpawnScript, GameObject> prefab, string name, float x = 0)
    {
        GameObject bug = UnityEngine.Object.Instantiate(prefab(UnityEngine.Object.FindObjectOfType<IncsectSpawnScript>()), new Vector3(x, 2), Quaternion.identity);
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
}

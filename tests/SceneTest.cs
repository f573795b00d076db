using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh install and opens a scene as the example builds it.
/// </summary>
public abstract class SceneTest {

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.QuitCalled = false;
    }

    protected static Service Ad => Camera.main.GetComponent<Service>();

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static bool Shown(string name) => Find(name).activeInHierarchy;

    protected static int Saved(string key) => PlayerPrefs.GetInt(key);

    // A scene load ends its frame; the next frame starts the new scene.
    protected static void LoadFrames()
    {
        Engine.Frame();
        Engine.Frame();
    }

    protected static string Printed(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        action();
        System.Console.SetOut(console);
        return output.ToString();
    }
}

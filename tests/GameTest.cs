using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine with its own empty PlayerPrefs file; Debug output goes to Log
// and standard output (where Application.OpenURL writes) to Out.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected readonly StringWriter Out = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected static GameManager Game { get { return Singleton<GameManager>.Instance; } }

    protected GameTest()
    {
        Console.SetError(Log);
        Console.SetOut(Out);
        Scenes.Register();
        Host.Reset(prefs);
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame();
    }

    protected static T Find<T>(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "nothing active at " + path);
        return go.GetComponent<T>();
    }

    protected static string Text(string path)
    {
        return Find<UnityEngine.UI.Text>(path).text;
    }

    protected static int Playing(string clip)
    {
        return Singleton<SoundManager>.Instance.audioChannels.Count(a => a.isPlaying && a.clip.name == clip);
    }

    protected static void Click(string path)
    {
        Assert.Null(Host.Click(path));
        Host.Frame();
    }

    // Quits as the player does, then starts again on the same PlayerPrefs file.
    protected void Restart(string scene)
    {
        Host.Quit();
        Host.Reset(prefs);
        Load(scene);
    }
}

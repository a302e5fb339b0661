using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with empty prefs in a file of its own and plays through the host.
/// </summary>
public abstract class SceneTest : IDisposable
{
    // With this seed the first throw bubble is red and the next one green.
    protected const int RedThenGreen = 16;

    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    protected SceneTest()
    {
        PlayerPrefs.Open(PrefsFile);
    }

    public void Dispose()
    {
        File.Delete(PrefsFile);
    }

    protected static BubblesController Controller => BubblesController.instance;

    /// <summary>
    /// The bubbles of the field: not waiting to be thrown and not dying.
    /// </summary>
    protected static GameObject[] Field()
    {
        return GameObject.FindGameObjectsWithTag("bubble").Where(b => !b.name.Contains("_")).ToArray();
    }

    protected static bool Animated(string animator, string name)
    {
        return GameObject.Find(animator).GetComponent<Animator>().GetBool(name);
    }
}

// Starts the example's scenes with a fresh save in a temporary folder and drives them as a player
// would. The engine keeps static state, so tests run one at a time.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fruit-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        Random.seed = 1;
        Database.LoadLevel = false;
        Program.Boot();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Do(c);
    }

    // From a first start to the level running: the menu, the picker, the level, past its hint.
    protected static void StartLevel(int level)
    {
        Do("wait 3");
        PlayerPrefs.SetInt("Level" + level, 1);
        PlayerPrefs.SetInt("Stars", 40);
        Do("click PlayBtn", "click " + level, "click HintBtn");
        Assert.Equal(level, LevelStats.Current.LvlNum);
    }

    // Level 11 drops ten apples; the first `taps` of them are tapped, the rest fall.
    protected static void GatherApples(int taps)
    {
        StartLevel(11);
        for (int i = 0; i < 10; i++) Do("wait 1.5", i < taps ? "tap Apple" : "");
        Do("wait 5");
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static string Sprite(string name) { return GameObject.Find(name).GetComponent<Image>().sprite?.name; }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
}

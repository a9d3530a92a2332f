using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test has its own data folder and console, and leaves nothing behind.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
        Console.SetOut(output);
        SteamUserStats.unlocked.Clear();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        if (Directory.Exists(Application.dataPath)) Directory.Delete(Application.dataPath, true);
    }

    // Boots the game as the player does, from a save at that level, past the start fade.
    protected static void Boot(int level = 1, bool lockLevel = true, string language = "English")
    {
        (Data.HighestLevel, Data.CurrentLanguage, Data.SoundValue, Data.MusicValue) = (level, language, 1f, 1f);
        SaveMgr.SaveData();
        Player.Boot(lockLevel);
        Do("wait 3");
    }

    protected static void Do(params string[] lines) => Array.ForEach(lines, Player.Run);

    protected static GameObject Find(string name) => Player.Find(name);

    protected static T Get<T>(string name) => Player.Find(name).GetComponent<T>();

    protected static void EnterLevel(int root, int sub) =>
        Do("click Start", "wait 2.5", $"click Letter_{root}/Unlocked", $"click Level_{sub}/Unlocked", "wait 4");
}

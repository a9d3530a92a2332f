using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that the jobs rest on and that need no scene.
public class RuleTests : IDisposable
{
    public RuleTests()
    {
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    }

    public void Dispose()
    {
        if (Directory.Exists(Application.dataPath)) Directory.Delete(Application.dataPath, true);
    }

    [Fact]
    public void SettingsApplyTheScreenModeAndFallBackFromAResolutionOffTheList()
    {
        Config.SetConfig("Options", "FullScreen", "0");
        Config.SetConfig("Options", "Resolution", "800×600");
        Config.InitConfig();
        Assert.False(Data.FullScreen);
        Assert.Equal("1920×1080", Data.CurrentResolution);
        Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));

        Config.SetConfig("Options", "Resolution", "1366×768");
        Config.InitConfig();
        Assert.Equal("1366×768", Data.CurrentResolution);
        Assert.Equal(768, Screen.height);
    }

    [Fact]
    public void TheSaveKeepsProgressAndSettings()
    {
        (Data.HighestLevel, Data.RitualCount, Data.SoundValue, Data.MusicValue, Data.CurrentLanguage) = (7, 3, 0.25f, 0.5f, "German");
        SaveMgr.SaveData();
        (Data.HighestLevel, Data.RitualCount, Data.SoundValue, Data.MusicValue, Data.CurrentLanguage) = (1, 0, 1f, 1f, "English");
        SaveMgr.LoadData();
        Assert.Equal((7, 3, 0.25f, 0.5f, "German"), (Data.HighestLevel, Data.RitualCount, Data.SoundValue, Data.MusicValue, Data.CurrentLanguage));
    }

    [Theory]
    [InlineData(1, 1, 1)]
    [InlineData(3, 1, 3)]
    [InlineData(4, 2, 1)]
    [InlineData(31, 11, 1)]
    public void LevelNumbersSplitIntoChapterAndLevel(int level, int root, int sub)
    {
        Data.HighestLevel = level;
        Tools.LevelConversion();
        Assert.Equal((root, sub), (Data.HighestRootLevel, Data.HighestSubLevel));
    }

    [Fact]
    public void ValvesPairWithTheTouchingSideOfTheNeighbour()
    {
        ChessPanel panel = new GameObject("Board").AddComponent<ChessPanel>();
        Block self = new GameObject("A").AddComponent<Block>(), nearby = new GameObject("B").AddComponent<Block>();
        self.valve = new[] { true, false, true, false };
        nearby.valve = new[] { false, true, false, true };
        foreach (string dir in new[] { "up", "down", "left", "right" }) Assert.True(panel.ValveCheck(self, nearby, dir), dir);

        nearby.valve = new[] { true, false, true, false };
        foreach (string dir in new[] { "up", "down", "left", "right" }) Assert.False(panel.ValveCheck(self, nearby, dir), dir);
        Assert.False(panel.ValveCheck(self, self, "front"));
    }
}

/*
 * Checks the rules beneath play: resolution fallback, splitting a level number into chapter and
 * level, valve pairing, the win check and level unlocking. Some tests call the rules directly
 * without booting; others play a level through.
 */
using UnityEngine;
using Xunit;

// The rules that play rests on.
public class RuleTests : GameTest
{
    [Fact]
    public void AResolutionOffTheListFallsBackTo1920By1080()
    {
        Config.SetConfig("Options", "Resolution", "800×600");
        Config.InitConfig();
        Assert.Equal((1920, 1080, "1920×1080"), (Screen.width, Screen.height, Data.CurrentResolution));
    }

    /// <summary>
    /// The cases fit chapters of three levels each. For example, 31 gives chapter 11, level 1.
    /// </summary>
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
        // With opposite patterns every direction pairs, with identical patterns none do, and an
        // unknown direction such as front never pairs.
        foreach (string dir in new[] { "up", "down", "left", "right" }) Assert.True(panel.ValveCheck(self, nearby, dir), dir);

        nearby.valve = new[] { true, false, true, false };
        foreach (string dir in new[] { "up", "down", "left", "right" }) Assert.False(panel.ValveCheck(self, nearby, dir), dir);
        Assert.False(panel.ValveCheck(self, self, "front"));
    }

    [Fact]
    public void AConnectorPointingOffTheBoardDoesNotWin()
    {
        Boot();
        EnterLevel(1, 1);
        // One extra open side on the first tile means even a fully placed board is not solved: the
        // level stays 1 and Finish never appears.
        ChessPanel.Inst.blockGroup[0].valve[2] = true;
        Do("click AutoComplete", "wait 3");
        Assert.Equal(1, Data.HighestLevel);
        Assert.Null(Find("Finish"));
    }

    [Fact]
    public void OnlyTheHighestLevelUnlocksAndTheLastOneEndsTheGame()
    {
        // Replaying an earlier level does not raise the highest level. Level 30 is chapter 10,
        // level 3, and finishing it reaches 31 and unlocks the ending achievement.
        Boot(3);
        EnterLevel(1, 1);
        Do("click AutoComplete", "wait 3");
        Assert.Equal(3, Data.HighestLevel);

        Boot(30);
        EnterLevel(10, 3);
        Do("click AutoComplete", "wait 3");
        Assert.Equal(31, Data.HighestLevel);
        Assert.Contains("ACHIEVEMENT_NORMAL-ENDING", Steamworks.SteamUserStats.unlocked);
    }
}

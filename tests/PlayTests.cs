/*
 * Drives the game through scripted player input, one scenario per test, and checks the scenes,
 * saved data, audio and achievements that result. Each test boots from a save at a chosen level
 * and then sends text commands such as click, enter, set, key and wait, where wait advances the
 * game clock. Results are read from the captured console, where audio cues, refused clicks, errors
 * and stat stores appear as lines. Some tests boot twice to compare two starting saves in one run,
 * and the DLC test also sleeps in real time while it polls.
 */
using System.IO;
using System.Threading;
using Spine.Unity;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, played through the player's scenes and input.
public class PlayTests : GameTest
{
    [Fact]
    public void StartAppliesTheSettingsAndTheSaveAndShowsTheMenu()
    {
        // The settings are written before Boot, so the start reads them. Level 5 fits chapters of
        // three levels each: it is chapter 2, level 2.
        Config.SetConfig("Options", "FullScreen", "0");
        Config.SetConfig("Options", "Resolution", "1366×768");
        Boot(5, language: "German");
        Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal((2, 2), (Data.HighestRootLevel, Data.HighestSubLevel));
        Assert.Contains("audio: BGM_Menu", output.ToString());
        Assert.Null(Find("ScreenFade"));
        Assert.Equal("Optionen", Get<TMP_Text>("Options/Text").text);
        Assert.Equal("Anim_1", Get<SkeletonGraphic>("Theme").AnimationState.current);
    }

    /// <summary>
    /// Hovering over a button should make its image fully opaque and shift it 40 to the left;
    /// leaving should return it to 0.4 alpha and its starting position. 0.6 s is enough for either
    /// change to finish.
    /// </summary>
    [Fact]
    public void HoverLightsAndMovesAButtonAndLeavingFadesItBack()
    {
        Boot();
        Do("enter Start", "wait 0.6");
        RawImage image = Get<RawImage>("Start/Image");
        Assert.Equal((1f, -40f), (image.color.a, image.transform.localPosition.x));
        Assert.Contains("audio: UI_Switch", output.ToString());
        Do("leave Start", "wait 0.6");
        Assert.Equal((0.4f, 0f), (image.color.a, image.transform.localPosition.x));
    }

    [Fact]
    public void ExitQuits()
    {
        Boot();
        Do("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OptionsChangeAndKeepEachSetting()
    {
        Boot();
        Do("click Options", "click Close");
        // Close is refused right after the panel opens. It works only after the 0.5 s wait that
        // follows.
        Assert.Contains("refused: Close", output.ToString());
        // Language index 2 gives German and resolution index 1 gives 1280×720, as the assertions
        // below confirm.
        Do("wait 0.5", "set Music 0.5", "set Sound 0.25", "set Language 2", "set Resolution 1", "click Window", "click Item");
        Assert.Equal((0.5f, 0.25f), (AudioMgr.Inst.musicSource.volume, AudioMgr.Inst.voiceSource.volume));
        Assert.Equal(("Optionen", "Fenster"), (Get<TMP_Text>("MenuUI/Options/Text").text, Get<TMP_Text>("Window/Text").text));
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal(Color.white, Get<Image>("Item_Label").color);
        Do("click Close", "wait 0.5");
        Assert.Null(Find("OptionsUI"));

        (Data.MusicValue, Data.SoundValue, Data.CurrentLanguage, Data.CurrentResolution, Data.FullScreen) = (1f, 1f, "English", "", true);
        // The in-memory values are reset first, so the values asserted afterwards can only come
        // from what was saved to disk.
        SaveMgr.LoadData();
        Config.InitConfig();
        Assert.Equal((0.5f, 0.25f, "German", "1280×720", false), (Data.MusicValue, Data.SoundValue, Data.CurrentLanguage, Data.CurrentResolution, Data.FullScreen));
    }

    [Fact]
    public void ChapterSelectShowsTheSavedProgressAndLeadsBack()
    {
        // Level 4 is the first level of chapter 2, so chapter 2 is open with progress_0 and
        // chapter 3 is still locked.
        Boot(4);
        Do("click Start", "wait 2.5");
        Assert.NotNull(Find("Letter_2/Unlocked"));
        Assert.Null(Find("Letter_3/Unlocked"));
        Assert.Equal("progress_0", Get<RawImage>("Letter_2/Progress").texture.name);
        Assert.Equal(Data.ScrollTarget[1], Get<ScrollRect>("Scroll").verticalNormalizedPosition);
        Do("click SelectLevelUI/Close", "wait 2.5");
        Assert.Null(Find("SelectLevelUI"));
        Assert.NotNull(Find("MenuUI"));
    }

    [Fact]
    public void AnUnlockedLevelLoadsItsBoardAndTheChaptersCharacter()
    {
        Boot(2);
        Do("click Start", "wait 2.5", "click Letter_1/Unlocked");
        // With highest level 2, the third level of chapter 1 is still locked.
        Assert.Null(Find("Level_3/Unlocked"));
        Do("click Level_2/Unlocked", "wait 4");
        Assert.Equal(4, ChessPanel.Inst.blockGroup.Count);
        Assert.Equal("Spine_Idle_1_SkeletonData", Get<SkeletonGraphic>("Role").skeletonDataAsset.name);
        Assert.Null(Find("SelectLevelUI"));
    }

    [Fact]
    public void TilesGrowInSwapOnClicksAndASolvedBoardWins()
    {
        Boot();
        EnterLevel(1, 1);
        Block first = ChessPanel.Inst.blockGroup[0], second = ChessPanel.Inst.blockGroup[1];
        Vector3 a = first.transform.localPosition, b = second.transform.localPosition;
        Assert.Equal(1f, first.transform.localScale.x);
        // Two clicks swap the two tiles' positions, and the move takes 0.3 s.
        Do("click Tile_1", "click Tile_2", "wait 0.3");
        Assert.Equal((b, a), (first.transform.localPosition, second.transform.localPosition));
        // Each pass swaps the block with whichever block now sits on its correct spot, which puts
        // at least that block in place. When the loop finishes every tile is correct, and the win
        // raises the highest level from 1 to 2.
        foreach (Block block in ChessPanel.Inst.blockGroup)
        {
            Block there = ChessPanel.Inst.blockGroup.Find(other => other.transform.localPosition == block.CorrectPos);
            if (there != block) Do("click " + block.name, "click " + there.name, "wait 0.3");
        }
        Assert.Equal(2, Data.HighestLevel);
    }

    [Fact]
    public void VictoryUnlocksTheNextChapterAndPlaysItsSequence()
    {
        Boot(3);
        EnterLevel(1, 3);
        Image sign = Get<Image>("Tile_1/Sign"), surface = Get<Image>("Tile_1/Surface");
        // Level 3 is the last level of chapter 1, so winning it unlocks the next chapter and plays
        // a longer sequence instead of showing Finish.
        Do("click AutoComplete", "wait 5");
        Assert.Equal(4, Data.HighestLevel);
        Assert.True(Data.SelectLevelUI.GetComponent<SelectLevelUI>().isUnlock);
        Assert.Contains("ACHIEVEMENT_1", SteamUserStats.unlocked);
        Assert.Contains("audio: Victory", output.ToString());
        Assert.Equal((0f, Tools.HexToColor("F2E5FFFF")), (sign.color.a, surface.color));
        Assert.False(ChessPanel.Inst.gameObject.activeSelf);
        // The sequence moves the dialogue mask and the character to the first two sibling
        // positions, so their order decides what draws on top.
        Assert.Equal((0, 1), (Find("DialogueMask").transform.GetSiblingIndex(), Find("Role").transform.GetSiblingIndex()));
        Assert.Null(Find("Finish"));
    }

    [Fact]
    public void AutoCompletePutsEveryTileInPlaceAndWins()
    {
        Boot();
        EnterLevel(1, 1);
        Do("click AutoComplete", "wait 3");
        Assert.All(ChessPanel.Inst.blockGroup, block => Assert.Equal(block.CorrectPos, block.transform.localPosition));
        Assert.Equal(2, Data.HighestLevel);
        Assert.NotNull(Find("Finish"));
    }

    [Fact]
    public void BackFromALevelShowsItsChapterAgainOrScrollsToTheNewOne()
    {
        Boot();
        EnterLevel(1, 1);
        Do("click AutoComplete", "wait 3", "click Back", "wait 2.5");
        Assert.NotNull(Find("LevelDetailUI/Level_2/Unlocked"));
        Assert.Null(Find("LevelRoot"));

        // The second boot starts over from a new save at level 3, so finishing the last level of
        // chapter 1 can be checked separately.
        Boot(3);
        EnterLevel(1, 3);
        Do("click AutoComplete", "wait 5", "click Back", "wait 2.5");
        // After a chapter is completed, Back skips the level detail and scrolls the chapter list
        // to its target position.
        Assert.Null(Find("LevelDetailUI"));
        Assert.Equal(Data.ScrollTarget[1], Get<ScrollRect>("Scroll").verticalNormalizedPosition);
    }

    [Fact]
    public void GalleryShowsTheDLCWindowOrTheGalleryAsTheDLCComesAndGoes()
    {
        Boot();
        Do("click Gallery", "wait 0.6");
        Assert.Equal("DLC_NO", Get<Image>("DLCWindow/Panel").sprite.name);
        // An empty file at the bundle path is enough for the DLC to count as present.
        File.WriteAllText(Data.BundlePath, "");
        WaitFor(true);
        Assert.Equal("DLC_Unlock", Get<Image>("DLCWindow/Panel").sprite.name);
        Assert.Equal("Anim_2", Get<SkeletonGraphic>("Theme").AnimationState.current);
        Do("wait 0.6", "click DLCWindow/Panel/Close", "wait 0.6", "click Gallery", "wait 0.5");
        Assert.Null(Find("DLCWindow"));
        Do("click GalleryViewUI/Panel/Close", "wait 0.5");
        Assert.Null(Find("GalleryViewUI"));
        File.Delete(Data.BundlePath);
        WaitFor(false);
        Assert.Equal("Anim_1", Get<SkeletonGraphic>("Theme").AnimationState.current);
    }

    /// <summary>
    /// Each try sleeps 50 ms of real time and then advances the game 0.1 s. After 100 tries it
    /// stops without failing, so the next assertion reports the timeout.
    /// </summary>
    static void WaitFor(bool status)
    {
        for (int i = 0; i < 100 && Data.DLCStatus != status; i++)
        {
            Thread.Sleep(50);
            Do("wait 0.1");
        }
    }

    [Fact]
    public void TheHundredthRitualUnlocksKenjaTimeOnce()
    {
        Boot();
        // Three more rituals take the count from 98 past 100. The achievement should be stored
        // only once, so splitting the output on "stats stored" must give exactly two pieces.
        Data.RitualCount = 98;
        for (int i = 0; i < 3; i++) Achievement.Inst.AddRitualCount();
        Assert.Contains("ACHIEVEMENT_KENJA-TIME", SteamUserStats.unlocked);
        Assert.Equal(2, output.ToString().Split("stats stored").Length);
    }

    [Fact]
    public void TextsTakeTheSpacingOfTheLanguage()
    {
        Boot(language: "Japanese");
        Do("click Start", "wait 2.5", "click Letter_1/Unlocked", "wait 0.1");
        TMP_Text preview = Get<TMP_Text>("SelectLevelUI/TMP Text"), details = Get<TMP_Text>("LevelDetailUI/TMP Text");
        // Japanese uses these font sizes and line spacings in both the preview and the level
        // detail text.
        Assert.Equal((20f, 25f, 20f, 49.5f), (preview.fontSize, preview.lineSpacing, details.fontSize, details.lineSpacing));
    }

    [Fact]
    public void WithoutTheLockSpaceUnlocksTheNextLevelAndTmpObjectsAreLogged()
    {
        Boot();
        // With the level lock on by default, space changes nothing. The second boot turns the lock
        // off, and then space unlocks level 2 and logs an error for a TMP object.
        Do("click Start", "wait 2.5", "key space");
        Assert.Equal(1, Data.HighestLevel);

        Boot(lockLevel: false);
        Do("click Start", "wait 2.5", "click Letter_1/Unlocked", "key space");
        Assert.Equal(2, Data.HighestLevel);
        Assert.NotNull(Find("Level_2/Unlocked"));
        Assert.Contains("error: TMP Text", output.ToString());
    }
}

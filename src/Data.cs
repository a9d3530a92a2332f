using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shared state: the open canvases and panels, progress, settings, the DLC and the paths of the
/// files under the game's data folder.
/// </summary>
public static class Data
{
    public static Transform Canvas;
    public static Transform LevelCanvas;
    public static Transform LevelRoot;
    public static Transform MenuUI;
    public static Transform SelectLevelUI;
    public static Transform LevelDetailsUI;
    public static Transform DLCWindow;
    public static Transform GalleryViewUI;
    public static EventSystem EventSystem;

    // Level numbers run 1..30; HighestLevel is the highest unlocked one, 31 once all are won.
    public static int HighestLevel = 1;
    public static int HighestRootLevel;
    public static int HighestSubLevel;
    public static int CurrentRootLevel;
    public static int CurrentSubLevel;
    public static int RitualCount;

    public static bool FullScreen;
    public static string CurrentResolution;
    public static float SoundValue = 1f;
    public static float MusicValue = 1f;
    public static string CurrentLanguage = "English";
    public static string MoreLink;

    public static bool DLCStatus;
    public static AssetBundle Bundle;

    /// <summary>
    /// The select screen's normalized scroll position for each chapter, top (1) to bottom (0).
    /// </summary>
    public static float[] ScrollTarget = { 1f, 0.89f, 0.78f, 0.67f, 0.56f, 0.44f, 0.33f, 0.22f, 0.11f, 0f };

    public static string ConfigPath => Path.Combine(Application.dataPath, "Config.ini");
    public static string SavePath => Path.Combine(Application.dataPath, "Save.ini");
    public static string BundlePath => Path.Combine(Application.dataPath, "DLC", "dlc.bundle");
}

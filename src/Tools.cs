using System;
using UnityEngine;
using Assets.SimpleLocalization;
using Object = UnityEngine.Object;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class Tools
{
    /// <summary>
    /// Splits HighestLevel into its root and sub level, e.g. level 4 is root 2, sub 1.
    /// </summary>
    public static void LevelConversion()
    {
        Data.HighestRootLevel = (Data.HighestLevel - 1) / 3 + 1;
        Data.HighestSubLevel = (Data.HighestLevel - 1) % 3 + 1;
    }

    /// <summary>
    /// "RRGGBBAA" to a Color.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        float Part(int i) => Convert.ToByte(hex.Substring(i * 2, 2), 16) / 255f;
        return new Color(Part(0), Part(1), Part(2), Part(3));
    }

    /// <summary>
    /// Instantiates a Resources prefab under parent, keeping its local values.
    /// </summary>
    public static GameObject InstPrefab(string path, Transform parent)
    {
        return Object.Instantiate(Resources.Load(path) as GameObject, parent);
    }

    public static void InitLanguage()
    {
        LocalizationManager.Read();
        LocalizationManager.Language = Data.CurrentLanguage;
    }

    /// <summary>
    /// A chapter's art: from the DLC bundle while the DLC is there, else from Resources.
    /// </summary>
    public static Texture GetRoleTexture(string folder, string name, string extension)
    {
        if (Data.DLCStatus)
        {
            return Data.Bundle.LoadAsset(name + extension) as Texture;
        }
        return Resources.Load("UI/SelectLevel/" + folder + "/" + name) as Texture;
    }
}

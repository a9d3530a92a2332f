using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps progress and settings in the save file, through the same INIParser as Config.
/// </summary>
public class SaveMgr : Singleton<SaveMgr>
{
    public static void SaveData()
    {
        INIParser ini = new INIParser();
        ini.Open(Data.SavePath);
        ini.WriteValue("Save", "HighestLevel", Data.HighestLevel.ToString());
        ini.WriteValue("Save", "RitualCount", Data.RitualCount.ToString());
        ini.WriteValue("Save", "SoundValue", Data.SoundValue.ToString(CultureInfo.InvariantCulture));
        ini.WriteValue("Save", "MusicValue", Data.MusicValue.ToString(CultureInfo.InvariantCulture));
        ini.WriteValue("Save", "CurrentLanguage", Data.CurrentLanguage);
        ini.Close();
    }

    /// <summary>
    /// A value that the save lacks starts from its default.
    /// </summary>
    public static void LoadData()
    {
        INIParser ini = new INIParser();
        ini.Open(Data.SavePath);
        Data.HighestLevel = int.Parse(ini.ReadValue("Save", "HighestLevel", "1"));
        Data.RitualCount = int.Parse(ini.ReadValue("Save", "RitualCount", "0"));
        Data.SoundValue = float.Parse(ini.ReadValue("Save", "SoundValue", "1"), CultureInfo.InvariantCulture);
        Data.MusicValue = float.Parse(ini.ReadValue("Save", "MusicValue", "1"), CultureInfo.InvariantCulture);
        Data.CurrentLanguage = ini.ReadValue("Save", "CurrentLanguage", "English");
        ini.Close();
    }
}

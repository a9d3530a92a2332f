/*
 * Reads and writes settings in the INI file at Data.ConfigPath, opening and closing a fresh
 * INIParser on every call. InitConfig reads the fullscreen flag before the resolution because
 * GetResolution passes Data.FullScreen to Screen.SetResolution.
 */
using UnityEngine;

public class Config : Singleton<Config>
{
    public static void InitConfig()
    {
        GetMoreLink("Link", "More");
        GetScreenMode("Options", "FullScreen");
        GetResolution("Options", "Resolution");
    }

    public static void SetConfig(string SectionName, string key , string value)
    {
        INIParser ini = new INIParser();
        ini.Open(Data.ConfigPath);
        ini.WriteValue(SectionName, key, value);
        ini.Close();
    }

    public static void GetScreenMode(string SectionName, string key)
    {
        INIParser ini = new INIParser();
        ini.Open(Data.ConfigPath);
        Data.FullScreen = ini.ReadValue(SectionName, key, true);
        ini.Close();
    }

    public static void GetResolution(string SectionName, string key)
    {
        INIParser ini = new INIParser();
        ini.Open(Data.ConfigPath);
        // Only the five listed sizes are kept, and any other value or a missing key becomes
        // 1920×1080. The split uses the '×' character, not the letter x, so "1280×720" gives width
        // 1280 and height 720.
        string _reso = ini.ReadValue(SectionName, key, "1920×1080");

        if (_reso == "1024×576" || _reso == "1280×720" || _reso == "1366×768" || _reso == "1600×900")
        {
            Data.CurrentResolution = _reso;
        }
        else
        {
            Data.CurrentResolution = "1920×1080";
        }

        string[] _resoArr = Data.CurrentResolution.Split('×');

        Screen.SetResolution(int.Parse(_resoArr[0]), int.Parse(_resoArr[1]), Data.FullScreen);

        ini.Close();
    }

    public static void GetMoreLink(string SectionName, string key)
    {
        INIParser ini = new INIParser();
        ini.Open(Data.ConfigPath);
        Data.MoreLink = ini.ReadValue(SectionName, key, "https://store.steampowered.com/");
        ini.Close();
    }
}

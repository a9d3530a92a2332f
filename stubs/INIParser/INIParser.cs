// Stand-in for the INIParser asset: the same calls, handing the INI work to ini-parser-netstandard.
using System.IO;
using IniParser.Model;
using IniParser.Parser;

public class INIParser
{
    string path;
    IniData data;
    bool changed;

    public void Open(string path)
    {
        this.path = path;
        data = File.Exists(path) ? new IniDataParser().Parse(File.ReadAllText(path)) : new IniData();
    }

    public string ReadValue(string sectionName, string key, string defaultValue) =>
        data.Sections.ContainsSection(sectionName) ? data[sectionName][key] ?? defaultValue : defaultValue;

    public bool ReadValue(string sectionName, string key, bool defaultValue) => ReadValue(sectionName, key, defaultValue ? "1" : "0") == "1";

    public void WriteValue(string sectionName, string key, string value)
    {
        data.Sections.AddSection(sectionName);
        data[sectionName][key] = value;
        changed = true;
    }

    // Writes the file when a value was written.
    public void Close()
    {
        if (!changed) return;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToString());
    }
}

// Stand-in for Simple Localization (Assets.SimpleLocalization): reads the game's localization
// CSV (Resources/Localization: a key column, then one column per language) and looks keys up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.SimpleLocalization
{
    public static class LocalizationManager
    {
        static readonly Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();

        public static string Language = "English";

        public static void Read()
        {
            string[][] rows = (Resources.Load("Localization") as TextAsset).text.Split('\n')
                .Select(l => l.TrimEnd('\r')).Where(l => l != "").Select(l => l.Split(',')).ToArray();
            for (int i = 1; i < rows[0].Length; i++)
                dictionary[rows[0][i]] = rows.Skip(1).ToDictionary(r => r[0], r => r[i]);
        }

        // A key with no text is shown as it is.
        public static string Localize(string localizationKey) =>
            dictionary[Language].TryGetValue(localizationKey, out string text) ? text : localizationKey;
    }
}

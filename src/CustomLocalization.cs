using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Texts from Resources/Localization: one tab-separated row per key, one column per language
/// named in the header row.
/// </summary>
public static class CustomLocalization
{
    static string[] languages;
    static Dictionary<string, string[]> texts;

    /// <summary>
    /// The saved choice (Languagemanager), English by default.
    /// </summary>
    public static string language
    {
        get { return ObscuredPrefs.GetString("Language", "English"); }
    }

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string[]>();
            foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                string[] row = line.TrimEnd('\r').Split('\t');
                if (languages == null)
                {
                    languages = row;
                }
                else if (row.Length == languages.Length)
                {
                    texts[row[0]] = row;
                }
            }
        }
        string[] found;
        // A missing key shows the key itself.
        return texts.TryGetValue(key, out found) ? found[Array.IndexOf(languages, language)] : key;
    }
}

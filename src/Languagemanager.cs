using CodeStage.AntiCheat.ObscuredTypes;

public static class Languagemanager
{
    /// <summary>
    /// Saves the language ("English", "Japanese" or "Korean") that CustomLocalization reads.
    /// </summary>
    public static void SetLanguage(string language)
    {
        ObscuredPrefs.SetString("Language", language);
    }
}

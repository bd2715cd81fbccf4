using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Game-wide enums, saved records (ObscuredPrefs) and analytics, which go to the log.
/// </summary>
public static class Constant
{
    public enum GAME_MODE { CASUAL, ENDLESS }
    public enum COST_TYPE { COIN, GEM }

    /// <summary>
    /// Indexed by the LUCK ability level: luck 0.1 gives a coin drop in 600 of 1000.
    /// </summary>
    public static float[] luckyRate = { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };

    /// <summary>
    /// Level 8 gives a time limit in seconds; other levels give a combo count.
    /// </summary>
    public static int GetComboTrigger(int map, int level)
    {
        return level == 8 ? 60 + map * 10 : 4 + map + level;
    }

    public static bool IsDoneComboTrigger(int combo, int map, int level)
    {
        return combo >= GetComboTrigger(map, level);
    }

    public static void UnLockStars(int map, int level, int star, GAME_MODE mode)
    {
        ObscuredPrefs.SetInt("Star" + mode + map + "_" + level + "_" + star, 1);
    }

    public static int GetHighScore(int world, int level)
    {
        return ObscuredPrefs.GetInt("HighScore" + world + "_" + level, 0);
    }

    public static void SetHighScore(int world, int level, int score)
    {
        ObscuredPrefs.SetInt("HighScore" + world + "_" + level, score);
    }

    public static int GetHighestCombo(int world, int level, GAME_MODE mode)
    {
        return ObscuredPrefs.GetInt("HighestCombo" + mode + world + "_" + level, 0);
    }

    public static int GetTimeClear(int world, int level, GAME_MODE mode)
    {
        return ObscuredPrefs.GetInt("TimeClear" + mode + world + "_" + level, 0);
    }

    public static int GetTotalCoin()
    {
        return ObscuredPrefs.GetInt("TotalCoin", 0);
    }

    /// <summary>
    /// Every coin ever earned; CoinManager adds to it.
    /// </summary>
    public static int GetTotalCoinAll()
    {
        return ObscuredPrefs.GetInt("TotalCoinAll", 0);
    }

    public static void AddTimePlay()
    {
        ObscuredPrefs.SetInt("TimePlay", ObscuredPrefs.GetInt("TimePlay", 0) + 1);
    }

    public static string DtToString(DateTime dt)
    {
        return dt.ToString("o", CultureInfo.InvariantCulture);
    }

    public static DateTime ToDateTime(string s)
    {
        return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    /// <summary>
    /// Degrees from one point to the other, 0 along +x.
    /// </summary>
    public static float GetAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }

    public static string GetGunName(GunData.TYPE type)
    {
        return Title(type) + " Gun";
    }

    public static string GetHeroName(PlayerData.TYPE type)
    {
        return Title(type);
    }

    static string Title(object type)
    {
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(type.ToString().ToLower());
    }

    public static void LogAnalytics(string category, string action, string label, int value = 0)
    {
        Debug.Log("Analytics: " + category + " | " + action + " | " + label + " | " + value);
    }

    public static void LogFirebaseEvent(string eventName)
    {
        Debug.Log("Event: " + eventName);
    }

    public static void LogUserProperty(string name, string value)
    {
        Debug.Log("User property: " + name + " = " + value);
    }
}

using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can save these type-and-level pairs.
/// </summary>
[Serializable]
public class PlayerHero
{
    public PlayerData.TYPE type;
    public int level;
}

[Serializable]
public class PlayerGun
{
    public GunData.TYPE type;
    public int level;
}

/// <summary>
/// Stats of one hero at its saved level, after GunData's pattern. Levels and unlocks are kept in
/// ObscuredPrefs under keys built from the type name.
/// </summary>
public class PlayerData
{
    public enum TYPE
    {
        DEFAULT, MONEY, IRON, STORM, GENJI, NINJA, ROBOT, PIRATE, KNIGHT, SNIPER, WITCH
    }

    public TYPE type;
    public int upgradeTime;
    public float health;
    public string abilityType;
    public float abilityRate;

    public static PlayerData Load(TYPE type)
    {
        PlayerData data = new PlayerData();
        data.type = type;
        data.upgradeTime = ObscuredPrefs.GetInt("UpgradeChar" + type, 0);
        data.UpdateStats();
        return data;
    }

    public void UpdateStats()
    {
        PlayerDataConstant hero = GameData.GetInstance().listChar[type.ToString()];
        health = hero.listLevel[upgradeTime].health;
        abilityType = hero.abilityType;
        abilityRate = hero.abilityRate;
    }

    public int UpgradeCoin()
    {
        return GameData.GetInstance().listChar[type.ToString()].listLevel[upgradeTime].cost;
    }

    public void Upgrade()
    {
        upgradeTime++;
        ObscuredPrefs.SetInt("UpgradeChar" + type, upgradeTime);
        UpdateStats();
    }

    /// <summary>
    /// DEFAULT is unlocked from the start; the others when their key is set.
    /// </summary>
    public static bool IsLock(TYPE type)
    {
        return ObscuredPrefs.GetInt("unlockchar" + type, type == TYPE.DEFAULT ? 1 : 0) == 0;
    }

    public static void UnLock(TYPE type)
    {
        ObscuredPrefs.SetInt("unlockchar" + type, 1);
    }
}

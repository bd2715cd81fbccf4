/*
 * Builds a single GameData on first use from the GameData text asset, parsed with SimpleJSON. It
 * fills three dictionaries keyed by enum names: guns, heroes (under "char"), and enemies per type
 * and size. Level rows are positional arrays, so the column order in the JSON decides which field
 * each number lands in. EnemyDataConstant.GetData goes through GetInstance, so the first enemy
 * lookup can trigger the whole load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Numbers of the guns, heroes and enemies, read once from Resources/GameData.
/// </summary>
public class GameData
{
    static GameData instance;

    public Dictionary<string, GunDataConstant> listGun = new Dictionary<string, GunDataConstant>();
    public Dictionary<string, PlayerDataConstant> listChar = new Dictionary<string, PlayerDataConstant>();
    public Dictionary<string, EnemyDataConstant> listEnemy = new Dictionary<string, EnemyDataConstant>();

    public static GameData GetInstance()
    {
        // The first call parses the asset; later calls return the cached object, so the asset is
        // read once per run.
        if (instance == null)
        {
            instance = new GameData();
            instance.Load(JSON.Parse(Resources.Load<TextAsset>("GameData").text));
        }
        return instance;
    }

    static float F(JSONNode node)
    {
        // InvariantCulture makes "0.5" parse as one half whatever the device locale's decimal
        // separator is.
        return float.Parse(node.Value, CultureInfo.InvariantCulture);
    }

    static Constant.COST_TYPE Cost(JSONNode node)
    {
        // Enum.Parse is case-sensitive here, so costType must spell a COST_TYPE name exactly or an
        // ArgumentException is thrown.
        return (Constant.COST_TYPE)Enum.Parse(typeof(Constant.COST_TYPE), node["costType"].Value);
    }

    void Load(JSONNode root)
    {
        // Counts from 0 up to but not including MAX, so MAX gets no entry; heroes and enemies use
        // every enum value instead.
        for (GunData.TYPE t = 0; t < GunData.TYPE.MAX; t++)
        {
            JSONNode node = root["gun"][t.ToString()];
            GunDataConstant gun = new GunDataConstant();
            gun.unlockCost = node["unlockCost"].AsInt;
            gun.costType = Cost(node);
            for (int i = 0; i < node["level"].Count; i++)
            {
                JSONNode l = node["level"][i];
                // Each gun level row is [chargeTime, ultimateLevel, damage, cost]; for example,
                // [1.5, 2, 10, 300] gives chargeTime 1.5, ultimateLevel 2, damage 10 and cost 300.
                gun.listLevel.Add(new GunLevelData { chargeTime = F(l[0]), ultimateLevel = l[1].AsInt, damage = F(l[2]), cost = l[3].AsInt });
            }
            listGun[t.ToString()] = gun;
        }

        foreach (PlayerData.TYPE t in Enum.GetValues(typeof(PlayerData.TYPE)))
        {
            JSONNode node = root["char"][t.ToString()];
            PlayerDataConstant hero = new PlayerDataConstant();
            hero.unlockCost = node["unlockCost"].AsInt;
            hero.costType = Cost(node);
            hero.abilityType = node["abilityType"].Value;
            hero.abilityRate = F(node["abilityRate"]);
            for (int i = 0; i < node["level"].Count; i++)
            {
                JSONNode l = node["level"][i];
                // Hero level rows are [health, cost].
                hero.listLevel.Add(new PlayerLevelData { health = F(l[0]), cost = l[1].AsInt });
            }
            listChar[t.ToString()] = hero;
        }

        foreach (Enemy.TYPE t in Enum.GetValues(typeof(Enemy.TYPE)))
        {
            foreach (Enemy.SIZE s in Enum.GetValues(typeof(Enemy.SIZE)))
            {
                // Rows under each enemy type are indexed by the size's int value, so the JSON must
                // list them in SIZE enum order; each row is [health, coinDrop, score].
                JSONNode l = root["enemy"][t.ToString()][(int)s];
                listEnemy[t + "_" + s] = new EnemyDataConstant { health = F(l[0]), coinDrop = l[1].AsInt, score = l[2].AsInt };
            }
        }
    }
}

public class GunDataConstant
{
    public int unlockCost;
    public Constant.COST_TYPE costType;
    public List<GunLevelData> listLevel = new List<GunLevelData>();
}

public class GunLevelData
{
    public float chargeTime;
    public int ultimateLevel;
    public float damage;
    /// <summary>
    /// Coins to upgrade from this level to the next.
    /// </summary>
    public int cost;
}

public class PlayerDataConstant
{
    public int unlockCost;
    public Constant.COST_TYPE costType;
    public string abilityType;
    public float abilityRate;
    public List<PlayerLevelData> listLevel = new List<PlayerLevelData>();
}

public class PlayerLevelData
{
    public float health;
    public int cost;
}

public class EnemyDataConstant
{
    public float health;
    public int coinDrop;
    public int score;

    public static EnemyDataConstant GetData(Enemy.TYPE type, Enemy.SIZE size)
    {
        // Builds the same type, underscore, size key that Load wrote.
        return GameData.GetInstance().listEnemy[type + "_" + size];
    }
}

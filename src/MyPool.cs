using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools "Effect", "Enemy" and "Bullet": a prefab is found by name in the pool's array, cloned on
/// demand, and a despawned (inactive) clone of it is reused first.
/// </summary>
public class MyPool : MonoBehaviour
{
    public static MyPool instance;
    public Transform[] effectPrefabs;
    public Transform[] enemyPrefabs;
    public Transform[] bulletPrefabs;

    Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();

    void Awake()
    {
        instance = this;
    }

    public static Transform SpawnObj(string poolName, string prefabName, Vector3 position)
    {
        return SpawnObj(poolName, prefabName, position, Quaternion.identity);
    }

    public static Transform SpawnObj(string poolName, string prefabName, Vector3 position, Quaternion rotation)
    {
        Transform[] prefabs = poolName == "Effect" ? instance.effectPrefabs : poolName == "Enemy" ? instance.enemyPrefabs : instance.bulletPrefabs;
        List<Transform> list;
        if (!instance.pools.TryGetValue(poolName, out list))
        {
            list = instance.pools[poolName] = new List<Transform>();
        }
        return Spawn(list, Array.Find(prefabs, p => p.name == prefabName), position, rotation);
    }

    /// <summary>
    /// Also used by PoolText for its own list.
    /// </summary>
    public static Transform Spawn(List<Transform> list, Transform prefab, Vector3 position, Quaternion rotation)
    {
        Transform obj = list.Find(t => !t.gameObject.activeSelf && t.name == prefab.name);
        if (obj == null)
        {
            obj = Instantiate(prefab, position, rotation);
            obj.name = prefab.name;
            list.Add(obj);
        }
        // Placed before activation, so OnEnable sees the new position.
        obj.position = position;
        obj.rotation = rotation;
        obj.gameObject.SetActive(true);
        return obj;
    }

    public static void DespawnObj(string poolName, Transform obj)
    {
        obj.gameObject.SetActive(false);
    }
}

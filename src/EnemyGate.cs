using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A side gate of the level (GameManager.gateLeft / gateRight): Add queues enemies, Init lets
/// them out one by one from the "Enemy" pool.
/// </summary>
public class EnemyGate : MonoBehaviour
{
    List<(Enemy.TYPE type, Enemy.SIZE size, Enemy.DIRECTION direction, float delay)> queue = new List<(Enemy.TYPE, Enemy.SIZE, Enemy.DIRECTION, float)>();

    public void Add(Enemy.TYPE type, Enemy.SIZE size, Enemy.DIRECTION direction, int count, float delay)
    {
        for (int i = 0; i < count; i++)
        {
            queue.Add((type, size, direction, delay));
        }
    }

    public void Init()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        while (queue.Count > 0)
        {
            var e = queue[0];
            queue.RemoveAt(0);
            Enemy enemy = MyPool.SpawnObj("Enemy", e.type.ToString(), transform.position).GetComponent<Enemy>();
            enemy.Init(e.size, e.direction);
            enemy.ActiveMove();
            // The delay is the wait before the next enemy of the queue.
            yield return new WaitForSeconds(e.delay);
        }
    }
}

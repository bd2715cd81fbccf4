using System;
using UnityEngine;

/// <summary>
/// A flying coin, gem or stamina icon: moves along its up at velocity, turning toward target at
/// rotation degrees a second for timeTrace seconds and straight at it after; on arrival it calls
/// the Init callback and despawns.
/// </summary>
public class CoinEffect : MonoBehaviour
{
    public Vector3 target;
    public float velocity;
    public float timeTrace;
    public float rotation;

    Action onDone;
    float timeCount;

    public void Init(Action aOnDone)
    {
        onDone = aOnDone;
        timeCount = 0;
    }

    void Update()
    {
        float step = velocity * Time.deltaTime;
        if (Vector2.Distance(transform.position, target) <= step)
        {
            transform.position = target;
            if (onDone != null)
            {
                onDone();
            }
            MyPool.DespawnObj("Effect", transform);
            return;
        }
        timeCount += Time.deltaTime;
        float turn = timeCount < timeTrace ? rotation * Time.deltaTime : 360;
        PlayerFind.TurnToward(transform, target, turn);
        transform.position += transform.up * step;
    }
}

using UnityEngine;

/// <summary>
/// The running level: start flag, time, score, item drops and the enemy gates.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public LoadingScreen loadingScr;
    public EnemyGate gateLeft;
    public EnemyGate gateRight;
    public float timeCount;
    /// <summary>
    /// Every dropTime seconds the next enemy to die drops itemType (MAX: a random item).
    /// </summary>
    public float dropTime = 15f;
    public bool canDropItem;
    public DropItem.ITEM_TYPE itemType = DropItem.ITEM_TYPE.MAX;

    float dropCount;

    public bool IsStart { get; set; }
    public int Score { get; set; }

    void Awake()
    {
        instance = this;
        // A new level starts with no enemy (the last level's pooled ones went with its scene).
        Enemy.count = 0;
        Enemy.listEnemy = null;
    }

    void Update()
    {
        if (IsStart)
        {
            timeCount += Time.deltaTime;
            dropCount += Time.deltaTime;
            if (dropCount >= dropTime)
            {
                dropCount = 0;
                canDropItem = true;
            }
        }
    }

    /// <summary>
    /// Slow motion for a picked-up power-up: 0.3 speed for 0.3 s of game time.
    /// </summary>
    public void SlowDown()
    {
        Time.timeScale = 0.3f;
        CancelInvoke("NormalSpeed");
        Invoke("NormalSpeed", 0.3f);
    }

    void NormalSpeed()
    {
        Time.timeScale = 1f;
    }
}

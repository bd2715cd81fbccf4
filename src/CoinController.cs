using UnityEngine;

/// <summary>
/// A dropped coin, pooled under "Enemy": the player touching it collects its value.
/// </summary>
public class CoinController : MonoBehaviour
{
    public int value;

    public void Init(int aValue)
    {
        value = aValue;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            CoinManager.instance.TotalCoin += value;
            SoundManager.PlaySound("coin");
            MyPool.DespawnObj("Enemy", transform);
        }
    }
}

using UnityEngine;

/// <summary>
/// A bullet of the player's gun, pooled under "Bullet": flies along its up and hurts the first
/// enemy it meets with the gun's damage (twice that in Energy Mode).
/// </summary>
public class PlayerBullet : MonoBehaviour
{
    public float velocity = 10f;
    public float lifeTime = 3f;

    void OnEnable()
    {
        // A reused bullet restarts its life time.
        CancelInvoke();
        Invoke("Deactive", lifeTime);
    }

    void Update()
    {
        transform.position += transform.up * Time.deltaTime * velocity;
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "enemy")
        {
            TakeDamage(col.GetComponent<Enemy>());
            Deactive();
        }
    }

    protected void TakeDamage(Enemy enemy)
    {
        enemy.GetDamage(PlayerController.instance.GunData.damage * (PlayerController.instance.EnergyEffect ? 2 : 1));
    }

    protected void Deactive()
    {
        MyPool.DespawnObj("Bullet", transform);
    }
}

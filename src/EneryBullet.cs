/*
 * Player bullet variant that reacts only to enemy-tagged colliders, damaging the hit Enemy through
 * TakeDamage and then deactivating itself.
 */
using UnityEngine;

public class EneryBullet : PlayerBullet
{ 

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "enemy")
        {
            TakeDamage(col.GetComponent<Enemy>());
            Deactive();
        }
    }
}

/*
 * Enemy projectile that flies along its local up axis at velocity units per second. It ends on any
 * trigger except the up, left and right walls, damaging the player on contact, then returns to the
 * pool with an optional effect and sound.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public string effect;
    public string sound;
    public float damage;
    public float velocity;

    void Start()
    {
        damage = 1f;
    }
    // Update is called once per frame
    void Update()
    {
        Moving();
    }

    public virtual void Moving()
    {
        transform.position += transform.up * Time.deltaTime * velocity;
    }


    void Deactive()
    {
        if (gameObject.activeInHierarchy)
        {
            if (effect != string.Empty)
            {
                MyPool.SpawnObj("Bullet", effect, transform.position);
            }
            if (sound != string.Empty)
            {
                SoundManager.PlaySound(sound);
            }
            MyPool.DespawnObj("Bullet", transform);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Side and top walls let the bullet pass; the floor or any other collider ends it.
        if (col.tag == "up" || col.tag == "left" || col.tag == "right")
            return;

        Deactive();
        if (col.tag == "Player")
        {
            PlayerController.instance.GetDamage();
        }
    }
}

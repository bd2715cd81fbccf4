/*
 * Power-up pickup that gives its effect to PlayerController when the Player-tagged collider enters
 * its trigger, shows effects, and goes back to the "Effect" pool. Each activation despawns itself
 * after 10 seconds if not picked up. The static SpawnItem gets the prefab for a type from that
 * pool and tosses it with a random force.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public enum ITEM_TYPE
    {
        BULLET,
        ENERGY,
        SHIELD,
        HEALTH,
        SPEED,
        MAX
    }

    public ITEM_TYPE itemType;

    /// <summary>
    /// Only colliders tagged "Player" collect the item.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            OnGetItem();
        }
    }

    /// <summary>
    /// Any solid collision stops the item, ending the toss from SpawnItem.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D col)
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnGetItem()
    {
        switch (itemType)
        {
            case ITEM_TYPE.BULLET:
                PlayerController.instance.BulletEffect = true;
                MyPool.SpawnObj("Effect", "PickupExplodeYellow", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, CustomLocalization.Get("mega_fire"), new Color32(255, 227, 0, 255));
                GameManager.instance.SlowDown();
                break;
            case ITEM_TYPE.ENERGY:
                PlayerController.instance.EnergyEffect = true;
                MyPool.SpawnObj("Effect", "PickupExplodeBlue", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, CustomLocalization.Get("enery_mode"), new Color32(0, 223, 255, 255));
                GameManager.instance.SlowDown();
                break;
            case ITEM_TYPE.HEALTH:
                PlayerController.instance.AddHeart();
                MyPool.SpawnObj("Effect", "PickupExplodeGreen", transform.position, Quaternion.identity);
                MyPool.SpawnObj("Effect", "healthEff", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, CustomLocalization.Get("life_up"), new Color32(0, 255, 218, 255));
                break;
            case ITEM_TYPE.SHIELD:
                PlayerController.instance.IsShield = true;
                MyPool.SpawnObj("Effect", "PickupExplodePurple", transform.position, Quaternion.identity);
                break;
            // SPEED gives no effect; it only gets the shared Bubble effect and is despawned.
            case ITEM_TYPE.SPEED:
                break;
        }
        MyPool.SpawnObj("Effect", "Bubble", transform.position, Quaternion.identity);
        Deactive();
    }

    void OnEnable()
    {
        // A pooled object is enabled again on each reuse, so any pending Deactive from its last
        // use is cancelled before the new 10-second timer starts.
        CancelInvoke();
        Invoke("Deactive", 10);
    }

    void Deactive()
    {
        // The pool only receives the object while it is still active.
        if (this.gameObject.activeSelf)
        {
            MyPool.DespawnObj("Effect", transform);
        }
    }

    public static Transform SpawnItem(ITEM_TYPE aType, Vector3 position)
    {
        Transform result = null;
        string item = string.Empty;
        switch (aType)
        {
            case ITEM_TYPE.BULLET:
                item = "PowerupBullet";
                break;
            case ITEM_TYPE.ENERGY:
                item = "PowerupEnergy";
                break;
            case ITEM_TYPE.HEALTH:
                item = "PowerupHealth";
                break;
            case ITEM_TYPE.SHIELD:
                item = "PowerupShield";
                break;
            case ITEM_TYPE.SPEED:
                item = "PowerupSpeed";
                break;
        }
        // This check comes after the name lookup: in the "Endless" scene a HEALTH drop returns
        // null, so callers must allow for null.
        if (Application.loadedLevelName == "Endless" && aType == ITEM_TYPE.HEALTH)
        {
            return null;
        }
        result = MyPool.SpawnObj("Effect", item, position, Quaternion.identity);
        // Integer Random.Range leaves out its upper bound, so x falls in -150 to 149 and y in 0 to
        // 299.
        result.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-150, 150), UnityEngine.Random.Range(0, 300)));
        return result;
    }

    public static Transform SpawnItemRandom(Vector3 position)
    {
        // SPEED is the exclusive upper bound, so the result is BULLET, ENERGY, SHIELD or HEALTH.
        ITEM_TYPE type = (ITEM_TYPE)(UnityEngine.Random.Range(0, (int)ITEM_TYPE.SPEED));
        return SpawnItem(type, position);
    }
}

/*
 * Deals continuous damage to every enemy overlapping this object's 2D trigger. The trigger
 * callbacks add and remove Enemy components on objects tagged "enemy". Each frame, Update damages
 * the enemies that are still active, drops inactive ones, and empties the list once the collider
 * is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SawController : MonoBehaviour
{


    List<Enemy> enemyList;
    Collider2D col;
    float damage = 6f;
    // Use this for initialization
    void Start()
    {
        enemyList = new List<Enemy>();
        // The player's gun damage overrides the default of 6.
        damage = PlayerController.instance.GunData.damage;
        col = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].gameObject.activeInHierarchy == true)
            {
                // Scaling by deltaTime makes damage a per-second rate: 6 damage over a 0.02 s
                // frame deals 0.12.
                enemyList[i].GetDamageLaser(damage * Time.deltaTime);
            }
            else
            {
                enemyList.RemoveAt(i);
                // Stepping back keeps the element that shifted into slot i from being skipped.
                i--;
            }
        }
        if (col.enabled == false)
        {
            // Clearing the list means no enemy keeps taking damage while the saw's collider is
            // off.
            enemyList.Clear();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        print("enter " + col.name);
        if (col.tag == "enemy")
        {
            Enemy enemy = col.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemyList.Add(enemy);
            }
        }

    }
    void OnTriggerExit2D(Collider2D col)
    {
        print("exit " + col.name);

        if (col.tag == "enemy")
        {
            Enemy enemy = col.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemyList.Remove(enemy);
            }
        }
    }
}

/*
 * Bullet variant that ignores its own velocity and heading. It sinks at 2 units per second and
 * drifts toward the player's x at 1 unit per second, with no sideways drift once aligned.
 */
using UnityEngine;

public class EnemyBullet5 : EnemyBullet
{
    public override void Moving()
    {
        transform.position += Vector3.down * 2f * Time.deltaTime;
        if (PlayerController.instance.transform.position.x < transform.position.x)
        {
            transform.position += Vector3.left * 1f * Time.deltaTime;
        }
        else if (PlayerController.instance.transform.position.x > transform.position.x)
        {
            transform.position += Vector3.right * 1f * Time.deltaTime;
        }
    }

}

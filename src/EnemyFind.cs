/*
 * Homing steering for an object. For timeTrace seconds after enabling (100 if left at -1), it
 * keeps a target from the shared Enemy.listEnemy and turns its z rotation toward it at rotation
 * degrees per second. The nearest enemy is chosen only when there is no target or the old one is
 * inactive, so a target is kept even if another enemy comes closer.
 */
using UnityEngine;

public class EnemyFind : MonoBehaviour
{
    Enemy target;
    public float rotation = 180;
    public float timeTrace = -1;
    private float timeCount = -1;

    private void OnEnable()
    {
        if(timeTrace != -1)
        {
            timeCount = timeTrace;
        }
        else
        {
            timeCount = 100;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(timeCount > 0)
        {
            timeCount -= Time.deltaTime;

            FindEnemy();
            if (target != null && target.gameObject.activeInHierarchy)
            {
                // Angle from Constant.GetAngle minus 90 and the current z rotation, wrapped into
                // (-180, 180] so the object turns the short way: a raw 270 becomes -90 and rotates
                // negatively.
                var angle = Constant.GetAngle(transform.position, target.transform.position) - 90 - transform.eulerAngles.z;

                while (angle < -180) angle += 360;
                if (angle > 180) angle -= 360;

                if (angle > 0)
                {
                    transform.eulerAngles += Vector3.forward * Time.deltaTime * rotation;
                }
                else if (angle < 0)
                {
                    transform.eulerAngles -= Vector3.forward * Time.deltaTime * rotation;
                }
            }
        }
        
    }

    void FindEnemy()
    {
        if(target == null || !target.gameObject.activeInHierarchy)
        {
            if (Enemy.listEnemy == null) return;
            float disMin = 1000;
            for (int i = 0; i < Enemy.listEnemy.Count; i++)
            {
                var dis = Vector2.Distance(transform.position, Enemy.listEnemy[i].transform.position);
                if(dis < disMin)
                {
                    disMin = dis;
                    target = Enemy.listEnemy[i];
                }
            }
        }
    }
}

/*
 * Large linear enemy that adds a split to the particle effect on death: two medium LINEAR enemies
 * spawn 0.2 units to either side, and the left one moves left while the right one moves right.
 */
using UnityEngine;

public class EnemyLinearBig : EnemyLinear
{
    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
    }

    public override void DeathEffect()
    {
        var eff = MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));

        // ActiveMove after Init gives each child horizontal speed, since Init leaves it at zero.
        Transform obj = MyPool.SpawnObj("Enemy", Enemy.TYPE.LINEAR.ToString(), transform.position + Vector3.right * 0.2f);
        obj.GetComponent<Enemy>().Init(SIZE.MEDIUM, DIRECTION.RIGHT);
        obj.GetComponent<Enemy>().ActiveMove();

        obj = MyPool.SpawnObj("Enemy", Enemy.TYPE.LINEAR.ToString(), transform.position - Vector3.right * 0.2f);
        obj.GetComponent<Enemy>().Init(SIZE.MEDIUM, DIRECTION.LEFT);
        obj.GetComponent<Enemy>().ActiveMove();
    }


}

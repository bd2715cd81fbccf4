using UnityEngine;

/// <summary>
/// The bouncing enemy (NORMAL) and the spawner's small ones: smaller sizes bounce lower.
/// </summary>
public class NormalEnemy : Enemy
{
    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        // GIANT 1.6 down to SMALL 0.55.
        transform.localScale = Vector3.one * (1.6f - 0.35f * (int)pSize);
        bounceForce = 12f - (int)pSize;
        velocity = 2f;
    }

    public override void OnDeath()
    {
        base.OnDeath();
        DeathEffect();
    }

    public virtual void DeathEffect()
    {
        var eff = MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(120, 40, 160, 255), new Color32(230, 120, 255, 255));
    }
}

/*
 * Enemy that moves in straight diagonal lines instead of bouncing. v_y holds the vertical sign,
 * and each frame AI reasserts the velocity as currentVelocity horizontally and (velocity + 2) *
 * v_y vertically, which is 5 units per second with velocity 3. Landing or JumpSpawn sends it
 * upward, the top sends it down, and side walls reverse its horizontal direction. The collider
 * starts off and returns after a second or on ActiveMove, and death spawns a coloured particle
 * effect.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class EnemyLinear : Enemy
{ 
    int v_y;
    /// <summary>
    /// Starts falling at 5 with no horizontal speed until ActiveMove. CancelInvoke drops an
    /// EnableCollider still pending from the object's previous pooled use before a fresh one is
    /// scheduled.
    /// </summary>
    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        transform.localScale = new Vector3(1, 1, 1);
        velocity = 3f;
        rigid.velocity = Vector2.down * 5f;
        CancelInvoke("EnableCollider");
        GetComponent<Collider2D>().enabled = false;
        Invoke("EnableCollider", 1f);

        currentVelocity = 0;
        v_y = -1;
    }

    /// <summary>
    /// Only turns the vertical direction upward; the next AI frame applies it.
    /// </summary>
    public override void JumpSpawn()
    {
        v_y = 1;
    }

    public void EnableCollider()
    {
        GetComponent<Collider2D>().enabled = true;

    }

    public override void ActiveMove()
    {
        switch (Direction)
        {
            case DIRECTION.LEFT:
                currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT:
                currentVelocity = velocity;
                break;
        }

        if (!GetComponent<Collider2D>().enabled)
        {
            EnableCollider();
        }

        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
    }

    public override void AI()
    {
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
    }

    public override void OnDeath()
    {
        base.OnDeath();
        DeathEffect();
    }

    public virtual void DeathEffect()
    {
        var eff = MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));
    }
    public override void OnHitGround()
    {
        v_y = 1;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
    }

    /// <summary>
    /// Keeps pushing the enemy upward while it rests on the floor, so it can't stay grounded.
    /// </summary>
    void OnCollisionStay2D(Collision2D collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "down")
        {
            OnHitGround();
        }
    }

    public override void OnHitLeft()
    {
        Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
    }

    public override void OnHitRight()
    {
        Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        base.OnTriggerEnter2D(col);

        if(col.tag == "up")
        {
            v_y = -1;
            ActiveMove();
            rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;
        }
    }

    public override void OnHitUp()
    {
        v_y = -1;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2) * v_y;

    }
}

/*
 * Flying enemy driven by a small state machine. On Init it rises to y 1.4 in state NONE. It then
 * patrols sideways in IDLE, bouncing off the side walls. Each time the random timer runs out it
 * enters ATTACK, fires one bullet a second later and returns to IDLE after two seconds.
 */
using UnityEngine;
/// <summary>
/// Enemy di chuyển chủ động
/// </summary>
public class SquidEnemy : Enemy
{
    public Transform attackPoint;
    private float attackTime = 7f;
    private float timeCount;
    public enum STATE { NONE, IDLE, ATTACK, ATTACk_DONE, DIE }

    private STATE state;

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        velocity = 1.5f;
        state = STATE.NONE;
        if (anim != null)
        {
            anim.Play("bay");
        }
        // This replaces the field's initial 7, so the first attack comes 2 to 3 seconds into IDLE.
        attackTime = Random.Range(2f, 3f);
        timeCount = 0;

        // The collider is enabled and IDLE entered only when the rise ends, so during the rise the
        // squid can't be hit and AI doesn't move it.
        LeanTween.moveY(gameObject, 1.4f, 1).setOnComplete(() =>
        {
            ActiveMove();
            GetComponent<Collider2D>().enabled = true;
            state = STATE.IDLE;
        });
        // Clears any Attack or ReturnIdle still scheduled from before this Init.
        CancelInvoke();
    }

    public override void OnHitGround()
    {
        anim.Play("attacked");
        // State is left as it is, and ReturnIdle resets it to IDLE with a fresh timer after one
        // second.
        Invoke("ReturnIdle", 1);
    }

    public void ReturnIdle()
    {
        state = STATE.IDLE;
        timeCount = 0;
        anim.Play("bay");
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
        LeanTween.cancel(gameObject);
    }

    public override void OnHitLeft()
    {
        Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
    }

    public override void OnHitRight()
    {
        Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
    }

    public override void AI()
    {
        base.AI();
        if (state == STATE.IDLE)
        {
            timeCount += Time.deltaTime;
            // For example, with attackTime 2.5 the attack starts after 2.5 s, the bullet spawns 1
            // s later and IDLE resumes just after 2 s more.
            if (timeCount >= attackTime)
            {
                state = STATE.ATTACK;
                anim.Play("prepare_attack");
                timeCount = 0;
                Invoke("Attack", 1);
            }
            // Only IDLE moves the squid, at 1.5 units per second.
            transform.position += new Vector3(currentVelocity, 0) * Time.deltaTime;
        }
        else if (state == STATE.ATTACK)
        {
            timeCount += Time.deltaTime;
            if (timeCount > 2)
            {
                anim.Play("bay");
                state = STATE.IDLE;
                timeCount = 0;
            }
        }

    }

    public void Attack()
    {
        MyPool.SpawnObj("Bullet", "EnemyBul5", attackPoint.position, Quaternion.identity);
    }

    public override void OnDeath()
    {
        base.OnDeath();
        Transform eff = MyPool.SpawnObj("Effect", "BatEff", ice.transform.position, Quaternion.identity);

        eff = MyPool.SpawnObj("Effect", "RocksNormal", ice.transform.position, Quaternion.identity);
        // Only the rocks effect is recolored.
        eff.GetComponent<ParticleColor>().InitColor(new Color32(179, 27, 15, 255), new Color32(220, 145, 75, 255));
    }

}

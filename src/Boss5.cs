/*
 * Drives a boss through a repeating three-phase attack cycle: jumping at the player's position,
 * firing paired homing missiles, then a scripted run of a tornado, hovering bullet fans and
 * falling rows of bullets. AI dispatches on the private state field and advances the shared timers
 * attackTime and timeAttack1. The third phase is run by the Attack3 coroutine, which sets the step
 * counter that AI reads each frame to choose what to do. OnHitGround and Jump toggle isGround,
 * which gates the first phase's jump timer and its exit. When Attack3 ends it resets the counters
 * and returns to ATTACK1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Boss5 : Enemy
{
    public GameObject trail;
    /// <summary>
    /// Set true by OnHitGround and false by Jump; ATTACK1 counts its jump delay only while this is
    /// true and may leave for ATTACK2 only on the ground.
    /// </summary>
    private bool isGround;
    /// <summary>
    /// Per-phase repeat timer: the jump delay in ATTACK1, the missile interval in ATTACK2 and the
    /// boom interval in step 3 of ATTACK3; every phase change zeroes it.
    /// </summary>
    private float attackTime;
    private STATE state;
    /// <summary>
    /// X the boss is pulled toward while airborne; ATTACK1 records the player's x at each jump,
    /// while Attack3 sets it to 0 so the jump after the tornado drifts toward x = 0.
    /// </summary>
    private float playerPosX;
    /// <summary>
    /// Lerp rate per second for the airborne pull; with vX = 3 at 60 fps each frame closes 3 × 1/60
    /// = 5 % of the remaining gap.
    /// </summary>
    public float vX;
    /// <summary>
    /// OnChangeState runs only on a real change and only through this setter; Init and AI write the
    /// field directly, so only Attack3's return to ATTACK1 goes through here.
    /// </summary>
    public STATE State
    {
        get { return state; }
        set
        {
            if(state != value)
            {
                state = value;
                OnChangeState();
            }
        }
    }
    public enum STATE
    {
        DIE,
        ATTACK1,
        ATTACK2,
        IDLE,
        ATTACK3,
    }
    /// <summary>
    /// Starts the cycle in ATTACK1 by writing the field directly, and hands this boss to the health
    /// bar, which takes the current Heart as its full value.
    /// </summary>
    public override void Init(SIZE pSize, Enemy.DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);

        bounceForce = 12;


        velocity = 0;
        if(anim != null)
        {
            anim.Play("len");
        }
        freezeTime = 1f;
        BossHealthBar.instance.Init(this);
        state = STATE.ATTACK1;
    }

    /// <summary>
    /// Landing stops all motion and sets isGround, which restarts ATTACK1's 0.5 s jump countdown;
    /// the impact effect is placed at a fixed y of -2.77 under the boss's x.
    /// </summary>
    public override void OnHitGround()
    {
        if (anim != null)
        {
            anim.Play("chamdat");
        }
        MyPool.SpawnObj("Effect", "GroundHit1", new Vector3(transform.position.x, -2.77f, 0), Quaternion.Euler(0, 0, 0));
        ShakeCamera.instance.DoShakeSmall();
        rigid.velocity = Vector2.zero;

        if (groundSound != string.Empty)
        {
            SoundManager.PlaySound(groundSound);
        }
        isGround = true;
    }

    /// <summary>
    /// Shows the trail for 0.3 s; Invoke finds DeactiveTrail by its name string, so renaming that
    /// method silently stops the trail from hiding.
    /// </summary>
    public override void Jump()
    {
        base.Jump();
        isGround = false;
        anim.Play("len");
        trail.SetActive(true);
        Invoke("DeactiveTrail", 0.3f);
    }

    void Jump1()
    {
        anim.Play("len2");
        Jump();
    }

    void DeactiveTrail()
    {
        trail.SetActive(false);
    }

    /// <summary>
    /// Horizontal speed takes its sign from Direction and is combined with a fixed upward speed of
    /// 6; a direction other than LEFT or RIGHT keeps the previous currentVelocity.
    /// </summary>
    public override void ActiveMove()
    {
        switch (Direction)
        {
            case DIRECTION.LEFT:
                {
                    currentVelocity = -velocity;
                }
                break;
            case DIRECTION.RIGHT:
                {
                    currentVelocity = velocity;
                }
                break;
        }
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * 6;
    }

    protected override void OnGetDamage()
    {
        ChangeColor();
    }

    private LTDescr des;
    /// <summary>
    /// Flashes the model red for 0.1 s, then back to white over 0.1 s; cancelling the stored tween
    /// lets rapid hits restart the flash, though only the red tween is kept in des.
    /// </summary>
    void ChangeColor()
    {
        if(des != null)
        {
            LeanTween.cancel(des.id);
        }
        des = LeanTween.color(model.gameObject, Color.red, 0.1f).setOnComplete(() =>
          {
              LeanTween.color(model.gameObject, Color.white, 0.1f);
          });
    }

    protected override void OnGetDamageLaser()
    {
        base.OnGetDamageLaser();

    }

    public override void OnDeath()
    {
        base.OnDeath();
        DeathEffect();
    }

    void OnChangeState()
    {
       
    }

    public override void OnFreeze()
    {
        base.OnFreeze();
    }



    public float velocityHit = 3;


    /// <summary>
    /// Shown during Attack3; while it is active, AI slides it along x at vTornedo units per second.
    /// </summary>
    public GameObject tornedo;
    /// <summary>
    /// Spawn points used in pairs by the hover volleys, so the array needs at least two entries.
    /// </summary>
    public Transform[] attackPoint;
    /// <summary>
    /// Timeline of ATTACK3: step 0 summons the tornado and jumps, step 1 rises and flips, step 2
    /// fires double fans at the centre, x = -3 and x = 3, step 3 drops bullet rows for 5 s, step 4
    /// waits 3 s, then the boss descends and gravity returns. Each while (IsFreeze) loop holds the
    /// timeline while the boss is frozen.
    /// </summary>
    private IEnumerator Attack3()
    {
        step = 0;
        yield return new WaitForSeconds(1);
        anim.Play("xoay");
        yield return new WaitForSeconds(0.5f);
        // A speed of 0 keeps the tornado in place for its first 0.5 s; then it travels at 5 units
        // per second toward the side the player was on.
        vTornedo = 0;
        tornedo.SetActive(true);
        tornedo.transform.localPosition = Vector3.up * -1.6f;
        yield return new WaitForSeconds(0.5f);
        if(PlayerController.instance.transform.position.x < transform.position.x)
        {
            vTornedo = -5;
        }
        else
        {
            vTornedo = 5;
        }

        anim.Play("xuong");
        yield return new WaitForSeconds(1.5f);
        tornedo.SetActive(false);

        Jump();
        // With the target at 0, AI's step 0 branch pulls the airborne boss toward x = 0 during the
        // next 2.5 s.
        playerPosX = 0;

        yield return new WaitForSeconds(2.5f);
        step = 1;
        rigid.velocity = Vector2.zero;
        // Zero gravity keeps the boss wherever the tweens place it during the hover; it is set
        // back to 1.5 at the end.
        rigid.gravityScale = 0;

        anim.Play("xuong");
        // Tweens the boss to (0, 1.3) and turns it 180 degrees, so it hangs upside down for the
        // fan volleys.
        LeanTween.move(gameObject, Vector3.up * 1.3f, 0.5f);
        LeanTween.rotate(gameObject, Vector3.forward*180, 0.5f);
        yield return new WaitForSeconds(1f);
        while (IsFreeze)
            yield return null;
        step = 2;

        // Each volley is two fans per point fired 0.1 s apart, so 36 bullets.
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);
        yield return new WaitForSeconds(0.1f);
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);

        yield return new WaitForSeconds(0.5f);
        LeanTween.moveX(gameObject, -3, 0.5f);
        yield return new WaitForSeconds(1);
        while (IsFreeze)
            yield return null;
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);
        yield return new WaitForSeconds(0.1f);
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);

        yield return new WaitForSeconds(0.5f);
        LeanTween.moveX(gameObject, 3, 1);
        yield return new WaitForSeconds(1.5f);
        while (IsFreeze)
            yield return null;
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);
        yield return new WaitForSeconds(0.1f);
        Attack(attackPoint[0].position);
        Attack(attackPoint[1].position);

        yield return new WaitForSeconds(0.5f);
        LeanTween.moveX(gameObject, 0, 0.5f);
        yield return new WaitForSeconds(0.7f);
        while (IsFreeze)
            yield return null;
        anim.Play("tancong");
        step = 3;
        yield return new WaitForSeconds(5f);
        while (IsFreeze)
            yield return null;
        step = 4;
        yield return new WaitForSeconds(3f);
        while (IsFreeze)
            yield return null;
        anim.Play("xuong");
        // cancelAll stops every running LeanTween tween, not only this boss's, before the descent
        // tweens start.
        LeanTween.cancelAll();
        LeanTween.move(gameObject, Vector3.up * -0.8f, 0.5f);
        LeanTween.rotate(gameObject, Vector3.zero, 0.5f);
        yield return new WaitForSeconds(1.5f);

        while (IsFreeze)
            yield return null;
        rigid.velocity = Vector2.zero;
        rigid.gravityScale = 1.5f;
        // Returning through the property runs OnChangeState; timeAttack1 is zeroed again because
        // ShootBoom left it at 0 or 1.
        State = STATE.ATTACK1;
        step = 0;
        attackTime = 0;
        timeAttack1 = 0;
    }

    /// <summary>
    /// Spawns nine bullets rotated 90, 110, … 250 degrees about z, a 160-degree fan.
    /// </summary>
    public void Attack(Vector3 pos)
    {
        for (int i = 0; i < 9; i++)
        {
            MyPool.SpawnObj("Bullet", "EnemyBul4", pos, Quaternion.Euler(Vector3.forward * (90 + i * 20)));
        }
    }

    private float timeAttack1;
    /// <summary>
    /// Runs the base AI first, then the current phase's per-frame work.
    /// </summary>
    public override void AI()
    {
        base.AI();
        switch (state)
        {
            case STATE.ATTACK1:
                {
                    if (isGround)
                    {
                        attackTime += Time.deltaTime;
                        if (attackTime > 0.5f)
                        {
                            Jump();
                            playerPosX = PlayerController.instance.transform.position.x;
                            attackTime = 0;
                        }
                    }
                    else
                    {
                        float tX = rigid.position.x;
                        // Pulls x toward playerPosX by a fraction vX × deltaTime of the gap each
                        // frame, leaving y to physics.
                        tX = Mathf.Lerp(tX, playerPosX, vX * Time.deltaTime);
                        rigid.position = new Vector2(tX, rigid.position.y);
                    }
                    timeAttack1 += Time.deltaTime;
                    // After 10 s the switch waits for a landing, so the missiles never start
                    // mid-jump.
                    if(timeAttack1 >= 10 && isGround)
                    {
                        timeAttack1 = 0;
                        state = STATE.ATTACK2;
                        attackTime = 0;
                    }
                }
                break;
            case STATE.ATTACK2:
                {
                    attackTime += Time.deltaTime;
                    if (attackTime > 0.5f)
                    {
                        // Subtracting rather than zeroing keeps the leftover time, so over 7 s
                        // about 14 volleys, 28 missiles, are fired.
                        attackTime -= 0.5f;
                        StartCoroutine(FireMissile(1));
                        StartCoroutine(FireMissile(-1));
                        SoundManager.PlaySound("rocket");
                    }

                    timeAttack1 += Time.deltaTime;
                    if (timeAttack1 >= 7)
                    {
                        timeAttack1 = 0;
                        // ATTACK3 begins with timeAttack1 at 0, which ShootBoom then uses as its
                        // row toggle.
                        state = STATE.ATTACK3;
                        attackTime = 0;
                        StartCoroutine(Attack3());
                    }
                }
                break;
            case STATE.ATTACK3:
                {
                    // Only step 0 while airborne homes in, and only step 3 drops bullet rows, one
                    // every 0.6 s, about 8 over its 5 s.
                    if (step == 0 && !isGround)
                    {
                        float tX = rigid.position.x;
                        tX = Mathf.Lerp(tX, playerPosX, vX * Time.deltaTime);
                        rigid.position = new Vector2(tX, rigid.position.y);
                    }
                    else if (step == 3)
                    {
                        attackTime += Time.deltaTime;
                        if(attackTime > 0.6f)
                        {
                            attackTime -= 0.6f;
                            ShootBoom();
                        }
                    }
                    if(tornedo.activeInHierarchy)
                    {
                        tornedo.transform.position += Vector3.right * vTornedo * Time.deltaTime;
                    }
                }
                break;
        }
    }
    private float vTornedo;
    private int step;
    /// <summary>
    /// Reuses timeAttack1 as a 0/1 toggle so alternate rows shift by half the 1.2 spacing: with the
    /// toggle at 1, p starts at -8.8 and bullets fall at x = -7.6, -6.4 and so on; at 0 they start
    /// at -8.2. Each row stops once p reaches 7.4 before its step, all at y = 4.5 and rotated 180
    /// degrees.
    /// </summary>
    void ShootBoom()
    {
        ShakeCamera.instance.DoShakeSmall();

        if(timeAttack1 == 0)
        {
            timeAttack1 = 1;
        }
        else
        {
            timeAttack1 = 0;
        }

        float p = -9.4f + timeAttack1 * 0.6f;
        while(p < 7.4f)
        {
            p += 1.2f;
            MyPool.SpawnObj("Bullet", "EnemyBul4", Vector3.up * 4.5f + Vector3.right*p, Quaternion.Euler(Vector3.forward*180));
        }

        if (groundSound != string.Empty)
        {
            SoundManager.PlaySound(groundSound);
        }
    }

    /// <summary>
    /// Spawns a missile 0.5 units to the left or right (index -1 or 1), strips any PlayerFind it
    /// already has, then after 0.5 s attaches a new one with rotation 180 and timeTrace 1.2.
    /// </summary>
    private IEnumerator FireMissile(int index)
    {
        Transform aBul = MyPool.SpawnObj("Bullet", "EnemyBul2", transform.position + new Vector3(0.5f * index, 0, 0), Quaternion.identity);
        PlayerFind find = aBul.GetComponent<PlayerFind>();
        if (find != null)
        {
            Destroy(find);
        }
        yield return new WaitForSeconds(0.5f);
        find = aBul.gameObject.AddComponent<PlayerFind>();
        find.rotation = 180;
        find.timeTrace = 1.2f;
    }



    void Shoot()
    {
    }

    public virtual void DeathEffect()
    {
        Transform aDieBullet = MyPool.SpawnObj("Effect", "Enemy1Die", transform.position, Quaternion.identity);
        aDieBullet.localScale = transform.localScale;
        aDieBullet.GetComponent<Animator>().Play("enemy1_die");
    }

    public override void SpawnMoney()
    {
        // Integer division: a value of 100 gives 6 coins and any value under 15 gives none; each
        // coin gets a random 10 to 19.
        int number = value / 15;
        for (int i = 0; i < number; i++)
        {
            Transform coin = MyPool.SpawnObj("Enemy", "Coin", transform.position, Quaternion.identity);
            coin.GetComponent<CoinController>().Init(Random.Range(10, 20));
        }
    }
}

/*
 * Base behaviour for the game's bouncing enemies. Init loads health, coin value and score from
 * EnemyDataConstant for the type and size, registers the enemy in the shared static listEnemy and
 * enables its collider after a delay. Collisions with tagged walls go to the overridable
 * OnHitGround, OnHitLeft, OnHitRight and OnHitUp hooks, which set rigidbody velocity from
 * velocity, currentVelocity and bounceForce. Update runs AI each frame unless the enemy is frozen.
 * Hits arrive through GetDamage or GetDamageLaser, and when health reaches zero OnDeath pools the
 * object, awards score, may drop an item and coins, and removes the enemy from listEnemy.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using MPUIKIT;

/// <summary>
/// Cũng là enemy thui làm nhưng nhiều khi hơi đặc biệt thì tạo classs mới
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Shared by all enemies and created lazily by AddToList or RemoveToList, so it stays null
    /// until one of them runs; readers such as EnemyFind check for null.
    /// </summary>
    public static List<Enemy> listEnemy = null;
    /// <summary>
    /// Incremented once per OnDeath and never reset here.
    /// </summary>
    public static int totalKill;
    /// <summary>
    /// Live-enemy counter: Init adds one and OnDeath subtracts one.
    /// </summary>
    public static int count;
    public enum TYPE
    {
        NORMAL, SHOOTING,
        LINEAR, LINEAR_BIG, BAT, BEE, BUG, SMALL_BLUE, SMALL_YELLOW, SMALL_RED, SMALL_PUP, SPAWNER,
        BOSS1, BOSS2, BOSS3, BOSS4, BOSS5, WORM, SQUID,
        ITEM_RAMDOM, ITEM_HEART, ITEM_ENERGY, ITEM_SHIELD, ITEM_BULLET
    }
    public enum SIZE
    {
        GIANT, LARGE, MEDIUM, SMALL
    }
    public enum DIRECTION
    {
        NONE, LEFT, RIGHT
    }

    public Rigidbody2D rigid;

    public Transform model;
    /// <summary>
    /// Signed horizontal speed used by Jump, negative meaning leftward; it is re-derived from
    /// velocity and direction on landing, on wall hits and in ActiveMove.
    /// </summary>
    protected float currentVelocity;
    /// <summary>
    /// Unsigned horizontal speed; bounceForce below is the upward speed of each jump. The base
    /// class never assigns either, so both stay zero unless a subclass sets them.
    /// </summary>
    protected float velocity;
    protected float bounceForce;
    protected float heart;

    public int baseScore;

    public Animator anim;

    public GameObject ice;

    /// <summary>
    /// Coin value from the data table; SpawnMoney overwrites it with the randomised, bonus-adjusted
    /// amount.
    /// </summary>
    public int value;

    private bool isFreeze;

    /// <summary>
    /// Velocity captured when freezing and put back on thaw, so the enemy resumes its previous
    /// motion.
    /// </summary>
    private Vector2 freezeVelocity = Vector2.zero;
    protected float freezeTime = 3f;
    private float freezeAnimSpeed;

    public bool isBoss = false;

    #region manage sound
    [SerializeField] public string groundSound;
    [SerializeField] public string hitSound;
    [SerializeField] public string deathSound;
    #endregion

    public TYPE type;

    public SIZE size;

    DIRECTION direction;

    /// <summary>
    /// Skips duplicates, so calling Init again on a pooled enemy keeps a single entry.
    /// </summary>
    public static void AddToList(Enemy aEnemy)
    {
        if (listEnemy == null)
        {
            listEnemy = new List<Enemy>();
        }

        if (!listEnemy.Contains(aEnemy))
        {
            listEnemy.Add(aEnemy);
        }
    }

    public static void RemoveToList(Enemy aEnemy)
    {
        if (listEnemy == null)
        {
            listEnemy = new List<Enemy>();
        }

        if (listEnemy.Contains(aEnemy))
        {
            listEnemy.Remove(aEnemy);
        }
    }

    public float Heart { get { return heart; } }

    public bool IsFreeze
    {
        get
        {
            return isFreeze;
        }

        set
        {
            // Only a real change does anything, so assigning the current value again neither
            // re-captures velocity nor schedules another thaw.
            if (isFreeze != value)
            {
                isFreeze = value;
                if (isFreeze)
                {
                    // Kinematic with zero velocity holds the body in place; the animator speed is
                    // saved so OnDefreeze can restore it.
                    freezeVelocity = rigid.velocity;

                    rigid.velocity = Vector3.zero;
                    rigid.isKinematic = true;
                    var anim = GetComponent<Animator>();
                    if (anim != null)
                    {
                        freezeAnimSpeed = anim.speed;
                        anim.speed = 0;
                    }

                    OnFreeze();
                }
                else
                {
                    // The animator speed is restored in OnDefreeze, not here, so setting IsFreeze
                    // false directly leaves a zero-speed animator.
                    rigid.isKinematic = false;
                    rigid.velocity = freezeVelocity;
                }
                // The ice overlay is shown exactly while frozen.
                ice.SetActive(isFreeze);
            }
        }
    }

    public virtual void OnFreeze()
    {
        // Schedules the thaw after freezeTime seconds, 3 by default; subclasses may override to
        // change it.
        Invoke("OnDefreeze", freezeTime);
    }
    /// <summary>
    /// Runs from the Invoke in OnFreeze: unfreezes first, then restores the saved animator speed.
    /// </summary>
    public virtual void OnDefreeze()
    {
        IsFreeze = false;
        var anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.speed = freezeAnimSpeed;
        }
    }

    public DIRECTION Direction
    {
        get { return direction; }
        set
        {
            direction = value;
            // Only LEFT keeps the model unrotated; RIGHT and NONE both turn it 180 degrees about
            // y.
            if (direction == DIRECTION.LEFT)
            {
                model.eulerAngles = Vector3.zero;
            }
            else
            {
                model.eulerAngles = Vector3.up * 180;
            }
        }
    }

    /// <summary>
    /// Health, coin value and score come from the table for this type and the given size. The
    /// collider is switched on 0.2 s later in Map4 or Endless and 0.6 s later elsewhere. Setting
    /// IsFreeze to false clears a freeze left from the object's previous pooled use and does
    /// nothing otherwise.
    /// </summary>
    public virtual void Init(SIZE pSize, DIRECTION pDirect)
    {
        size = pSize;
        Direction = pDirect;
        count++;
        EnemyDataConstant data = EnemyDataConstant.GetData(type, pSize);
        heart = data.health;
        value = data.coinDrop;
        baseScore = data.score;
        IsFreeze = false;
        if (Application.loadedLevelName == "Map4" || Application.loadedLevelName == "Endless")
            Invoke("ActiveCollider", 0.2f);
        else
            Invoke("ActiveCollider", 0.6f);

        AddToList(this);
    }
    void ActiveCollider()
    {
        GetComponent<Collider2D>().enabled = true;
    }

    private void Update()
    {
        // A frozen enemy runs no AI.
        if (!IsFreeze)
            AI();
    }
    public virtual void AI()
    {
        // Passes the current vertical speed into the animator float y each frame.
        if (anim != null && anim.gameObject.activeInHierarchy)
            anim.SetFloat("y", rigid.velocity.y);
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        // Tags name the wall touched. On the floor, horizontal speed is re-derived from direction
        // before OnHitGround (velocity 2 facing LEFT gives -2); with NONE, currentVelocity keeps
        // its old value.
        if (col.gameObject.tag == "down")
        {
            switch (direction)
            {
                case DIRECTION.LEFT:
                    currentVelocity = -velocity;
                    break;
                case DIRECTION.RIGHT:
                    currentVelocity = velocity;
                    break;
            }
            OnHitGround();
        }
        else if (col.gameObject.tag == "left")
        {
            OnHitLeft();
        }
        else if (col.gameObject.tag == "right")
        {
            OnHitRight();
        }
        // This check stands apart from the chain above, but the tags exclude each other, so at
        // most one hook runs per contact.
        if(col.gameObject.tag == "up")
        {
           OnHitUp();
        }
    }

    public virtual void OnHitUp()
    {

    }

    /// <summary>
    /// Default landing: plays tiepdat, bounces through Jump using the currentVelocity just set in
    /// OnCollisionEnter2D, and plays groundSound if one is named.
    /// </summary>
    public virtual void OnHitGround()
    {
        if (anim != null)
        {
            anim.Play("tiepdat");
          
        }
        Jump();
        if (groundSound != string.Empty)
        {
            SoundManager.PlaySound(groundSound);
        }

    }

    public virtual void Jump()
    {
        // For example, currentVelocity -2 and bounceForce 8 give velocity (-2, 8).
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * bounceForce;
    }

    /// <summary>
    /// Same as a landing bounce but without animation or sound, and it takes horizontal speed from
    /// direction first.
    /// </summary>
    public virtual void JumpSpawn()
    {
        switch (direction)
        {
            case DIRECTION.LEFT:
                currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT:
                currentVelocity = velocity;
                break;
        }
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * bounceForce;
    }

    /// <summary>
    /// Touching the left wall turns the enemy right and keeps its vertical speed.
    /// </summary>
    public virtual void OnHitLeft()
    {
        Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
        rigid.velocity = new Vector2(velocity, rigid.velocity.y);
    }

    public virtual void OnHitRight()
    {
        Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
        rigid.velocity = new Vector2(-velocity, rigid.velocity.y);
    }

    /// <summary>
    /// Launches in the facing direction with a fixed upward speed of 3 instead of bounceForce.
    /// </summary>
    public virtual void ActiveMove()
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
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * 3f;
    }

    public virtual void GetDamage(float damage)
    {
        // An enemy already at zero health ignores further hits, so OnDeath runs once per life.
        if (heart <= 0) return;
        if (PlayerController.instance.Data.abilityType == "DOUBLE DAMAGE")
        {
            // Chance in hundredths of a percent: abilityRate 0.15 gives a threshold of 1500, so
            // draws 0 to 1499 (15%) double the damage.
            int random = Random.Range(0, 10000);
            if (random < 10000f * PlayerController.instance.Data.abilityRate)
            {
                damage *= 2;
                PoolText.instance.SpawnTextNoti(transform.position + Vector3.up * 1f, "x2 " + CustomLocalization.Get("damage"), new Color32(0, 255, 223, 255));
            }
        }
        else if (PlayerController.instance.Data.abilityType == "CRITICAL" && !isBoss)
        {
            int random = Random.Range(0, 10000);
            if (random < 10000f * PlayerController.instance.Data.abilityRate)
            {
                heart = 0;
                PoolText.instance.SpawnTextNoti(transform.position + Vector3.up * 1f, CustomLocalization.Get("critical"), new Color32(255, 195, 0, 255));
            }
        }
        // Every hit on an unfrozen enemy counts toward the special button, including the killing
        // hit.
        if (!IsFreeze)
            BtSpecial.instance.AddKill();
        heart -= damage;
        if (heart <= 0)
        {
            OnDeath();
        }
        else
        {
            // The hit reaction is skipped while the animator is in prepare_attack or attack, so
            // those animations are not interrupted.
            if (anim != null)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("attack"))
                    {
                        OnGetDamage();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Plays the hit animation and hitSound; it uses anim directly, and GetDamage only calls it
    /// after checking anim for null.
    /// </summary>
    protected virtual void OnGetDamage()
    {
        anim.Play("trung don");
        if (hitSound != string.Empty)
        {
            SoundManager.PlaySound(hitSound);
        }

    }

    /// <summary>
    /// Laser damage skips the player's ability modifiers and the kill counter. The hit animation
    /// has the same attack-state guard, but OnGetDamageLaser runs on every non-lethal hit.
    /// </summary>
    public virtual void GetDamageLaser(float damage)
    {
        if (heart <= 0) return;
        heart -= damage;

        if (heart <= 0)
        {
            OnDeath();
        }
        else
        {
            if (anim != null)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("attack"))
                    {
                        anim.Play("trung don");
                    }
                }
            }
            OnGetDamageLaser();

        }
    }
    protected virtual void OnGetDamageLaser()
    {

    }

    /// <summary>
    /// The object is returned to the pool first, and its transform.position is still read
    /// afterwards for the combo, score text, item and coins.
    /// </summary>
    public virtual void OnDeath()
    {
        count--;
        MissionBar.KILL_COUNT++;
        totalKill++;
        MyPool.DespawnObj("Enemy", transform);
        Combo.instance.AddCombo(transform.position);
        AddScore();

        // canDropItem is a one-shot flag on GameManager: the first enemy to die after it is set
        // drops the item and clears the flag. An item type of MAX means a random item.
        if (GameManager.instance.canDropItem)
        {
            GameManager.instance.canDropItem = false;
            if (GameManager.instance.itemType == DropItem.ITEM_TYPE.MAX)
                DropItem.SpawnItemRandom(transform.position);
            else
                DropItem.SpawnItem(GameManager.instance.itemType, transform.position);
        }
        SpawnMoney();
        if (deathSound != string.Empty)
        {
            SoundManager.PlaySound(deathSound);
        }

        RemoveToList(this);

    }
    /// <summary>
    /// Score is baseScore times the combo bonus, raised by abilityRate under BOOST POINT: baseScore
    /// 100, bonus 2 and rate 0.25 give 200 + 50 = 250.
    /// </summary>
    protected virtual void AddScore()
    {
        int point = baseScore * Combo.instance.GetScoreBonus();
        if (PlayerController.instance.Data.abilityType == "BOOST POINT")
        {
            point += (int)(point * PlayerController.instance.Data.abilityRate);
        }
        GameManager.instance.Score += point;
        PoolText.instance.SpawnText(transform.position, point.ToString(), Color.white);

    }

    public virtual void SpawnMoney()
    {
        // No coins drop on the TestGun level or from enemies whose value is zero.
        if (Application.loadedLevelName == "TestGun") return;
        if (value != 0)
        {
            // Drop chance: a draw from 0 to 999 must not exceed 500 plus the luck rate times 1000.
            // A luck rate of 0.1 gives 600, so coins drop about 60% of the time.
            int random = Random.Range(0, 1000);
            int rate = (int)(500f + Constant.luckyRate[AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.LUCK)] * 1000f);
            if (random > rate) return;
            // Integer Random.Range excludes its maximum, so a value of 30 becomes 25 to 34.
            value = Random.Range(value - 5, value + 5);
            float bonus = Combo.instance.GetScoreBonus();
            if (PlayerController.instance.Data.abilityType == "BOOST COIN")
            {
                value += (int)(value * PlayerController.instance.Data.abilityRate);
            }
            // Halves the combo bonus's effect: a bonus of 3 becomes 2, so 30 coins become 60.
            bonus = (1f + bonus) / 2;
            value = (int)(value * bonus);

            // Below 20, one coin carries the whole value. Otherwise two coins each carry half, and
            // integer division drops an odd remainder (41 gives two coins of 20).
            if (value < 20)
            {
                Transform obj = MyPool.SpawnObj("Enemy", "Coin", transform.position, Quaternion.identity);
                obj.GetComponent<CoinController>().Init(value);
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    Transform obj = MyPool.SpawnObj("Enemy", "Coin", transform.position, Quaternion.identity);
                    obj.GetComponent<CoinController>().Init(value / 2);
                }
            }
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            OnAttackPlayer();
        }
    }
    /// <summary>
    /// A frozen enemy can't hurt the player. With DASH ATTACK, touching the player mid-dash damages
    /// the enemy by abilityRate, and the player takes no damage.
    /// </summary>
    protected virtual void OnAttackPlayer()
    {
        if (!IsFreeze)
        {
            if (PlayerController.instance.Data.abilityType == "DASH ATTACK")
            {
                if (PlayerController.instance.State == PlayerController.STATE.DASH)
                {
                    GetDamage(PlayerController.instance.Data.abilityRate);
                    return;
                }
            }
            PlayerController.instance.GetDamage();
        }
    }

    public void Eaten(Transform point)
    {
    }
}

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The hero on the field: the selected hero's data (health in hearts), the selected gun, the
/// dash and the picked-up power-ups.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public enum DIRECTION
    {
        NONE, LEFT, RIGHT
    }

    public enum STATE
    {
        IDLE, DASH
    }

    public DIRECTION direction = DIRECTION.RIGHT;
    public float dashSpeed = 15f;
    public float dashTime = 0.2f;
    /// <summary>
    /// True until the player is first hit.
    /// </summary>
    public bool unTouch = true;

    bool isAttack;
    float fireCount;
    float dashCount;
    float bulletCount;
    float energyCount;

    public PlayerData Data { get; private set; }
    public GunData GunData { get; private set; }
    public STATE State { get; private set; }
    /// <summary>
    /// Mega Fire: on for the gun's duration (again from the start when picked up again), the gun
    /// fires twice as often.
    /// </summary>
    public bool BulletEffect
    {
        get { return bulletCount > 0; }
        set { bulletCount = value ? GunData.duration : 0; }
    }
    /// <summary>
    /// Energy Mode: on for the gun's duration, the bullets do twice the damage.
    /// </summary>
    public bool EnergyEffect
    {
        get { return energyCount > 0; }
        set { energyCount = value ? GunData.duration : 0; }
    }
    public bool IsShield { get; set; }

    void Awake()
    {
        instance = this;
        // The hero and gun picked in the menu (BtHero saves "HeroIndex"); the first gun when none is.
        Data = PlayerData.Load((PlayerData.TYPE)ObscuredPrefs.GetInt("HeroIndex", 0));
        GunData = GunData.Load() ?? GunData.Load(GunData.TYPE.ICE);
    }

    void Update()
    {
        bulletCount -= Time.deltaTime;
        energyCount -= Time.deltaTime;
        if (State == STATE.DASH)
        {
            transform.position += Vector3.right * (direction == DIRECTION.LEFT ? -dashSpeed : dashSpeed) * Time.deltaTime;
            dashCount -= Time.deltaTime;
            if (dashCount <= 0)
            {
                State = STATE.IDLE;
            }
        }
        // Guns without a fire rate (GunData leaves it 0) do not fire on their own.
        if (isAttack && GunData.fireRate > 0)
        {
            fireCount -= Time.deltaTime;
            if (fireCount <= 0)
            {
                fireCount += BulletEffect ? GunData.fireRate / 2 : GunData.fireRate;
                // Bullet prefabs are named after the gun type.
                MyPool.SpawnObj("Bullet", GunData.type.ToString(), transform.position + GunData.shootPoint);
            }
        }
    }

    /// <summary>
    /// A shield takes the hit; otherwise half a heart is lost.
    /// </summary>
    public void GetDamage()
    {
        if (IsShield)
        {
            IsShield = false;
            return;
        }
        unTouch = false;
        Data.health = Mathf.Max(0, Data.health - 0.5f);
    }

    public void AddHeart()
    {
        Data.health += 1;
    }

    public void SuddenDeath()
    {
        Data.health = 0;
    }

    /// <summary>
    /// Dashes dashTime seconds toward dir (NONE: the way the hero faces).
    /// </summary>
    public void OnDash(DIRECTION dir)
    {
        if (dir != DIRECTION.NONE)
        {
            direction = dir;
        }
        State = STATE.DASH;
        dashCount = dashTime;
    }

    public void InitGunData(GunData.TYPE type)
    {
        GunData = GunData.Load(type);
    }

    public void StartAttack()
    {
        isAttack = true;
        fireCount = 0;
    }
}

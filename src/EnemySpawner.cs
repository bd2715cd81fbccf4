/*
 * Bouncing enemy that always uses LARGE size data and shoots four small SpawnerBullet enemies once
 * per bounce. Landing stops it, shakes the camera, re-arms isShot and schedules Jump 0.2 seconds
 * later. AI then fires while the enemy is rising above y 0.7, playing prepare_attack and calling
 * Shoot half a second later.
 */
using UnityEngine;

public class EnemySpawner : NormalEnemy
{
    bool isShot = false;
    public Transform shootPoint;
    LTDescr des;
    /// <summary>
    /// The size argument is ignored. isShot starts true, so nothing is fired before the first
    /// landing re-arms it; bounceForce and velocity are set after base initialisation.
    /// </summary>
    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(SIZE.LARGE, pDirect);
        transform.localScale = new Vector3(1, 1, 1);
        bounceForce = 10f;
        velocity = 2.1f;
        isShot = true;
    }

    public override void DeathEffect()
    {
        var eff = MyPool.SpawnObj("Effect", "BatEff", transform.position);
        eff.localScale = new Vector3(2f, 2f, 2f);

        eff = MyPool.SpawnObj("Effect", "RocksBig", ice.transform.position);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(233, 113, 5, 255), new Color32(47, 41, 98, 255));

    }

    public override void AI()
    {
        base.AI();
        if (transform.position.y > 0.7f && !isShot)
        {
            if (rigid.velocity.y > 0)
            {
                anim.Play("prepare_attack");
                Invoke("Shoot", 0.5f);
                isShot = true;
            }
        }
    }

    protected override void OnGetDamage()
    {
        anim.Play("trung don");
    }

    void ChangeColor()
    {
        // Cancels any running flash so tweens don't overlap, then tints the model red over 0.1 s
        // and back to white.
        if (des != null)
        {
            LeanTween.cancel(des.id);
        }
        des = LeanTween.color(model.gameObject, Color.red, 0.1f).setOnComplete(() =>
        {
            LeanTween.color(model.gameObject, Color.white, 0.1f);
            des = null;
        });
    }

    public override void OnHitGround()
    {
        if (anim != null)
        {
            anim.Play("tiepdat");
        }
        // Zero velocity holds the enemy on the ground until the delayed Jump, which uses the
        // currentVelocity set by the landing collision.
        rigid.velocity = Vector2.zero;
        Invoke("Jump", 0.2f);
        if (groundSound != string.Empty)
        {
            SoundManager.PlaySound(groundSound);
        }

        isShot = false;

        ShakeCamera.instance.DoShakeTiny();
    }

    public void Shoot()
    {
        // Four pooled children are initialised as SMALL, then launched upward at 4 with horizontal
        // speeds -1, 1, -2.5 and 2.5. Setting velocity after Init overrides whatever Init gave
        // them.
        var bullet = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position);
        bullet.GetComponent<NormalEnemy>().Init(SIZE.SMALL, DIRECTION.LEFT);
        bullet.GetComponent<Rigidbody2D>().velocity = -Vector2.right * 1 + Vector2.up * 4;

        bullet = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position);
        bullet.GetComponent<Enemy>().Init(SIZE.SMALL, DIRECTION.RIGHT);
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * 1 + Vector2.up * 4;

        bullet = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position);
        bullet.GetComponent<NormalEnemy>().Init(SIZE.SMALL, DIRECTION.LEFT);
        bullet.GetComponent<Rigidbody2D>().velocity = -Vector2.right * 2.5f + Vector2.up * 4;

        bullet = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position);
        bullet.GetComponent<Enemy>().Init(SIZE.SMALL, DIRECTION.RIGHT);
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * 2.5f + Vector2.up * 4;
    }
}

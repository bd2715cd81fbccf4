/*
 * Rebuilds level scenes in code. Battle registers a builder with Host and loads it, and the tests
 * then spawn enemies, bullets and items through MyPool and check motion, damage, score, drops and
 * UI. Names matter: Spawn asks MyPool by prefab name, Live finds objects by name, and enemy types
 * are parsed from template names. Physics contacts are sent by hand with SendMessage; Touch and
 * Fight supply the ground and wall collisions. The static player and ground colliders belong to
 * the scene most recently built.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The battle field, built as a level scene wires it.</summary>
public class PlayTests
{
    /// <summary>
    /// Assigned inside the scene builder, so they always refer to the last loaded scene.
    /// </summary>
    static Collider2D player, ground;

    /// <summary>
    /// Wall tags such as down, left, up and rock, and the Player and enemy tags, are set here.
    /// </summary>
    static GameObject Go(string name, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(active);
        return g;
    }

    static Transform Kid(Component c, string name)
    {
        var t = Go(name).transform;
        t.parent = c.transform;
        return t;
    }

    /// <summary>
    /// Templates are created inactive so their scripts do not start while they sit in the pool
    /// lists. init runs while the object is still inactive.
    /// </summary>
    static Transform Pre<T>(string name, System.Action<T> init = null, string tag = "Untagged") where T : Component
    {
        var c = Go(name, false, tag).AddComponent<T>();
        init?.Invoke(c);
        return c.transform;
    }

    /// <summary>
    /// The enemy type is parsed from the name, so names like NORMAL or LINEAR_BIG set it. For
    /// SpawnerBullet, TryParse's result is ignored and type keeps the default it writes on failure.
    /// The collider starts disabled, and sound names are empty.
    /// </summary>
    static Transform Foe<T>(string name, System.Action<T> init = null) where T : Enemy
    {
        return Pre<T>(name, e =>
        {
            System.Enum.TryParse(name, out e.type);
            e.rigid = e.gameObject.AddComponent<Rigidbody2D>();
            e.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            e.anim = e.gameObject.AddComponent<Animator>();
            e.model = Kid(e, "model");
            e.ice = Kid(e, "ice").gameObject;
            e.groundSound = e.hitSound = e.deathSound = "";
            init?.Invoke(e);
        }, "enemy");
    }

    /// <summary>
    /// Enemy bullet templates move at speed 5, spawn Hit on impact and play hit, the values later
    /// tests read back.
    /// </summary>
    static Transform Shot<T>(string name) where T : EnemyBullet => Pre<T>(name, b => { b.velocity = 5; b.effect = "Hit"; b.sound = "hit"; });

    static Transform Label(string name) => Pre<TextScore>(name, s => s.text = s.gameObject.AddComponent<UILabel>());

    /// <summary>Loads a level scene: player, ground, camera, managers, MyPool with its prefabs.</summary>
    static void Battle(string scene = "Map1", System.Action more = null)
    {
        Harness.Reset();
        Host.RegisterScene(scene, () =>
        {
            var p = Go("Player", true, "Player");
            player = p.AddComponent<BoxCollider2D>();
            p.AddComponent<PlayerController>();
            ground = Wall("down");
            Go("Camera").AddComponent<ShakeCamera>();
            var g = Go("Game");
            foreach (var t in new[] { typeof(GameManager), typeof(Combo), typeof(BtSpecial), typeof(CoinManager), typeof(Dash), typeof(TutorialManager) }) g.AddComponent(t);
            var text = g.AddComponent<PoolText>();
            text.textPrefab = Label("Text");
            text.notiPrefab = Label("Noti");
            var pool = g.AddComponent<MyPool>();
            // Names split on spaces; each becomes a template whose name SpawnObj and Live must
            // match.
            pool.effectPrefabs = "NormalSmallEff BatEff RocksBig RocksNormal PickupExplodeYellow PickupExplodeBlue PickupExplodeGreen PickupExplodePurple healthEff Bubble Enemy1Die GroundHit1"
                .Split(' ').Select(n => Pre<ParticleColor>(n, c => c.gameObject.AddComponent<Animator>()))
                .Concat("CoinEff GemEff StaminaEff".Split(' ').Select(n => Pre<CoinEffect>(n)))
                .Concat(Enumerable.Range(0, 5).Select(i =>
                {
                    var type = (DropItem.ITEM_TYPE)i;
                    var n = type.ToString();
                    // Item names come from the enum. For SHIELD, n[0] is S and the rest lowercased
                    // is hield, giving PowerupShield, the name the drop tests look for.
                    return Pre<DropItem>("Powerup" + n[0] + n.Substring(1).ToLower(), d => { d.itemType = type; d.gameObject.AddComponent<Rigidbody2D>(); });
                })).ToArray();
            // Coin is listed among the enemy templates, so coins come from this category.
            pool.enemyPrefabs = new[]
            {
                Foe<NormalEnemy>("NORMAL"), Foe<EnemyLinear>("LINEAR"), Foe<EnemyLinearBig>("LINEAR_BIG"),
                Foe<EnemySpawner>("SPAWNER", e => e.shootPoint = Kid(e, "shoot")),
                Foe<SquidEnemy>("SQUID", e => { e.attackPoint = Kid(e, "attack"); e.rigid.gravityScale = 0; }),
                Foe<Boss5>("BOSS5", e => { e.isBoss = true; e.vX = 2; e.trail = Kid(e, "t").gameObject; e.tornedo = Kid(e, "w").gameObject; e.attackPoint = new[] { Kid(e, "a"), Kid(e, "b") }; }),
                Pre<CoinController>("Coin", c => c.gameObject.AddComponent<Rigidbody2D>()),
            };
            // SpawnerBullet is a NormalEnemy used as a bullet, and ICE carries EnemyFind for
            // homing.
            pool.bulletPrefabs = new[]
            {
                Foe<NormalEnemy>("SpawnerBullet"), Shot<EnemyBullet>("EnemyBul2"), Shot<EnemyBullet>("EnemyBul4"), Shot<EnemyBullet5>("EnemyBul5"),
                Pre<Transform>("Hit"), Pre<EneryBullet>("ICE", b => b.gameObject.AddComponent<EnemyFind>()), Pre<EneryBullet>("ROCKET"),
            };
            more?.Invoke();
        });
        Application.LoadLevel(scene);
    }

    static Collider2D Wall(string tag) => Go(tag, true, tag).AddComponent<BoxCollider2D>();

    static T Spawn<T>(string name, float x, float y, Enemy.SIZE size = Enemy.SIZE.LARGE, Enemy.DIRECTION dir = Enemy.DIRECTION.LEFT) where T : Enemy
    {
        // Spawn always asks the Enemy category, then sets size and direction through Init.
        var e = MyPool.SpawnObj("Enemy", name, new Vector3(x, y, 0)).GetComponent<T>();
        e.Init(size, dir);
        return e;
    }

    static Transform[] Live(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();

    /// <summary>
    /// Delivers a collision whose other collider is col, as a contact would.
    /// </summary>
    static void Touch(Component c, Collider2D col) => c.SendMessage("OnCollisionEnter2D", new Collision2D(col));

    // Steps frames, landing the enemy on the ground as physics would, until done.
    static bool Fight(Enemy e, System.Func<bool> done, float seconds)
    {
        // Steps 0.05 s frames. When the enemy is at or below y 0 and not rising, it gets a ground
        // collision. For example, at y -0.1 with velocity y -3, that frame lands it.
        for (float t = 0; t < seconds && !done(); t += 0.05f)
        {
            Host.Step(0.05f);
            if (e.transform.position.y <= 0 && e.rigid.velocity.y <= 0) Touch(e, ground);
        }
        return done();
    }

    /// <summary>
    /// Built inactive, filled, then activated, so the badge's start-up sees type and label set.
    /// </summary>
    static Archive Badge(Archive.ArchiveType type)
    {
        var a = Go("archive", false).AddComponent<Archive>();
        a.type = type;
        a.archive = Go("badge", false);
        a.text = new[] { a.gameObject.AddComponent<UILabel>() };
        a.gameObject.SetActive(true);
        return a;
    }

    static GameObject[] Marks() => Enumerable.Range(0, 3).Select(i => Go("mark", false)).ToArray();

    [Fact]
    public void TutorialMissionsAndDash()
    {
        TutMission1 m1 = null;
        TutMission2 m2 = null;
        BtDash bt = null;
        Battle("Tutorial", () =>
        {
            m1 = Go("m1").AddComponent<TutMission1>();
            m1.checkmarks = Marks();
            m1.lightPoint = Go("light", false);
            m1.gameObject.AddComponent<TweenAlpha>();
            m2 = Go("m2").AddComponent<TutMission2>();
            m2.checkmarks = Marks();
            m2.gameObject.AddComponent<TweenAlpha>();
            bt = Go("dash").AddComponent<BtDash>();
        });
        Host.Step(0.05f);
        // Three checks complete mission 1, moving the tutorial to step 1 and hiding the light
        // point.
        m1.OnCheck();
        m1.OnCheck();
        m1.OnCheck();
        Assert.Equal(1, TutorialManager.instance.step);
        Assert.False(m1.lightPoint.activeSelf);

        // Before IsStart is set, a dash touch does not tick mission 2.
        bt.OnTouch();
        Host.Run(0.5f);
        Assert.False(m2.checkmarks[0].activeSelf);
        GameManager.instance.IsStart = true;
        for (int i = 0; i < 3; i++)
        {
            bt.OnTouch();
            Assert.Equal(PlayerController.STATE.DASH, PlayerController.instance.State);
            Assert.False(Dash.instance.canDash);
            // One second after each dash the shown marks equal the dashes made; the extra 1.1 s
            // spaces the next dash.
            Host.Run(1f);
            Assert.Equal(i + 1, m2.checkmarks.Count(c => c.activeSelf));
            Host.Run(1.1f);
        }
        Assert.Equal(2, TutorialManager.instance.step);
        Assert.True(PlayerController.instance.transform.position.x > 0);
    }

    [Fact]
    public void BouncingEnemy()
    {
        Battle();
        ObscuredPrefs.SetInt("AbilityLUCK", 5);
        GameManager.instance.IsStart = true;
        GameManager.instance.itemType = DropItem.ITEM_TYPE.SHIELD;
        // With AbilityLUCK 5 and 15.1 s of play, canDropItem is expected true, so the kill below
        // drops the chosen SHIELD.
        Host.Run(15.1f);
        Assert.True(GameManager.instance.canDropItem);

        var e = Spawn<NormalEnemy>("NORMAL", 0, 1, Enemy.SIZE.LARGE, Enemy.DIRECTION.RIGHT);
        Touch(e, ground);
        // A large enemy moving right leaves the ground at (2, 11).
        Assert.Equal(new Vector2(2, 11), e.rigid.velocity);
        e.IsFreeze = true;
        // Frozen for 3.1 s, it thaws and keeps its x speed of 2.
        Host.Run(3.1f);
        Assert.False(e.IsFreeze);
        Assert.Equal(2f, e.rigid.velocity.x);

        int kills = MissionBar.KILL_COUNT;
        // Heart starts at 20: 5 damage leaves 15, and 15 more kills it.
        e.GetDamage(5);
        Assert.Equal(15f, e.Heart);
        e.GetDamage(15);
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal(kills + 1, MissionBar.KILL_COUNT);
        Assert.Equal(2, BtSpecial.instance.killCount);
        Assert.Equal(30, GameManager.instance.Score);
        Assert.Equal("30", Live("Text")[0].GetComponent<TextScore>().text.text);
        Assert.Single(Live("NormalSmallEff"));
        Assert.Single(Live("PowerupShield"));
        var coin = Live("Coin").Single().GetComponent<CoinController>();
        coin.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(coin.value, CoinManager.instance.TotalCoin);
        Assert.False(coin.gameObject.activeSelf);

        // A kill within 2 s raises the combo; a later one starts over. The pool reuses the dead one.
        Assert.Same(e, Spawn<NormalEnemy>("NORMAL", 0, 1));
        e.GetDamage(99);
        // This kill comes within 2 s of the last, so the highest combo reaches 2.
        Assert.Equal(2, Combo.instance.highestCombo);
        // After a 2.5 s gap the next kill starts the combo again at 1.
        Host.Run(2.5f);
        Spawn<NormalEnemy>("NORMAL", 0, 1).GetDamage(99);
        Assert.Equal(1, Combo.instance.combo);
    }

    [Fact]
    public void LinearEnemies()
    {
        Battle();
        var big = Spawn<EnemyLinearBig>("LINEAR_BIG", 0, 3);
        Host.Step(0.05f);
        // It falls at (0, -5). The ground sends it up and left at (-3, 5), the left wall flips x,
        // and the up wall flips y.
        Assert.Equal(new Vector2(0, -5), big.rigid.velocity);
        Touch(big, ground);
        Assert.Equal(new Vector2(-3, 5), big.rigid.velocity);
        Touch(big, Wall("left"));
        Assert.Equal(new Vector2(3, 5), big.rigid.velocity);
        Touch(big, Wall("up"));
        Assert.Equal(new Vector2(3, -5), big.rigid.velocity);

        // Killing the big one leaves two LINEAR parts moving at x -3 and 3.
        big.GetDamage(999);
        var parts = Live("LINEAR").Select(t => t.GetComponent<EnemyLinear>()).ToArray();
        Assert.Equal(2, parts.Length);
        Assert.Equal(new[] { -3f, 3f }, parts.Select(p => p.rigid.velocity.x).OrderBy(x => x));
    }

    [Fact]
    public void SpawnerShootsFan()
    {
        Battle();
        var s = Spawn<EnemySpawner>("SPAWNER", 0, 1, Enemy.SIZE.SMALL);
        // A SMALL request is raised to LARGE for the spawner.
        Assert.Equal(Enemy.SIZE.LARGE, s.size);
        Touch(s, ground);
        Host.Run(0.3f);
        Assert.True(s.rigid.velocity.y > 0);
        Assert.True(s.anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack"));
        Host.Run(0.5f);
        var fan = Live("SpawnerBullet").Select(t => t.GetComponent<NormalEnemy>());
        // The fan has four bullets at x speeds of -2.5, -1, 1 and 2.5.
        Assert.Equal(new[] { -2.5f, -1, 1, 2.5f }, fan.Select(b => b.rigid.velocity.x).OrderBy(x => x));

        s.GetDamage(999);
        // The death effect is scaled to 2 and one RocksBig appears.
        Assert.Equal(new Vector3(2, 2, 2), Live("BatEff").Single().localScale);
        Assert.Single(Live("RocksBig"));
    }

    [Fact]
    public void SquidAttacks()
    {
        Battle();
        var q = Spawn<SquidEnemy>("SQUID", -2, -1, Enemy.SIZE.MEDIUM);
        Host.Run(1.1f);
        // From y -1 the squid is expected at 1.4 after 1.1 s, with its collider now on.
        Assert.Equal(1.4f, q.transform.position.y, 2);
        Assert.True(q.GetComponent<Collider2D>().enabled);
        Host.Run(4.5f);
        Assert.True(q.transform.position.x < -3);
        var bul = Live("EnemyBul5").Single();
        var from = bul.position;
        Host.Run(0.5f);
        // EnemyBul5 moves 1 down and 0.5 right in 0.5 s, a velocity of (1, -2).
        Assert.Equal(from.y - 1, bul.position.y, 3);
        Assert.Equal(from.x + 0.5f, bul.position.x, 3);

        // A second after a hit on the ground it moves again.
        Touch(q, ground);
        // Run 1.1 s after the hit, then check the x position changes over the next 0.5 s.
        Host.Run(1.1f);
        float x = q.transform.position.x;
        Host.Run(0.5f);
        Assert.NotEqual(x, q.transform.position.x);
    }

    [Fact]
    public void BossJumpsFiresMissilesThenRains()
    {
        BossHealthBar bar = null;
        Battle("Map5", () =>
        {
            bar = Go("bar").AddComponent<BossHealthBar>();
            bar.progress = bar.gameObject.AddComponent<UISprite>();
            bar.gameObject.AddComponent<TweenAlpha>();
        });
        PlayerController.instance.transform.position = new Vector3(5, -2, 0);
        var b = Spawn<Boss5>("BOSS5", 0, 0, Enemy.SIZE.GIANT);
        Assert.True(bar.gameObject.activeSelf);
        // ATTACK2 must come within 15 s of landed frames, but not before Time.time 10.
        Assert.True(Fight(b, () => b.State == Boss5.STATE.ATTACK2, 15));
        Assert.True(Time.time >= 10);
        Assert.True(Fight(b, () => Live("EnemyBul2").Any(), 1));
        Assert.Equal("rocket", SoundManager.sound);
        var missile = Live("EnemyBul2")[0];
        Fight(b, () => false, 1);
        // The missile tracks for 1.2 s and by then no longer points upward, with up.y under 0.2.
        Assert.Equal(1.2f, missile.GetComponent<PlayerFind>().timeTrace);
        Assert.True(missile.up.y < 0.2f);
        Assert.True(Fight(b, () => b.State == Boss5.STATE.ATTACK3, 8));
        Assert.True(Fight(b, () => b.State == Boss5.STATE.ATTACK1, 30));
        Assert.NotEmpty(Live("EnemyBul4"));

        // Half the current Heart as damage leaves the bar fill at 0.5.
        b.GetDamage(b.Heart / 2);
        Host.Step(0.05f);
        Assert.Equal(0.5f, bar.progress.fillAmount, 3);
        b.GetDamage(b.Heart);
        // Coin count equals the boss's value divided by 15; a single Enemy1Die effect plays.
        Assert.Equal(b.value / 15, Live("Coin").Length);
        Assert.Single(Live("Enemy1Die"));
    }

    [Fact]
    public void BossLaserCutAtFirstHit()
    {
        Battle();
        var l = Go("laser", false).AddComponent<BossLaser>();
        l.laser = l.gameObject.AddComponent<F3DBeam>();
        l.transform.position = new Vector3(10, 0, 0);
        l.endPoint = Go("end").transform;
        l.endPoint.position = new Vector3(10, -5, 0);
        l.mask = ~0;
        // The default BoxCollider2D is 1 unit tall, so this rock at y -3 has its top at -2.5. The
        // laser at y 0 aiming at (10, -5) should cut its beam at 2.5.
        Wall("rock").transform.position = new Vector3(10, -3, 0);
        l.gameObject.SetActive(true);
        Assert.Equal(-1f, l.transform.up.y, 3);
        Host.Step(0.05f);
        Assert.Equal(2.5f, l.laser.MaxBeamLength, 3);
    }

    [Fact]
    public void EnemyBulletHurtsPlayer()
    {
        Battle();
        var b = MyPool.SpawnObj("Bullet", "EnemyBul4", new Vector3(0, 3, 0), Quaternion.Euler(0, 0, 180));
        Host.Run(0.1f);
        // Rotated 180 it moves down at speed 5, so 0.1 s takes it from y 3 to 2.5.
        Assert.Equal(2.5f, b.position.y, 3);
        // Up, left and right walls do not stop it, but the player does.
        foreach (var tag in new[] { "up", "left", "right" }) b.SendMessage("OnTriggerEnter2D", Wall(tag));
        Assert.True(b.gameObject.activeSelf);
        b.SendMessage("OnTriggerEnter2D", player);
        Assert.False(b.gameObject.activeSelf);
        // One hit takes half a heart, 3 down to 2.5, with a Hit effect and the hit sound.
        Assert.Equal(2.5f, PlayerController.instance.Data.health);
        Assert.Single(Live("Hit"));
        Assert.Equal("hit", SoundManager.sound);
    }

    [Fact]
    public void PlayerWeapons()
    {
        Battle();
        var e = Spawn<NormalEnemy>("NORMAL", -3, 3);
        var col = e.GetComponent<Collider2D>();
        var b = MyPool.SpawnObj("Bullet", "ICE", Vector3.zero);
        Host.Run(0.5f);
        // ICE turns toward the enemy on its left. Its hit costs 1 Heart, 20 to 19.
        Assert.True(b.up.x < 0);
        b.SendMessage("OnTriggerEnter2D", col);
        Assert.Equal(19f, e.Heart);
        Assert.False(b.gameObject.activeSelf);

        var saw = Go("saw").AddComponent<SawController>();
        saw.gameObject.AddComponent<BoxCollider2D>();
        Host.Step(0.05f);
        // The saw takes about 1 more Heart over a second of contact, leaving 18.
        saw.SendMessage("OnTriggerEnter2D", col);
        Host.Run(1f);
        Assert.Equal(18f, e.Heart, 3);

        // Homing turns the short way, across 0 degrees, toward a target behind its left.
        Spawn<NormalEnemy>("NORMAL", -3, -0.53f);
        // Rotation 350 starts up at x about +0.17, slightly right; after 0.1 s of homing it must
        // have swung past 0 to point left.
        b = MyPool.SpawnObj("Bullet", "ICE", Vector3.zero, Quaternion.Euler(0, 0, 350));
        Host.Run(0.1f);
        Assert.True(b.up.x < 0);
    }

    [Fact]
    public void ItemDrops()
    {
        Battle();
        var p = PlayerController.instance;
        p.StartAttack();
        Host.Run(3);
        // Three seconds of firing keep 10 ICE bullets alive at once.
        Assert.Equal(10, Live("ICE").Length);
        var item = DropItem.SpawnItem(DropItem.ITEM_TYPE.BULLET, Vector3.zero);
        Assert.NotEqual(Vector2.zero, item.GetComponent<Rigidbody2D>().velocity);
        item.SendMessage("OnTriggerEnter2D", player);
        Assert.False(item.gameObject.activeSelf);
        Assert.Single(Live("Bubble"));
        // Picking up the item slows time to 0.3 for about a second.
        Assert.Equal(0.3f, Time.timeScale);
        Host.Run(1.1f);
        Assert.Equal(1f, Time.timeScale);
        // Mega Fire: twice the bullets for the gun's duration, then as before.
        Host.Run(3);
        Assert.Equal(20, Live("ICE").Length);
        Host.Run(p.GunData.duration);
        Assert.Equal(10, Live("ICE").Length);

        // Energy Mode: twice the damage for the gun's duration.
        var e = Spawn<NormalEnemy>("NORMAL", -3, 3);
        DropItem.SpawnItem(DropItem.ITEM_TYPE.ENERGY, Vector3.zero).SendMessage("OnTriggerEnter2D", player);
        Live("ICE")[0].SendMessage("OnTriggerEnter2D", e.GetComponent<Collider2D>());
        // Energy doubles ICE damage from 1 to 2, so 20 becomes 18; after the duration a hit takes
        // 1 again.
        Assert.Equal(18f, e.Heart);
        Host.Run(1.1f + p.GunData.duration);
        Live("ICE")[0].SendMessage("OnTriggerEnter2D", e.GetComponent<Collider2D>());
        Assert.Equal(17f, e.Heart);

        var left = DropItem.SpawnItem(DropItem.ITEM_TYPE.SHIELD, Vector3.zero);
        Host.Run(10.1f);
        // An item nobody picks up is gone after 10 s.
        Assert.False(left.gameObject.activeSelf);
        for (int i = 0; i < 40; i++) DropItem.SpawnItemRandom(Vector3.zero);
        // Forty random drops include no speed item.
        Assert.Empty(Live("PowerupSpeed"));
    }

    // The hearts shown: F full, H half.
    static string Drawn(HeartUI ui) => string.Concat(ui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
        .Select(t => t.GetComponent<UI2DSprite>().sprite2D == ui.hearts[0] ? "F" : "H"));

    [Fact]
    public void PlayerHealth()
    {
        HeartUI ui = null;
        Battle("Map1", () =>
        {
            ui = Go("hearts").AddComponent<HeartUI>();
            ui.lowhp = Go("low", false);
            ui.hearts = new[] { new Sprite(), new Sprite() };
            ui.gameObject.AddComponent<UIGrid>();
            // Five heart slots; health 3 shows FFF.
            for (int i = 0; i < 5; i++) Kid(ui, "heart").gameObject.AddComponent<UI2DSprite>();
        });
        var p = PlayerController.instance;
        Host.Step(0.05f);
        Assert.Equal("FFF", Drawn(ui));

        // A hit costs half a heart; a shield takes one.
        var e = Spawn<NormalEnemy>("NORMAL", 0, 0);
        e.SendMessage("OnTriggerEnter2D", player);
        Host.Step(0.05f);
        // The contact costs half a heart, 3 to 2.5, shown as FFH.
        Assert.Equal("FFH", Drawn(ui));
        Assert.False(p.unTouch);
        p.IsShield = true;
        e.SendMessage("OnTriggerEnter2D", player);
        Assert.False(p.IsShield);
        // The shield absorbs the next contact, so only GetDamage counts: 2.5 to 2, shown as FF.
        p.GetDamage();
        Host.Step(0.05f);
        Assert.Equal("FF", Drawn(ui));
        p.AddHeart();
        Assert.Equal(3f, p.Data.health);
        // Hearts beyond a half heart are hidden when health drops by more than one at once.
        Host.Step(0.05f);
        // Three hits at once take 3 to 1.5, shown as FH, with no stale third heart.
        for (int i = 0; i < 3; i++) p.GetDamage();
        Host.Step(0.05f);
        Assert.Equal("FH", Drawn(ui));

        // GENJI's 2.5 hearts hit three times.
        ObscuredPrefs.SetInt("HeroIndex", (int)PlayerData.TYPE.GENJI);
        // Loading again runs the registered builder, which reassigns ui to a new hearts object.
        Application.LoadLevel("Map1");
        p = PlayerController.instance;
        var drawn = new string[3];
        for (int i = 0; i < 3; i++)
        {
            p.GetDamage();
            Host.Step(0.05f);
            drawn[i] = Drawn(ui);
        }
        // 2.5 hearts drop to 2, 1.5 and 1. At one heart the low-health mark shows and danger
        // plays.
        Assert.Equal(new[] { "FF", "FH", "F" }, drawn);
        Assert.True(ui.lowhp.activeSelf);
        Assert.Equal("danger", SoundManager.sound);

        // The trap contact takes all remaining health.
        Go("trap").AddComponent<TrapCheck>().SendMessage("OnCollisionEnter2D", new Collision2D(player));
        Assert.Equal(0f, p.Data.health);
        var cam = ShakeCamera.instance.transform;
        // Trap1 landing shakes the camera, which settles back to zero within 0.5 s.
        Go("trap1").AddComponent<Trap1>().SendMessage("OnGround");
        Host.Step(0.05f);
        Assert.NotEqual(Vector3.zero, cam.localPosition);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, cam.localPosition);
    }

    [Fact]
    public void Effects()
    {
        EffectSpawn fx = null;
        Battle("Menu", () =>
        {
            fx = Go("fx").AddComponent<EffectSpawn>();
            fx.coinEffDone = Go("done", false);
            fx.coinEffDone.AddComponent<ParticleSystem>();
            fx.coinEffDone.transform.position = new Vector3(3, 4, 0);
        });
        Host.Step(0.05f);
        EffectSpawn.instance.SpawnCoin(1000, Vector3.zero, Vector3.zero);
        Host.Run(0.3f);
        // 1000 coins give six coin effects; all are gone within 4 s, and the done particles play.
        Assert.Equal(6, Live("CoinEff").Length);
        Host.Run(4f);
        Assert.Empty(Live("CoinEff"));
        Assert.True(fx.coinEffDone.GetComponent<ParticleSystem>().isPlaying);

        PoolText.instance.SpawnTextNoti(Vector3.zero, "x2", Color.red);
        Assert.Equal("x2", Live("Noti").Single().GetComponent<TextScore>().text.text);
        Host.Run(1.1f);
        Assert.Empty(Live("Noti"));

        var body = Go("body").transform;
        body.position = new Vector3(0, -0.4f, 0);
        var shadow = Go("shadow").AddComponent<ShadowEnemy>();
        shadow.spr = shadow.gameObject.AddComponent<SpriteRenderer>();
        shadow.transform.parent = body;
        var logo = Go("logo").AddComponent<LogoSpecularityAnimator>();
        logo.endX = 1;
        logo.speed = 2;
        logo.delay = 1;
        Host.Run(0.3f);
        // With the body at y -0.4 the shadow sits at -2.9 and its alpha is 70/255.
        Assert.Equal(-2.9f, shadow.transform.position.y, 3);
        Assert.Equal(70 / 255f, shadow.spr.color.a, 3);
        // At speed 2 the logo has moved about 0.6 in 0.3 s. It reaches endX 1 by 0.9 s, then after
        // the delay starts below 1 again.
        Assert.InRange(logo.transform.localPosition.x, 0.4f, 0.7f);
        Host.Run(0.6f);
        Assert.True(logo.transform.localPosition.x >= 1);
        Host.Run(1f);
        Assert.True(logo.transform.localPosition.x < 1);
    }

    [Fact]
    public void ArchiveStars()
    {
        MapDetail.selectedMap = 1;
        MapDetail.selectedLevel = 2;
        MapDetail.GAME_MODE = Constant.GAME_MODE.CASUAL;
        Archive combo = null, untouch = null;
        Battle("Map1", () =>
        {
            combo = Badge(Archive.ArchiveType.COMBO);
            untouch = Badge(Archive.ArchiveType.UNTOUCH);
        });
        Assert.Equal("7x combos", combo.text[0].text);
        Combo.instance.highestCombo = 7;
        combo.Check();
        untouch.Check();
        Assert.True(combo.archive.activeSelf && untouch.archive.activeSelf);
        // Keys join Star, mode, map, level and badge index. Here the combo badge writes index 2
        // and the untouched badge index 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("StarCASUAL1_2_2", 0));
        Assert.Equal(1, ObscuredPrefs.GetInt("StarCASUAL1_2_1", 0));
    }

    [Fact]
    public void TestingLabSendsWavesAtTheChosenGun()
    {
        // The gun is chosen before the scene loads, so the lab equips it at start.
        TestingLab.TestingGun = GunData.TYPE.ROCKET;
        Battle("TestGun", () =>
        {
            var gm = GameManager.instance;
            gm.gateLeft = Go("gateL").AddComponent<EnemyGate>();
            gm.gateRight = Go("gateR").AddComponent<EnemyGate>();
            gm.gateRight.transform.position = new Vector3(5, 0, 0);
            Go("lab").AddComponent<TestingLab>();
        });
        Host.Run(0.6f);
        var p = PlayerController.instance;
        Assert.Equal(GunData.TYPE.ROCKET, p.GunData.type);
        // The chosen gun is at upgrade 9 and the hero at 5.
        Assert.Equal(9, p.GunData.upgradeTime);
        Assert.Equal(5, p.Data.upgradeTime);
        Assert.True(GameManager.instance.IsStart);
        Assert.NotEmpty(Live("ROCKET"));
        var wave = Object.FindObjectsOfType<NormalEnemy>();
        Assert.Equal(4, Enemy.count);
        // Four enemies; the two beyond x 2, from the right gate, move left.
        Assert.Equal(2, wave.Count(e => e.Direction == Enemy.DIRECTION.LEFT && e.transform.position.x > 2));

        foreach (var e in wave) e.GetDamage(999);
        // Kills in the lab drop no coins. The count is 2 after a frame.
        Assert.Empty(Live("Coin"));
        Host.Step(0.05f);
        Assert.Equal(2, Enemy.count);
    }

    [Fact]
    public void Archive_Level8CountsSeconds_OtherLevelsCombos()
    {
        MapDetail.selectedMap = 1;
        MapDetail.selectedLevel = 8;
        Archive a = null;
        Battle("Map1", () => a = Badge(Archive.ArchiveType.COMBO));
        // On level 8 the combo badge becomes a 70-second limit: 71 fails and 70 passes, whatever
        // the combo.
        Assert.Equal("Clear mission within 70s", a.text[0].text);
        Combo.instance.highestCombo = 99;
        GameManager.instance.timeCount = 71;
        a.Check();
        Assert.False(a.archive.activeSelf);
        GameManager.instance.timeCount = 70;
        a.Check();
        Assert.True(a.archive.activeSelf);

        MapDetail.selectedLevel = 2;
        Combo.instance.highestCombo = 6;
        var b = Badge(Archive.ArchiveType.COMBO);
        b.Check();
        // On level 2 the combo target is 7, so 6 does not earn the badge.
        Assert.False(b.archive.activeSelf);
    }

    [Fact]
    public void Abilities_CriticalNeverOnBoss_DashAttackHurtsEnemy()
    {
        Battle();
        var data = PlayerController.instance.Data;
        data.abilityType = "CRITICAL";
        data.abilityRate = 1;
        var e = Spawn<NormalEnemy>("NORMAL", 0, 0);
        e.GetDamage(0.5f);
        // At rate 1 a critical kills a normal enemy with 0.5 damage, but a boss takes only the
        // 0.5.
        Assert.False(e.gameObject.activeSelf);
        var boss = Spawn<NormalEnemy>("NORMAL", 0, 0);
        boss.isBoss = true;
        boss.GetDamage(0.5f);
        Assert.Equal(19.5f, boss.Heart);

        data.abilityType = "DASH ATTACK";
        data.abilityRate = 5;
        PlayerController.instance.OnDash(PlayerController.DIRECTION.NONE);
        boss.SendMessage("OnTriggerEnter2D", player);
        // Dashing with DASH ATTACK at rate 5 takes 5 Heart, 19.5 to 14.5, and costs the player
        // nothing.
        Assert.Equal(14.5f, boss.Heart);
        Assert.Equal(3f, data.health);
    }

    [Fact]
    public void NoHealthItemInEndless()
    {
        Battle("Endless");
        // Endless spawns no health item; in Map1 picking one up raises health from 3 to 4.
        Assert.Null(DropItem.SpawnItem(DropItem.ITEM_TYPE.HEALTH, Vector3.zero));
        Battle();
        DropItem.SpawnItem(DropItem.ITEM_TYPE.HEALTH, Vector3.zero).SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(4f, PlayerController.instance.Data.health);
    }
}

/*
 * Exercises save data, currencies, stamina, settings, gun and hero upgrades and a string cipher by
 * running the game's own components on the Unity engine classes. Every test except the cipher one
 * starts from Harness.Reset. Each builds by hand, with Add and new GameObject, only the objects a
 * feature reads. It then moves time with Host.Step or Host.Run before checking text, saved prefs
 * and active flags. Two tests call Host.Reset partway through and build the component again, to
 * check that values written to PlayerPrefs or ObscuredPrefs survive a restart.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;
using EncryptStringSample;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

/// <summary>Data, money, saves and settings.</summary>
public class DataTests
{
    /// <summary>
    /// Gives a UIGrid with count fresh children as pips, so the hero detail test can read how many
    /// of them the panel leaves active.
    /// </summary>
    static UIGrid Pips(int count)
    {
        var grid = Add<UIGrid>();
        for (int i = 0; i < count; i++) new GameObject().transform.SetParent(grid.transform);
        return grid;
    }

    /// <summary>
    /// Counts children by their own activeSelf flag, so an inactive grid object would not change
    /// the count.
    /// </summary>
    static int Shown(UIGrid grid)
    {
        int n = 0;
        for (int i = 0; i < grid.transform.childCount; i++) if (grid.transform.GetChild(i).gameObject.activeSelf) n++;
        return n;
    }

    /// <summary>
    /// Both text targets are set before the first Host.Step, so whatever the board does in that
    /// step already finds them.
    /// </summary>
    static StaminaBoard Stamina()
    {
        var board = Add<StaminaBoard>();
        board.staminaUI = Add<Text>();
        board.timeUI = Add<Text>();
        Host.Step(0.05f);
        return board;
    }

    /// <summary>
    /// connectedFb starts inactive, so a later true activeSelf shows that the controller itself
    /// turned it on after a login.
    /// </summary>
    static SettingController Settings()
    {
        var s = Add<SettingController>();
        s.musicAnim = Add<Animator>();
        s.soundAnim = Add<Animator>();
        s.connectedFb = new GameObject();
        s.connectedFb.SetActive(false);
        s.inputField = Add<InputField>();
        Host.Step(0.05f);
        return s;
    }

    /// <summary>
    /// With the Animator used here, the state info holds exactly the last name passed to Play, so
    /// this compares against that name.
    /// </summary>
    static bool Is(Animator anim, string state)
    {
        return anim.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    /// <summary>
    /// Seeds an old version "0.1" and seven sessions; after one splash the version reads "0.2" and
    /// the count is 1, so a version change wipes prefs before the session is counted.
    /// </summary>
    [Fact]
    public void SplashWipesOnNewVersionCountsSessionsAndLoadsMenu()
    {
        Harness.Reset();
        PlayerPrefs.SetString("version", "0.1");
        PlayerPrefs.SetInt("sessionCount", 7);
        ObscuredPrefs.SetBool("jin_pack", true);
        int menus = 0;
        Host.RegisterScene("Menu", () => menus++);
        // Console output is captured only around the first splash so the logged total_session line
        // can be checked, then restored before the asserts.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Add<Splash>();
        Host.Step(0.05f);
        Console.SetOut(console);

        Assert.Equal("0.2", PlayerPrefs.GetString("version", ""));
        Assert.Equal(1, PlayerPrefs.GetInt("sessionCount", 0));
        Assert.Contains("total_session = 1", log.ToString());
        Assert.Equal(1, menus);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(10, GameData.GetInstance().listGun.Count);
        // The wipe cleared the ObscuredPrefs purchase flag too.
        Assert.False(ObscuredPrefs.GetBool("jin_pack", false));
        Assert.True(PlayerData.IsLock(PlayerData.TYPE.GENJI));
        Assert.True(GunData.IsLock(GunData.TYPE.POISON));

        // A second splash with the version already current keeps the purchase flag, so the count
        // reaches 2 and GENJI and POISON unlock.
        ObscuredPrefs.SetBool("jin_pack", true);
        Add<Splash>();
        Host.Step(0.05f);
        Assert.Equal(2, PlayerPrefs.GetInt("sessionCount", 0));
        Assert.False(PlayerData.IsLock(PlayerData.TYPE.GENJI));
        Assert.False(GunData.IsLock(GunData.TYPE.POISON));
    }

    [Fact]
    public void StaminaSpendsAndABoughtSlotStaysAfterRestart()
    {
        Harness.Reset();
        // The refill clock is saved under one locale and read back under another.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        try
        {
            StaminaBoard board = Stamina();
            Assert.Equal("8/8", board.staminaUI.text);
            Assert.Equal("Full", board.timeUI.text);

            // The full board reads 8/8. Spending one point starts a refill period of 8 minutes, so
            // the countdown begins at 07: and some seconds.
            Assert.True(board.SubtractStamina());
            Assert.Equal("7/8", board.staminaUI.text);
            Assert.StartsWith("07:", board.timeUI.text);

            // MoreSlot raises the max to 9; after a restart under en-US the board must read 9/9
            // and Full from what was saved under ko-KR.
            board.MoreSlot();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Host.Reset();
            board = Stamina();
            Assert.Equal(9, board.GetStaminaMax());
            Assert.Equal("9/9", board.staminaUI.text);
            Assert.Equal("Full", board.timeUI.text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void StaminaRefillKeepsThePartialPeriodAndRefusesWhenShort()
    {
        Harness.Reset();
        // Starts from 1 point with the clock saved 20 minutes ago, to test refill over several
        // periods.
        ObscuredPrefs.SetInt("STAMINA", 1);
        ObscuredPrefs.SetString("StatinaTime", DateTime.Now.AddMinutes(-20).ToString());
        StaminaBoard board = Stamina();
        // Two points back; the clock moves 16 minutes, keeping 4 toward the next point.
        Assert.Equal("3/8", board.staminaUI.text);
        // With 8-minute periods and 4 minutes of the next one already gone, just under 4 minutes
        // remain, so the timer reads 03:5 and some seconds.
        Assert.StartsWith("03:5", board.timeUI.text);

        // Asking for 4 points with only 3 on hand is refused and leaves the saved count at 3.
        Assert.False(board.SubtractStamina(4));
        Assert.Equal(3, ObscuredPrefs.GetInt("STAMINA", 0));

        // Raised above the max, refill stops; spending below the max starts it again.
        board.AddStamina(6);
        Host.Run(1.1f);
        Assert.Equal("Full", board.timeUI.text);
        // 3 + 6 = 9, above the max of 8; spending 2 leaves 7, below the max, so the countdown
        // starts again at 07:.
        Assert.True(board.SubtractStamina(2));
        Assert.StartsWith("07:", board.timeUI.text);
    }

    [Fact]
    public void BtCoinTradesGemsForCoinsAndFliesIcons()
    {
        Harness.Reset();
        Add<CoinManager>();
        // 50 gems against a button priced at 40 (gemId) for 1000 coins: the first click leaves 10
        // gems, and a second click, unable to pay, leaves coins at 1000.
        CoinManager.AddGem(50);
        GameObject coin = Host.Prefab("CoinEff");
        coin.AddComponent<CoinEffect>();
        // The pool holds the CoinEff prefab with a CoinEffect, which the coin trade uses for its
        // flying icons.
        Add<MyPool>().effectPrefabs = new[] { coin.transform };
        var effects = Add<EffectSpawn>();
        effects.coinEffDone = Add<ParticleSystem>().gameObject;
        effects.coinEffDone.transform.position = new Vector3(0, 5, 0);
        effects.coinEffDone.SetActive(false);
        var go = new GameObject("BtCoin");
        go.SetActive(false);
        var bt = go.AddComponent<BtCoin>();
        bt.gemId = 40;
        bt.value = 1000;
        bt.buttonImg = new[] { new Sprite(), new Sprite() };
        bt.buttonBuy = go.AddComponent<Image>();
        go.SetActive(true);
        // Enabled with 50 gems, the button shows the first sprite; re-enabled after spending 40,
        // it shows the second.
        Assert.Same(bt.buttonImg[0], bt.buttonBuy.sprite);
        Host.Step(0.05f);

        bt.OnClick();
        Assert.Equal(10, CoinManager.instance.TotalCrystal);
        Assert.Equal(1000, Constant.GetTotalCoin());
        Assert.Equal(1000, Constant.GetTotalCoinAll());
        // Three seconds after the click, coinEffDone, which was inactive until now, must be
        // active.
        Host.Run(3);
        Assert.True(effects.coinEffDone.activeSelf);

        go.SetActive(false);
        go.SetActive(true);
        Assert.Same(bt.buttonImg[1], bt.buttonBuy.sprite);
        bt.OnClick();
        Assert.Equal(1000, CoinManager.instance.TotalCoin);
    }

    [Fact]
    public void SettingsSwitchConnectGiftOnceAndLanguage()
    {
        Harness.Reset();
        // Logs out first, so the login seen after OnFacebookConnect comes from this test.
        Facebook.Unity.FB.LogOut();
        Add<FacebookManager>();
        Add<CoinManager>();
        SettingController s = Settings();
        s.OnSwitchSound();
        Assert.False(SoundManager.IsSound);
        Assert.True(Is(s.soundAnim, "Off"));
        s.OnSwitchMusic();
        s.OnSwitchMusic();
        Assert.Equal("background", SoundManager.music);
        s.OnFacebookConnect();
        Host.Step(0.05f);
        Assert.True(Facebook.Unity.FB.IsLoggedIn);
        // The same gift code is entered twice but pays its 1000 crystals only once.
        for (int i = 0; i < 2; i++)
        {
            s.inputField.text = "MEGA12Fa5";
            s.TangQua();
        }
        Assert.Equal(1000, CoinManager.instance.TotalCrystal);

        // After a restart the rebuilt controller must restore sound off, music on (switched twice)
        // and the connected flag from saved data.
        Host.Reset();
        s = Settings();
        Assert.True(Is(s.soundAnim, "Off"));
        Assert.True(Is(s.musicAnim, "On"));
        Assert.True(s.connectedFb.activeSelf);
        int menus = 0;
        Host.RegisterScene("Menu", () => menus++);
        // Choosing Japanese reloads the Menu scene once and switches localized lookups such as the
        // key ful.
        s.OnClickJapanese();
        Assert.Equal(1, menus);
        Assert.Equal("Japanese", CustomLocalization.language);
        Assert.Equal("満タン", CustomLocalization.Get("ful"));
    }

    [Fact]
    public void GunStatsUpgradeAndLock()
    {
        Harness.Reset();
        // FIRE starts locked with damage 0.5 and duration 2.5; one upgrade raises damage by a
        // tenth, 0.5 to 0.55.
        GunData gun = GunData.Load(GunData.TYPE.FIRE);
        Assert.Equal(0.5f, gun.damage);
        Assert.Equal(2.5f, gun.duration);
        Assert.True(gun.IsLock());
        gun.Unlock();
        Assert.False(GunData.IsLock(GunData.TYPE.FIRE));

        // 201 coins pass while 200 fail in the next test, so the check needs more than 200 coins.
        ObscuredPrefs.SetInt("TotalCoin", 201);
        Assert.True(gun.CanUpgrade());
        gun.Upgrade();
        gun = GunData.Load(GunData.TYPE.FIRE);
        Assert.Equal(1, gun.upgradeTime);
        Assert.Equal(0.55f, gun.damage);

        // In a fresh save the daily ICE gun comes at upgrade level 9 and ultimate level 4.
        gun = GunData.LoadDailyGun(GunData.TYPE.ICE);
        Assert.Equal(9, gun.upgradeTime);
        Assert.Equal(4, gun.ultimateLevel);
    }

    [Fact]
    public void GunCannotUpgradeAtEqualCoinsOrAtLevel10()
    {
        Harness.Reset();
        GunData gun = GunData.Load(GunData.TYPE.ICE);
        ObscuredPrefs.SetInt("TotalCoin", 200);
        Assert.False(gun.CanUpgrade());
        ObscuredPrefs.SetInt("TotalCoin", 100000);
        // At upgrade level 10 no upgrade is offered, even with 100000 coins.
        gun.upgradeTime = 10;
        Assert.False(gun.CanUpgrade());
    }

    [Fact]
    public void HeroDetailShowsStatsUnlocksAndUpgrades()
    {
        Harness.Reset();
        Add<CoinManager>();
        var panel = Add<PanelPlayer>();
        panel.upgradeEff = Add<ParticleSystem>();
        panel.anim = Add<Animator>();
        var bt = Add<BtHero>();
        bt.type = PlayerData.TYPE.MONEY;
        bt.lockIcon = new GameObject();
        bt.selectIcon = new GameObject();
        bt.level = Add<UILabel>();
        var go = new GameObject("HeroDetail");
        var widget = go.AddComponent<UIWidget>();
        // The widget starts transparent with its fade tween disabled; alpha 0 at 0.45 s and 1 by
        // 1.55 s show the delay and then the fade.
        widget.alpha = 0;
        var fade = go.AddComponent<TweenAlpha>();
        fade.from = 0;
        fade.enabled = false;
        var d = go.AddComponent<HeroDetail>();
        Add<HeroView>().popupCharacter = d;
        d.speed = Pips(8);
        d.heart = Pips(6);
        d.firerate = Pips(11);
        d.ability = Add<UILabel>();
        d.btUpgrade = new GameObject();
        d.btUnlock = new GameObject();
        d.btMax = new GameObject();
        d.unlockPrice = Add<UILabel>();
        d.btHeroes = new[] { bt };
        Host.Run(1);

        // Opened from the hero view, the panel waits 0.5 s before it fades in.
        bt.OnClick();
        Host.Run(0.45f);
        Assert.Equal(0, widget.alpha);
        Host.Run(1.1f);
        Assert.Equal(1, widget.alpha);
        Assert.Equal("Increase 20% coin earned", d.ability.text);
        // MONEY at level 0 shows 3 speed, 3 heart and 1 fire-rate pips.
        Assert.Equal(new[] { 3, 3, 1 }, new[] { Shown(d.speed), Shown(d.heart), Shown(d.firerate) });
        Assert.True(d.btUnlock.activeSelf);
        // Unlocking also selects the hero: its select icon turns on and HeroIndex becomes 1.
        d.OnUnlockClick();
        Assert.False(PlayerData.IsLock(PlayerData.TYPE.MONEY));
        Assert.True(bt.selectIcon.activeSelf);
        Assert.Equal(1, ObscuredPrefs.GetInt("HeroIndex", 0));

        // 300 coins cover exactly one upgrade: after two clicks coins are 0 and upgradeTime is 1,
        // so the second click found nothing to spend, and one fire-rate pip was added.
        CoinManager.instance.TotalCoin = 300;
        d.OnUpgradeClick();
        d.OnUpgradeClick();
        Assert.Equal(0, CoinManager.instance.TotalCoin);
        Assert.Equal(1, PlayerData.Load(PlayerData.TYPE.MONEY).upgradeTime);
        Assert.Equal(2, Shown(d.firerate));
        Assert.True(Is(panel.anim, "update"));

        // With the saved level forced to 10, Init shows 8 speed and 4 heart pips, hides Upgrade
        // and shows Max.
        ObscuredPrefs.SetInt("UpgradeCharMONEY", 10);
        d.Init(PlayerData.TYPE.MONEY, bt);
        Assert.Equal(new[] { 8, 4 }, new[] { Shown(d.speed), Shown(d.heart) });
        Assert.True(d.btMax.activeSelf);
        Assert.False(d.btUpgrade.activeSelf);
    }

    [Fact]
    public void StringCipherRoundTripsAndAnotherPhraseFails()
    {
        string secret = StringCipher.Encrypt("hello world", "pass");
        Assert.Equal("hello world", StringCipher.Decrypt(secret, "pass"));
        // A wrong passphrase may throw CryptographicException, which is caught, or return other
        // text; the test passes either way unless the plaintext comes back.
        string other = null;
        try { other = StringCipher.Decrypt(secret, "other"); }
        catch (CryptographicException) { }
        Assert.NotEqual("hello world", other);
    }
}

/*
 * Builds menu buttons, the shop, login and leaderboard rows from bare GameObjects. It checks them
 * against either the closed offline port or the game server process that Harness.StartServer
 * starts. The builders leave popups and boards inactive and fill only the fields each component
 * reads. Requests finish in real time, so network checks wait with RunUntil and then assert on
 * status text, states and saved ObscuredPrefs values. Host.Reset inside a test starts objects anew
 * while prefs survive; Harness.Reset also clears prefs and returns the server address to offline.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

/// <summary>Menu, shop, login and network.</summary>
public class MenuTests
{
    /// <summary>
    /// An empty object that is inactive unless asked otherwise and may be parented. It serves
    /// fields that only need something to switch on and off.
    /// </summary>
    static GameObject Go(Transform parent = null, bool active = false)
    {
        var go = new GameObject();
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The managers the buttons look up. MapController's listView is where opened popups and boards
    /// are expected to be registered.
    /// </summary>
    static void Menu()
    {
        Add<NetWorkControl>();
        Add<DeviceStatistics>();
        Add<MapController>();
        Add<AdManager>();
    }

    /// <summary>
    /// ingame starts active so the test can see opening the gacha hide it.
    /// </summary>
    static BtGacha Gacha()
    {
        var b = Add<BtGacha>();
        b.status = Add<UILabel>();
        b.status.gameObject.AddComponent<TweenScale>();
        b.effect = Go();
        b.gacha = Go();
        b.ingame = Go(null, true);
        b.anim = Add<SkeletonAnimation>();
        return b;
    }

    /// <summary>
    /// The board starts hidden. Clicking the button is expected to show it and fill its hero, gun
    /// and map texts.
    /// </summary>
    static BtDailyMission Daily()
    {
        var go = new GameObject();
        go.AddComponent<Image>();
        var b = go.AddComponent<BtDailyMission>();
        b.status = Add<Text>();
        b.effect = Go();
        b.board = Add<DailyChallengeBoard>();
        b.board.heroTxt = Add<Text>();
        b.board.gunTxt = Add<Text>();
        b.board.mapTxt = Add<Text>();
        b.board.gameObject.SetActive(false);
        return b;
    }

    /// <summary>
    /// The popup's tweens start from alpha 0 and zero scale. After OnCancel the popup should be
    /// back at exactly these values.
    /// </summary>
    static BtAds Ads()
    {
        var go = new GameObject();
        go.AddComponent<Image>();
        var b = go.AddComponent<BtAds>();
        b.status = Add<Text>();
        b.eff = Go();
        var p = Go();
        p.AddComponent<UIWidget>();
        p.AddComponent<TweenAlpha>().from = 0;
        p.AddComponent<TweenScale>().from = Vector3.zero;
        b.popup = p.AddComponent<PopupAds>();
        return b;
    }

    /// <summary>
    /// Adds FacebookManager before the button and steps one frame, so both have run their start-up
    /// before the test clicks or checks sign-in.
    /// </summary>
    static BtFacebook FbButton()
    {
        Add<FacebookManager>();
        var b = Add<BtFacebook>();
        b.resBoard = Add<RestoreBoard>();
        b.resBoard.dateTxt = Add<Text>();
        b.resBoard.gameObject.SetActive(false);
        Host.Step(0.05f);
        return b;
    }

    [Fact]
    public void ServerTimeArrives()
    {
        Harness.Reset();
        Harness.StartServer();
        DateTime got = DateTime.MinValue;
        Action<DateTime> h = t => got = t;
        NetWorkControl.On_GetTime += h;
        var net = Add<NetWorkControl>();
        // internetConnection turns true once the time request succeeds. The value passed to the
        // event must equal globalDatetime and lie within five seconds of the local clock.
        bool ok = Harness.RunUntil(() => net.internetConnection);
        // Unsubscribed before the asserts, so a failing assert leaves no handler on the static
        // event.
        NetWorkControl.On_GetTime -= h;
        Assert.True(ok);
        Assert.Equal(net.globalDatetime, got);
        Assert.InRange((DateTime.Now - got).TotalSeconds, -5, 5);
    }

    [Fact]
    public void UnreachableServerLeavesButtonsConnecting()
    {
        // Harness.Reset points GAME_SERVER_URL at closed port 9, so every request fails at once.
        Harness.Reset();
        int noNet = 0;
        Action h = () => noNet++;
        NetWorkControl.On_NoInternet += h;
        Menu();
        var gacha = Gacha();
        var daily = Daily();
        var ads = Ads();
        Harness.RunUntil(() => noNet > 0);
        // Two more seconds after the first failure show that On_NoInternet fired only once and the
        // buttons stayed waiting.
        Host.Run(2);
        NetWorkControl.On_NoInternet -= h;
        Assert.Equal(1, noNet);
        Assert.False(NetWorkControl.instance.internetConnection);
        // The gacha shows the literal text Connecting, while the daily and ads buttons show the
        // localized connecting string.
        Assert.Equal("Connecting", gacha.status.text);
        Assert.Equal(BtGacha.STATE.WAIT, gacha.State);
        Assert.Equal(CustomLocalization.Get("connecting"), daily.status.text);
        Assert.Equal(BtDailyMission.STATE.WAIT, daily.State);
        Assert.Equal(CustomLocalization.Get("connecting"), ads.status.text);
    }

    [Fact]
    public void GachaReadyThenFourHours()
    {
        Harness.Reset();
        Harness.StartServer();
        Add<NetWorkControl>();
        var g = Gacha();
        Assert.True(Harness.RunUntil(() => g.status.text == "Ready"));
        Assert.True(g.effect.activeSelf);
        g.OnClickBt();
        Assert.True(g.gacha.activeSelf);
        Assert.False(g.ingame.activeSelf);
        // ResetGacha starts the four-hour wait. After one 0.05 s frame the display already reads
        // 03:59:59, with the part second dropped.
        g.ResetGacha();
        Host.Step(0.05f);
        Assert.Equal("03:59:59", g.status.text);
        Assert.Equal(BtGacha.STATE.WAIT, g.State);
    }

    [Fact]
    public void DailyChallenge()
    {
        Harness.Reset();
        Harness.StartServer();
        Menu();
        var d = Daily();
        Assert.True(Harness.RunUntil(() => d.State == BtDailyMission.STATE.READY));
        Assert.Equal(CustomLocalization.Get("daily_challenge"), d.status.text);
        // GenDay stores whole days as current Ticks divided by TicksPerDay. For example,
        // 1,728,000,000,000 ticks is day 2.
        Assert.Equal(DeviceStatistics.instance.GetCurrentTime().Ticks / TimeSpan.TicksPerDay, ObscuredPrefs.GetInt("GenDay", 0));
        int hero = ObscuredPrefs.GetInt("DailyHero", 0);
        d.OnClickBt();
        Assert.True(d.board.gameObject.activeSelf);
        // Opening the board registers it in MapController's listView.
        Assert.Contains(d.board.gameObject, MapController.instance.listView);
        Assert.Equal(Constant.GetHeroName((PlayerData.TYPE)hero), d.board.heroTxt.text);
        Assert.Equal(Constant.GetGunName((GunData.TYPE)ObscuredPrefs.GetInt("DailyGun", 0)), d.board.gunTxt.text);

        // Done: the next start counts down to midnight.
        BtDailyMission.OnDoneDailyMission();
        // Host.Reset keeps prefs, so the new objects see the done mark set by OnDoneDailyMission.
        Host.Reset();
        Menu();
        d = Daily();
        Assert.True(Harness.RunUntil(() => d.status.text.Contains(":")));
        // Exactly hh:mm:ss, and the button stays in WAIT instead of READY.
        Assert.Matches(@"^\d\d:\d\d:\d\d$", d.status.text);
        Assert.Equal(BtDailyMission.STATE.WAIT, d.State);
    }

    [Fact]
    public void DailyPicksMadeOnceADay()
    {
        Harness.Reset();
        Harness.StartServer();
        // Three starts. Run 0 makes picks, run 1 is the same day, and run 2 follows a GenDay
        // cleared to 0.
        for (int run = 0; run < 3; run++)
        {
            Host.Reset();
            Menu();
            var d = Daily();
            Assert.True(Harness.RunUntil(() => d.State == BtDailyMission.STATE.READY));
            if (run == 1)
            {
                // A restart on the same day keeps the picks.
                Assert.Equal(99, ObscuredPrefs.GetInt("DailyHero", 0));
                // Setting GenDay to 0 makes the next start treat the saved picks as from an
                // earlier day.
                ObscuredPrefs.SetInt("GenDay", 0);
            }
            else if (run == 2)
            {
                // A fresh pick replaces the 99 marker and falls in 1 to 10.
                Assert.InRange(ObscuredPrefs.GetInt("DailyHero", 0), 1, 10);
            }
            // Marker written after every start. A start that keeps the day's picks must leave it
            // at 99.
            ObscuredPrefs.SetInt("DailyHero", 99);
        }
    }

    [Fact]
    public void RewardedVideoButton()
    {
        Harness.Reset();
        Harness.StartServer();
        Menu();
        var ads = Ads();
        GameObject popup = ads.popup.gameObject;
        Assert.True(Harness.RunUntil(() => ads.status.text == CustomLocalization.Get("ready")));
        ads.OnClick();
        // 1.1 s lets the opening tweens finish at full scale.
        Host.Run(1.1f);
        Assert.True(popup.activeSelf);
        Assert.Equal(Vector3.one, popup.transform.localScale);
        Assert.Contains(popup, MapController.instance.listView);
        ads.OnWatchAds();
        // Watching starts a two-hour wait. The pattern accepts 02:00:00, or 01:59:xx if a second
        // boundary has passed.
        Assert.Matches("^(01:59:|02:00:00)", ads.status.text);
        ads.OnCancel();
        Host.Run(1.1f);
        // Cancel plays the tweens back to the start values set in Ads() and removes the popup from
        // listView.
        Assert.Equal(0, popup.GetComponent<TweenAlpha>().value);
        Assert.Equal(Vector3.zero, popup.transform.localScale);
        Assert.DoesNotContain(popup, MapController.instance.listView);
    }

    [Fact]
    public void FacebookLoginAndBackup()
    {
        Harness.Reset();
        Harness.StartServer();
        var b = FbButton();
        b.OnFbClick();
        // A click is expected to move the button to x 5000 at once.
        Assert.Equal(5000, b.transform.localPosition.x);
        // Reported with the Facebook id, the server keeps a backup.
        Add<DeviceStatistics>();
        Host.Step(0.05f);
        // isRequest turns true once the device report has completed.
        Assert.True(Harness.RunUntil(() => DeviceStatistics.isRequest));

        // The next start signs the player in again, without a click.
        Host.Reset();
        // Cached player and Facebook session are cleared. The new button must hide itself and sign
        // in, giving a player whose id matches the current access token.
        FacebookManager.player = null;
        Facebook.Unity.FB.LogOut();
        b = FbButton();
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.UserId, FacebookManager.player.userID);

        // Another device: logging in finds the backup.
        Harness.Reset();
        Harness.StartServer();
        b = FbButton();
        b.OnFbClick();
        Assert.True(Harness.RunUntil(() => b.resBoard.gameObject.activeSelf));
        // The restore board shows today's short date, the day the backup was made above.
        Assert.Equal(DateTime.Now.ToShortDateString(), b.resBoard.dateTxt.text);
    }

    [Fact]
    public void LeaderboardRows()
    {
        Harness.Reset();
        // Friends are cleared, so the single-entry check below counts only these two rows.
        Add<FacebookManager>().OnSettingConnect();
        FacebookManager.playerFriends.Clear();
        var r = Add<ScoreItem>();
        r.avatar = Add<UITexture>();
        r.lbName = Add<UILabel>();
        r.lbIndex = Add<UILabel>();
        r.lbScore = Add<UILabel>();
        r.flagIcon = Add<UISprite>();
        // The name shows Ann, the index 3 and the score 1200. The object is renamed to the rank
        // padded to six digits, 000003, and the flag sprite is the lowercased country code.
        r.Init("7", "1200", "Ann", "3", "VN");
        Assert.Equal(new[] { "Ann", "3", "1200", "000003", "vn" },
            new[] { r.lbName.text, r.lbIndex.text, r.lbScore.text, r.gameObject.name, r.flagIcon.spriteName });
        Assert.NotNull(r.avatar.mainTexture);

        var p = Add<ScoreItem1>();
        p.avatar = Add<RawImage>();
        p.lbName = Add<Text>();
        p.lbIndex = Add<Text>();
        p.lbScore = Add<Text>();
        p.Init("7", "900", "Ann", "4");
        // Both rows were given 7 as first argument; they share one texture and add one entry to
        // playerFriends.
        Assert.Same(r.avatar.mainTexture, p.avatar.texture);
        Assert.Single(FacebookManager.playerFriends);
        // Rank -1 shows a question mark with the player's own name and avatar. The object name is
        // an underscore and -1 padded to six digits.
        p.InitPlayerPosition("-1", "0");
        Assert.Equal("?", p.lbIndex.text);
        Assert.Equal(FacebookManager.player.userName, p.lbName.text);
        Assert.Equal("_-000001", p.gameObject.name);
        Assert.Same(FacebookManager.player.avatar, p.avatar.texture);
    }

    /// <summary>
    /// The root starts inactive, so children added under it do not start until SetActive(true) at
    /// the end, when every field is filled. The three guns take enum values 0 to 2 in order.
    /// </summary>
    static ShopController BuildShop()
    {
        Add<CoinManager>();
        var root = Go();
        var shop = root.AddComponent<ShopController>();
        var view = Add<GunView>(root.transform);
        shop.gunView = view.gameObject;
        shop.heroView = Add<HeroView>(root.transform).gameObject;
        view.scroll = Add<ScrollRect>();
        view.guns = new ItemGun[3];
        for (int i = 0; i < 3; i++)
        {
            var g = view.guns[i] = Add<ItemGun>(view.transform);
            g.gunType = (GunData.TYPE)i;
            g.lockIcon = Go(g.transform);
            g.selectIcon = Go(g.transform);
        }
        var pop = view.popupGun = Add<PopupGun>(view.transform);
        pop.nameTxt = Add<Text>();
        pop.levelTxt = Add<Text>();
        pop.damageTxt = Add<Text>();
        pop.chargeTxt = Add<Text>();
        pop.priceTxt = Add<Text>();
        pop.btUpgrade = Go();
        pop.btUnlock = Go();
        pop.btMax = Go();
        pop.gameObject.SetActive(false);
        root.SetActive(true);
        return shop;
    }

    [Fact]
    public void GunShop()
    {
        Harness.Reset();
        GunData.Unlock(GunData.TYPE.ROCKET);
        // Index 1 is made current, so guns[1] should carry the select icon.
        GunData.SetIndex(1);
        ShopController shop = null;
        // Upgrade1 is built only when loaded. Buying from the offer is expected to load it and
        // open the hero tab.
        Host.RegisterScene("Upgrade1", () => shop = BuildShop());
        Add<GameManager>().loadingScr = Add<LoadingScreen>();
        var offer = Add<GunRecommend>();
        offer.nameTxt = Add<Text>();
        offer.priceTxt = Add<Text>();
        offer.currency = Add<Image>();
        offer.iconImage = Add<Image>();
        offer.currenySprite = new Sprite[2];
        offer.heroSprite = new Sprite[11];
        offer.InitHero(PlayerData.TYPE.MONEY);
        offer.OnBuy();
        Assert.True(shop.heroView.activeSelf);
        Assert.False(shop.gunView.activeSelf);

        shop.OnTab(shop.gunView);
        var view = shop.gunView.GetComponent<GunView>();
        ItemGun[] guns = view.guns;
        // Items appear one after another. After 0.35 s only the first shows; by 0.65 s the third
        // does too.
        Host.Run(0.35f);
        Assert.True(guns[0].gameObject.activeSelf);
        Assert.False(guns[1].gameObject.activeSelf);
        Host.Run(0.3f);
        Assert.True(guns[2].gameObject.activeSelf);
        Assert.True(guns[1].selectIcon.activeSelf);
        Assert.False(guns[0].selectIcon.activeSelf);
        view.OnRight();
        Host.Run(0.3f);
        // OnRight scrolls to horizontal position 0.2 within 0.3 s, compared to three decimals.
        Assert.Equal(0.2f, view.scroll.horizontalNormalizedPosition, 3);

        // POISON is locked and costs 150 gems.
        CoinManager.instance.TotalCrystal = 200;
        CoinManager.instance.TotalCoin = 1000;
        PopupGun pop = view.popupGun;
        guns[2].OnClick();
        Assert.True(pop.gameObject.activeSelf);
        Assert.Same(pop.gameObject, shop.popupView);
        Assert.True(pop.btUnlock.activeSelf);
        Assert.Equal("150", pop.priceTxt.text);
        pop.OnUnlock();
        Assert.False(GunData.IsLock(GunData.TYPE.POISON));
        Assert.Equal(50, CoinManager.instance.TotalCrystal);
        // Unlocking also selects the gun, moving the select icon from guns[1] to guns[2].
        Assert.Equal(2, GunData.GetIndex());
        Assert.True(guns[2].selectIcon.activeSelf);
        Assert.False(guns[1].selectIcon.activeSelf);
        Assert.True(pop.btUpgrade.activeSelf);
        Assert.Equal("200", pop.priceTxt.text);
        pop.OnUpgrade();
        Assert.Equal(1, GunData.GetUpgradeTime(GunData.TYPE.POISON));
        Assert.Equal(800, CoinManager.instance.TotalCoin);
        // After one upgrade the price shown goes from 200 to 400.
        Assert.Equal("400", pop.priceTxt.text);

        shop.OnTab(shop.heroView);
        // Changing tab hides the gun items at once; the views swap once 0.35 s have passed.
        Assert.False(guns[0].gameObject.activeSelf);
        Host.Run(0.35f);
        Assert.True(shop.heroView.activeSelf);
        Assert.False(shop.gunView.activeSelf);
    }

    [Fact]
    public void ShopTutorial()
    {
        Harness.Reset();
        TalkDialogShop t = null;
        // Kept as a lambda so the same wiring is rebuilt after Host.Reset for the later visit.
        Action build = () =>
        {
            var gv = Add<GunView>();
            gv.guns = new ItemGun[0];
            gv.popupGun = Add<PopupGun>();
            var hd = Go(null, true);
            hd.AddComponent<UIWidget>();
            Add<HeroView>().popupCharacter = hd.AddComponent<HeroDetail>();
            t = Add<TalkDialogShop>();
            t.dialogTxtLabel = Add<Text>();
            t.dialogBg = new GameObject("bg", typeof(RectTransform));
            t.hand1 = Go();
            t.hand2 = Go();
            t.hand3 = Go();
            t.hand4 = Go();
            t.hand5 = Go();
            t.scroll = Add<ScrollRect>();
        };
        build();
        // Four seconds run the first part alone to step 3, which shows two localized lines joined
        // by a newline.
        Host.Run(4);
        Assert.Equal(3, t.Step);
        Assert.True(t.hand1.activeSelf);
        Assert.Equal(CustomLocalization.Get("shop_tut1") + "\n" + CustomLocalization.Get("shop_tut3"), t.dialogTxtLabel.text);
        t.Step = 4;
        Host.Run(1.2f);
        // From step 4 the tutorial moves on alone to step 6 within 1.2 s.
        Assert.Equal(6, t.Step);
        t.Step = 7;
        Host.Step(0.05f);
        Assert.True(t.hand2.activeSelf);
        // The gun popup is opened here so step 8 can be seen closing it.
        GunView.instance.popupGun.gameObject.SetActive(true);
        t.Step = 8;
        Host.Run(1.7f);
        Assert.False(GunView.instance.popupGun.gameObject.activeSelf);
        Assert.True(t.hand3.activeSelf);
        Assert.Equal(10, t.Step);
        // IsTutShop set to 1 records that the first part is done.
        Assert.Equal(1, ObscuredPrefs.GetInt("IsTutShop", 0));

        // The upgrade part, on a later visit.
        Host.Reset();
        // The static tutUpgrade flag selects the upgrade part, and finishing that part clears it.
        TalkDialogShop.tutUpgrade = true;
        build();
        // The hero popup is opened so step 25 can be seen closing it.
        HeroView.instance.popupCharacter.gameObject.SetActive(true);
        Host.Run(1.2f);
        Assert.True(t.hand4.activeSelf);
        t.Step = 22;
        Host.Run(1.7f);
        Assert.True(t.hand5.activeSelf);
        t.Step = 25;
        Host.Run(0.6f);
        Assert.False(HeroView.instance.popupCharacter.gameObject.activeSelf);
        Assert.Equal(1, ObscuredPrefs.GetInt("IsTutShop1", 0));
        Assert.False(TalkDialogShop.tutUpgrade);
        // After the upgrade part the tutorial returns to step 10 with hand3 shown.
        Host.Run(1.2f);
        Assert.True(t.hand3.activeSelf);
        Assert.Equal(10, t.Step);
    }
}

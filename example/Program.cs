/*
 * Runs the game without the editor. Each scene name is tied to a builder with Host, Splash is
 * loaded, and the player loop is stepped in fixed frames. Afterwards the menu's labels are read
 * through five static fields that only BuildMenu fills. Those reads need Splash to have switched
 * to Menu during the loop, because the fields stay null until the Menu builder runs. Add and
 * Inactive differ only in whether the object is deactivated before its component is attached.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// The start: does Unity's part and no more. It registers the scenes it hosts, loads Splash,
/// steps the player loop and, once Splash has loaded the menu, prints what the menu shows.
/// </summary>
public static class Start
{
    /// <summary>
    /// Filled by BuildMenu and read only by Main's prints after the loop, so all five are null
    /// until the Menu scene is built.
    /// </summary>
    static StaminaBoard stamina;
    static BtAds ads;
    static BtGacha gacha;
    static BtDailyMission daily;
    static BtFacebook facebook;

    public static void Main()
    {
        // Both names are registered before the first LoadLevel, so Menu is already known when
        // Splash asks for it.
        Host.RegisterScene("Splash", () => Add<Splash>("Splash"));
        Host.RegisterScene("Menu", BuildMenu);
        Application.LoadLevel("Splash");
        // Requests to the game server finish in real time, so frames are paced.
        for (int i = 0; i < 100; i++)
        {
            // 100 steps of 0.05 s give 5 s of game time, and the 20 ms sleeps add about 2 s of
            // wall time for server replies to land.
            Host.Step(0.05f);
            Thread.Sleep(20);
        }
        Console.WriteLine("level:            " + Application.loadedLevelName);
        Console.WriteLine("sessionCount:     " + PlayerPrefs.GetInt("sessionCount", 0));
        // CoinManager.instance is the component added in BuildMenu, set by its Awake.
        Console.WriteLine("coins, gems:      " + CoinManager.instance.TotalCoin + ", " + CoinManager.instance.TotalCrystal);
        Console.WriteLine("stamina:          " + stamina.staminaTxt.text + " " + stamina.timeTxt.text);
        Console.WriteLine("gacha:            " + gacha.status.text);
        Console.WriteLine("daily challenge:  " + daily.status.text);
        Console.WriteLine("ads:              " + ads.status.text);
        // activeSelf reads only the button's own flag and ignores its Panel parent.
        Console.WriteLine("facebook button:  " + (facebook.gameObject.activeSelf ? "shown" : "hidden"));
        Console.WriteLine("update notice:    " + DeviceStatistics.instance.title + ": " + DeviceStatistics.instance.message);
    }

    /// <summary>
    /// The menu scene, wired as the editor wires it: managers first, then the buttons.
    /// </summary>
    static void BuildMenu()
    {
        // Managers are added to active objects, so each Awake runs inside AddComponent; those that
        // set a static instance, such as CoinManager and AdManager, do so before any button below
        // is activated and reads it.
        Add<NetWorkControl>("NetWorkControl");
        Add<DeviceStatistics>("DeviceStatistics");
        Add<AdManager>("AdManager");
        // FacebookManager's Awake starts a login right here if an earlier run saved auto_login as
        // 1.
        Add<FacebookManager>("FacebookManager");
        Add<CoinManager>("CoinManager");
        Add<MapController>("MapController");
        // EffectSpawn is added active, so its Awake has already run before the three done-effect
        // fields below are assigned.
        EffectSpawn effects = Add<EffectSpawn>("EffectSpawn");
        effects.coinEffDone = Add<ParticleSystem>("CoinEffDone").gameObject;
        effects.gemEffDone = Add<ParticleSystem>("GemEffDone").gameObject;
        effects.staminaEffDone = Add<ParticleSystem>("StaminaEffDone").gameObject;

        // Kept inactive so its Awake waits for the SetActive(true) below, after popupSlot and both
        // labels are wired; the same pattern repeats for every button.
        stamina = Inactive<StaminaBoard>("StaminaBoard");
        stamina.popupSlot = Inactive<PopupSlot>("PopupSlot");
        stamina.staminaTxt = Add<UILabel>("StaminaTxt");
        stamina.timeTxt = Add<UILabel>("TimeTxt");
        stamina.gameObject.SetActive(true);

        BtCoin coin = Inactive<BtCoin>("BtCoin");
        coin.gemId = 10;
        coin.value = 1000;
        coin.buttonImg = new Sprite[] { new Sprite(), new Sprite() };
        coin.buttonBuy = Add<Image>("ButtonBuy");
        coin.gameObject.SetActive(true);

        ads = Inactive<BtAds>("BtAds");
        ads.gameObject.AddComponent<Image>();
        ads.status = Add<Text>("Status");
        ads.eff = new GameObject("Eff");
        ads.popup = Inactive<PopupAds>("PopupAds");
        // The popup's tweens are attached while it is still inactive, so they are in place
        // whenever it is first activated.
        ads.popup.gameObject.AddComponent<TweenAlpha>();
        ads.popup.gameObject.AddComponent<TweenScale>();
        ads.gameObject.SetActive(true);

        gacha = Inactive<BtGacha>("BtGacha");
        gacha.status = Add<UILabel>("Status");
        gacha.status.gameObject.AddComponent<TweenScale>();
        gacha.effect = new GameObject("Effect");
        gacha.gacha = new GameObject("Gacha");
        // Unlike Effect and Ingame, the Gacha object starts hidden.
        gacha.gacha.SetActive(false);
        gacha.ingame = new GameObject("Ingame");
        gacha.anim = Add<SkeletonAnimation>("Anim");
        gacha.gameObject.SetActive(true);

        daily = Inactive<BtDailyMission>("BtDailyMission");
        daily.gameObject.AddComponent<Image>();
        daily.status = Add<Text>("Status");
        daily.effect = new GameObject("Effect");
        daily.board = Inactive<DailyChallengeBoard>("DailyChallengeBoard");
        daily.board.heroTxt = Add<Text>("Hero");
        daily.board.gunTxt = Add<Text>("Gun");
        daily.board.mapTxt = Add<Text>("Map");
        daily.gameObject.SetActive(true);

        facebook = Inactive<BtFacebook>("BtFacebook");
        // Parented before activation, so the button wakes already inside Panel, which is active as
        // every new GameObject is.
        facebook.transform.SetParent(new GameObject("Panel").transform);
        facebook.resBoard = Inactive<RestoreBoard>("RestoreBoard");
        facebook.resBoard.dateTxt = Add<Text>("Date");
        facebook.gameObject.SetActive(true);

        SettingController setting = Inactive<SettingController>("SettingController");
        setting.gameObject.AddComponent<TweenPosition>();
        setting.musicAnim = Add<Animator>("Music");
        setting.soundAnim = Add<Animator>("Sound");
        setting.connectedFb = new GameObject("ConnectedFb");
        // The connected-Facebook marker starts hidden; the other setting objects stay active.
        setting.connectedFb.SetActive(false);
        setting.popupAsk = new GameObject("PopupAsk");
        setting.textGuide = new GameObject("TextGuide");
        setting.noData = new GameObject("NoData");
        setting.loading = new GameObject("Loading");
        setting.inputField = Add<InputField>("InputField");
        setting.gameObject.SetActive(true);
    }

    /// <summary>
    /// The object is active from creation, so T's Awake and OnEnable run inside AddComponent,
    /// before the caller sets any field.
    /// </summary>
    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// An object whose fields are wired before it wakes, as a scene's objects are.
    /// </summary>
    static T Inactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // Deactivating first holds back Awake until the caller activates the object; those never
        // activated, such as the popups and boards, stay unwoken.
        go.SetActive(false);
        return go.AddComponent<T>();
    }
}

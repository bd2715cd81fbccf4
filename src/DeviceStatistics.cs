/*
 * Reports this Android device and its saved stage records to a game server, then applies the
 * server's reply and keeps a server-based clock. Start reads the device's Secure android_id
 * through Java interop and calls PushInfo, which starts the info push and a time request as two
 * concurrent coroutines. A successful info reply goes to BindingInfo, which fills the
 * update-prompt fields, saves ad settings in ObscuredPrefs, adds promoted games and sets isInit.
 * PushStage and GetListHighScore do nothing until isInit is set. GetCurrentTime and GetNextDayTime
 * add realtime elapsed since the last good RequestTime to the server time.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DeviceStatistics : MonoBehaviour
{
    public static DeviceStatistics instance;
    /// <summary>
    /// Start replaces this value with the device's android_id before PushInfo builds the first
    /// form; every request form sends it as the device identity.
    /// </summary>
    public static string androidID = "9c078ad4871b80d5";
    /// <summary>
    /// Set only in BindingInfo, which runs only after an info push without error.
    /// </summary>
    public static bool isInit;
    /// <summary>
    /// Start clears this; PushInfoProgress sets it once its request finishes, whether or not it
    /// failed.
    /// </summary>
    public static bool isRequest = true;
    public static bool needUpdate;
    /// <summary>
    /// Both BindingInfo (from curr_time) and RequestTime (the whole reply body) write here, so it
    /// holds whichever reply arrived last.
    /// </summary>
    public static string currentTime = string.Empty;
    public string advertiserID = string.Empty;
    public string title;
    public string message;
    public string url;
    public bool isGameCenterConnect = false;

    /// <summary>
    /// Created in Start before PushInfo runs, because BindingInfo adds to it; entries are kept
    /// unique by packageName.
    /// </summary>
    public List<MoreGameData> moreGameDatas;
    /// <summary>
    /// Server time at the instant timeStartSecond was read; both stay at their defaults until
    /// RequestTime succeeds.
    /// </summary>
    public DateTime systemTime;
    public float timeStartSecond;

    /// <summary>
    /// Start must run on Android, since every step calls into Java classes.
    /// </summary>
    private void Start()
    {
        instance = this;
        isRequest = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject ContentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass SecureSettings = new AndroidJavaClass("android.provider.Settings$Secure");
        androidID = SecureSettings.CallStatic<string>("getString", ContentResolver, "android_id");
        moreGameDatas = new List<MoreGameData>();
        PushInfo();
    }

    /// <summary>
    /// Asks the plugin's static isPackageInstalled, passing the package name and the current
    /// activity.
    /// </summary>
    public static bool CheckInstallPackage(string packageName)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass pluginClass = new AndroidJavaClass("com.aaa.MoreGames");

        return pluginClass.CallStatic<bool>("isPackageInstalled", packageName, currentActivity);
    }

    /// <summary>
    /// The two coroutines run side by side and may finish in either order.
    /// </summary>
    public void PushInfo()
    {
        StartCoroutine(PushInfoProgress());

        StartCoroutine(RequestTime());
    }

    private IEnumerator PushInfoProgress()
    {
        var fbID = string.Empty;
        string fbName = string.Empty;
        if (FacebookManager.player != null)
        {
            fbID = FacebookManager.player.userID;
            fbName = FacebookManager.player.userName;
        }

        WWWForm form = new WWWForm();
        form.AddField("index", "info");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        form.AddField("facebook_id", fbID);
        form.AddField("user_name", fbName);
        form.AddField("email", FacebookManager.email);
        form.AddField("version_code", "1");
        string dataStage = string.Empty;
        // The checkscore flag is false until the first info push has built its stage data.
        bool isCheck = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("checkscore", false);
        // Builds 40 entries, 5 worlds by levels 1 to 8. For example world index 0, level 3, score
        // 1200, clear time 45 and combo 7 give "1.3.1200.45.7,", and each entry keeps its trailing
        // comma.
        for (int w = 0; w < 5; w++)
        {
            for (int l = 1; l <= 8; l++)
            {
                int score = Constant.GetHighScore(w, l);
                if (!isCheck && score > 10000)
                {
                    score = 500;
                }
                Constant.SetHighScore(w, l, score);
                int combo = Constant.GetHighestCombo(w, l, Constant.GAME_MODE.CASUAL);
                int clearTime = Constant.GetTimeClear(w, l, Constant.GAME_MODE.CASUAL);
                dataStage += (w + 1).ToString() + "." + l.ToString() + "." + score + "." + clearTime + "." + combo + ",";
            }
        }
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("checkscore", true);
        form.AddField("data_stage", dataStage);
        WWW www = new WWW("https://api.game-server.example/index.php", form);
        yield return www;
        isRequest = true;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error push: " + www.error);
        }
        else
        {
            BindingInfo(www.text);
        }
    }

    private void BindingInfo(string text)
    {
        // isInit is set before parsing, so later calls are allowed even if fields of the reply are
        // absent.
        isInit = true;

        JSONNode rs = JSON.Parse(text);

        currentTime = rs["curr_time"].Value;

        title = rs["update"]["title"].Value;
        message = rs["update"]["message"].Value;
        url = rs["update"]["url"].Value;
        needUpdate = rs["update"]["force"].AsBool;
        string mainType = rs["main_ads"]["type"].Value;
        string secondaryType = rs["default_ads"]["type"].Value;

        // main_ads and default_ads can write the same key; default_ads is handled second, so when
        // both are "unity" the default_ads id is the one kept.
        if (mainType.Equals("unity"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("unityID", rs["main_ads"]["ads_id"].Value);
        }
        else if (mainType.Equals("admob"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("admobID", rs["main_ads"]["ads_id"].Value);
        }

        if (secondaryType.Equals("unity"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("unityID", rs["default_ads"]["ads_id"].Value);
        }
        else if (secondaryType.Equals("admob"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("admobID", rs["default_ads"]["ads_id"].Value);
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("main_ads_type", mainType);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("main_ads_id", rs["main_ads"]["ads_id"].Value);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("default_ads_type", secondaryType);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("default_ads_id", rs["default_ads"]["ads_id"].Value);

        // Skips games already rewarded and package names already in the list. A new entry starts
        // loading its banner through RequestImg before it is added.
        for (int i = 0; i < rs["more_game"].Count; i++)
        {
            string packageName = rs["more_game"][i]["package_name"].Value;
            if (MoreGameData.IsRewarded(packageName)) continue;
            bool exists = false;
            for (int j = 0; j < moreGameDatas.Count; j++)
            {
                if (moreGameDatas[j].packageName.Equals(packageName)) exists = true;
            }
            if (exists) continue;
            MoreGameData newData = new MoreGameData();
            newData.url = rs["more_game"][i]["banner"].Value;
            newData.packageName = packageName;
            newData.type = rs["more_game"][i]["type"].Value;
            newData.value = rs["more_game"][i]["value"].AsInt;
            newData.RequestImg();
            moreGameDatas.Add(newData);
        }
    }

    /// <summary>
    /// Only sends once isInit is set; otherwise the result is dropped silently. The reply is
    /// awaited but never read.
    /// </summary>
    public void PushStage(int world, int level, int score, int clearTime, int combo)
    {
        if (isInit)
        {
            StartCoroutine(PushScore(world, level, score, clearTime, combo));
        }
    }

    private IEnumerator PushScore(int world, int level, int score, int clearTime, int combo)
    {
        WWWForm form = new WWWForm();
        form.AddField("index", "push_astage_data");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        // world comes in zero-based and is sent one-based; level is sent as given.
        form.AddField("world", (world + 1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("high_score", score);
        form.AddField("clear_time", clearTime.ToString());
        form.AddField("high_combo", combo.ToString());
        form.AddField("version_code", "3");
        WWW www = new WWW("https://api.game-server.example/index.php", form);
        yield return www;
    }

    /// <summary>
    /// OnDone receives the raw reply text. It is not called when isInit is unset or the request
    /// fails.
    /// </summary>
    public void GetListHighScore(int world, int level, int fromID, int num, Action<string> OnDone)
    {
        if (isInit)
        {
            StartCoroutine(ProcessGetHighScore(world, level, fromID, num, OnDone));
        }
    }

    IEnumerator ProcessGetHighScore(int world, int level, int fromID, int num, Action<string> OnDone)
    {
        WWWForm form = new WWWForm();
        form.AddField("index", "lb_single");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        // facebook_id is added only when a player is known; otherwise the form has no such field.
        if (FacebookManager.player != null)
        {
            string fbID = FacebookManager.player.userID;
            form.AddField("facebook_id", fbID);
        }
        form.AddField("world", (world + 1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("data_type", "high_score");
        form.AddField("from", fromID.ToString());
        form.AddField("num", num.ToString());
        form.AddField("type", "stage");
        WWW www = new WWW("https://api.game-server.example/index.php", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error get score: " + www.error);
        }
        else
        {
            if (OnDone != null)
                OnDone(www.text);
        }
    }

    public void SendTingTingEvent()
    {
    }

    /// <summary>
    /// For example systemTime 12:00:00, timeStartSecond 100 and realtimeSinceStartup 130 give
    /// 12:00:30.
    /// </summary>
    public DateTime GetCurrentTime()
    {
        return systemTime.AddSeconds(Time.realtimeSinceStartup - timeStartSecond);
    }

    /// <summary>
    /// Takes hours, minutes and seconds off the current time, then adds one day to reach the next
    /// midnight, so the result is 24 h minus h:m:s; at 23:15:20 it is 00:44:40.
    /// </summary>
    public TimeSpan GetNextDayTime()
    {
        DateTime date = systemTime.AddSeconds(Time.realtimeSinceStartup - timeStartSecond);
        DateTime nextDay = date.Subtract(new TimeSpan(date.Hour, date.Minute, date.Second)).AddDays(1);
        return nextDay - date;
    }

    /// <summary>
    /// The reply body is parsed as a Unix timestamp. A body that is not a number makes double.Parse
    /// throw, which ends the coroutine before the clock or the connection flag changes. On a
    /// request error nothing is changed.
    /// </summary>
    IEnumerator RequestTime()
    {
        WWWForm form = new WWWForm();
        WWW www = new WWW("https://api.game-server.example/index.php?index=get_time", form);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            currentTime = www.text;
            systemTime = NetWorkControl.UnixTimeStampToDateTime(double.Parse(currentTime));
            timeStartSecond = Time.realtimeSinceStartup;
            NetWorkControl.instance.internetConnection = true;
        }
    }

    /// <summary>
    /// On resume only, and only while NetWorkControl has no connection flagged, the server time is
    /// fetched again.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && !NetWorkControl.instance.internetConnection)
        {
            StartCoroutine(RequestTime());
        }
    }
}

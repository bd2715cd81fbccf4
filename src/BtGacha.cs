/*
 * Gacha button with a four-hour cooldown. The next ready time is kept in ObscuredPrefs under
 * "gacha". Each online frame, Update estimates the current time from the last network time and
 * shows either a countdown or Ready. ResetGacha starts a new cooldown and OnClickBt opens the
 * gacha screen only when ready.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class BtGacha : MonoBehaviour
{
    public static BtGacha instance;
    public enum STATE
    {
        WAIT,
        READY,
    }
    int notiId = -1;
    STATE state;
    public UILabel status;
    public GameObject effect;
    public GameObject gacha;
    public GameObject ingame;
    /// <summary>
    /// Time when the gacha next becomes ready; when offline, GetGachaTime returns this field
    /// unchanged.
    /// </summary>
    System.DateTime gachaTime;
    System.TimeSpan gachaTimeCooldown;
    public SkeletonAnimation anim;
    public STATE State
    {
        get { return state; }
        set
        {
            if (state != value)
            {
                state = value;
                OnChangeState();
            }
        }
    }


    public void OnChangeState()
    {
        if (state == STATE.WAIT)
        {
            effect.SetActive(false);
            status.GetComponent<TweenScale>().enabled = false;
            status.transform.localScale = new Vector3(1, 1, 1);
            anim.AnimationName = string.Empty;
        }
        else if (state == STATE.READY)
        {
            anim.AnimationName = "animation";
            effect.SetActive(true);
            status.GetComponent<TweenScale>().enabled = true;
        }
    }

    System.DateTime GetGachaTime()
    {
        if (NetWorkControl.instance.internetConnection)
        {
            string s = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("gacha", string.Empty);
            // With nothing stored, the ready time is now, so a first-time player can open the
            // gacha at once.
            if (s == string.Empty)
            {
                gachaTime = NetWorkControl.instance.globalDatetime;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("gacha", Constant.DtToString(gachaTime));
            }
            else
            {
                gachaTime = Constant.ToDateTime(s);
            }
        }
        return gachaTime;
    }
    void Start()
    {
        instance = this;
        if (!NetWorkControl.instance.internetConnection)
        {
            status.text = "Connecting";
        }
        GetGachaTime();
    }
    public void ResetGacha()
    {
        // Now is estimated as the last network time plus the seconds since it arrived, so a reset
        // at 10:00 is ready at 14:00.
        gachaTime = NetWorkControl.instance.globalDatetime.AddSeconds(Time.realtimeSinceStartup - NetWorkControl.instance.secondUpdateTime).AddHours(4);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("gacha", Constant.DtToString(gachaTime));
    }

    void OnEnable()
    {
        NetWorkControl.On_NoInternet += NetWorkControl_On_NoInternet;
        NetWorkControl.On_GetTime += NetWorkControl_On_GetTime;
    }

    void OnDisable()
    {
        NetWorkControl.On_NoInternet -= NetWorkControl_On_NoInternet;
        NetWorkControl.On_GetTime -= NetWorkControl_On_GetTime;
    }

    void OnDestroy()
    {
        NetWorkControl.On_NoInternet -= NetWorkControl_On_NoInternet;
        NetWorkControl.On_GetTime -= NetWorkControl_On_GetTime;
    }

    void NetWorkControl_On_GetTime(System.DateTime time)
    {
        GetGachaTime();
    }

    void NetWorkControl_On_NoInternet()
    {
        status.text = "Connecting";
    }

    void Update()
    {
        if (NetWorkControl.instance.internetConnection)
        {
            // Same clock estimate as ResetGacha: at 12:30:15 with a 14:00 ready time, the
            // countdown shows 01:29:45.
            System.DateTime t = NetWorkControl.instance.globalDatetime.AddSeconds(Time.realtimeSinceStartup - NetWorkControl.instance.secondUpdateTime);
            if (gachaTime.CompareTo(t) > 0)
            {
                System.TimeSpan dur = gachaTime - t;
                status.text = dur.Hours.ToString("00") + ":" + dur.Minutes.ToString("00") + ":" + dur.Seconds.ToString("00");
                // The setter ignores repeated values, so calling it every frame does not restart
                // the effects.
                State = STATE.WAIT;
            }
            else
            {
                status.text = "Ready";
                State = STATE.READY;
            }
        }
    }

    public void OnClickBt()
    {
        // Opening the gacha swaps the in-game panel for the gacha panel.
        if (NetWorkControl.instance.internetConnection && State == STATE.READY)
        {
            gacha.SetActive(true);
            ingame.SetActive(false);
            Constant.LogAnalytics("Menu Screen Action", "Touch gacha", "Show gacha screen", 0);
        }
    }
}

/*
 * Daily challenge button: once online, it compares today's day number with the day last completed,
 * shows a countdown or a ready state, and generates the day's hero, gun and map once per day into
 * ObscuredPrefs. The board opens only in READY, and OnDoneDailyMission marks the generated day as
 * played.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtDailyMission : MonoBehaviour
{
    public static BtDailyMission instance;
    bool isCarculate;
    public enum STATE
    {
        WAIT,
        READY,
    }
    STATE state;
    /// <summary>
    /// Day number of the last completed challenge, read once in Start; -1 means none.
    /// </summary>
    int playDay = -1;
    /// <summary>
    /// Day number for which DailyHero, DailyGun and DailyMap were last generated; -1 means never.
    /// </summary>
    int generateDay = -1;
    public Text status;
    public GameObject effect;

    public DailyChallengeBoard board;
    public STATE State
    {
        get { return state; }
        set
        {
            // Unlike the other state setters, this one reruns OnChangeState even when the value is
            // unchanged.
            state = value;
            OnChangeState();
        }
    }

   

    public void OnChangeState()
    {
        if (state == STATE.WAIT)
        {
            effect.SetActive(false);
            status.transform.localScale = new Vector3(1, 1, 1);
            GetComponent<Image>().color = new Color32(165, 165, 165, 255);
        }
        else if (state == STATE.READY)
        {
            effect.SetActive(true);
            GetComponent<Image>().color = Color.white;
        }
    }
    void Start()
    {
        instance = this;
        State = STATE.WAIT;
        status.text = CustomLocalization.Get("connecting");
        playDay = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SaveDay", -1);
        generateDay = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GenDay", -1);
        isCarculate = false;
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
        
    }

    void NetWorkControl_On_NoInternet()
    {
        status.text = CustomLocalization.Get("connecting");
    }

    void Update()
    {
        // Checks happen only in WAIT, so once READY the button stays ready until the object is
        // reloaded.
        if (State == STATE.WAIT)
        {
            if (NetWorkControl.instance != null && NetWorkControl.instance.internetConnection)
            {
                System.DateTime now = DeviceStatistics.instance.GetCurrentTime();
                // Days are compared by their count since year 1, so a month later is a new day.
                int day = (int)(now.Ticks / System.TimeSpan.TicksPerDay);
                if (playDay != day)
                {
                    State = STATE.READY;
                    status.text = CustomLocalization.Get("daily_challenge");
                    if (generateDay != day)
                    {
                        generateDay = day;
                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("GenDay", day);
                        // Random.Range with ints excludes the upper bound: hero 1 to 10, gun 0 to
                        // MAX - 1, map 13 to 39.
                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("DailyHero", Random.Range(1, 11));
                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("DailyGun", Random.Range(0, (int)GunData.TYPE.MAX));
                        int map = Random.Range(13, 40);
                        // Multiples of 8 are moved one up: 16, 24 and 32 become 17, 25 and 33.
                        if (map % 8 == 0)
                        {
                            map++;
                        }
                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("DailyMap", map);
                    }
                }
                else
                {
                    System.TimeSpan t = DeviceStatistics.instance.GetNextDayTime();
                    status.text = t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
                }
            }
        }
    }

    public void OnClickBt()
    {

        if (State == STATE.READY)
        {
            if (!MapController.instance.listView.Contains(board.gameObject))
            {
                MapController.instance.listView.Add(board.gameObject);
            }
            board.gameObject.SetActive(true);
            board.Init();
        }
    }

    /// <summary>
    /// Copies the generated day into SaveDay in prefs only; a running button keeps the playDay it
    /// read in Start.
    /// </summary>
    public static void OnDoneDailyMission()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SaveDay", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GenDay", -1));
    }
}

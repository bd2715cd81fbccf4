using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the game server's time and whether it can be reached.
/// </summary>
public class NetWorkControl : MonoBehaviour
{
    public static NetWorkControl instance;
    public static event Action On_NoInternet;
    public static event Action<DateTime> On_GetTime;

    public bool internetConnection;
    public DateTime globalDatetime;
    /// <summary>
    /// Time.realtimeSinceStartup when globalDatetime arrived.
    /// </summary>
    public float secondUpdateTime;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(RequestTime());
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Fetched again on resume while offline, as DeviceStatistics does.
        if (!pauseStatus && !internetConnection)
        {
            StartCoroutine(RequestTime());
        }
    }

    IEnumerator RequestTime()
    {
        WWW www = new WWW("https://api.game-server.example/index.php?index=get_time");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            globalDatetime = UnixTimeStampToDateTime(double.Parse(www.text));
            secondUpdateTime = Time.realtimeSinceStartup;
            // internetConnection is shared with DeviceStatistics, whose clock BtDailyMission and
            // BtAds read once it is set: its clock starts from this time too.
            if (DeviceStatistics.instance != null)
            {
                DeviceStatistics.instance.systemTime = globalDatetime;
                DeviceStatistics.instance.timeStartSecond = secondUpdateTime;
            }
            internetConnection = true;
            if (On_GetTime != null)
            {
                On_GetTime(globalDatetime);
            }
        }
        else
        {
            internetConnection = false;
            if (On_NoInternet != null)
            {
                On_NoInternet();
            }
        }
    }

    /// <summary>
    /// Unix seconds to local time.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp).ToLocalTime();
    }
}

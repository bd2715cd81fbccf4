/*
 * Button for a rewarded video with a two-hour cooldown between views. CheckAds polls Refresh every
 * second until a video is ready, and Refresh shows ready, connecting, or the time left. OnClick
 * opens the popup only when ready; OnWatchAds stores the watch time and restarts polling, and
 * OnCancel closes the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BtAds : MonoBehaviour
{
    public Text status;
    public GameObject eff;
    bool isReady;
    private int coin;
    void Start ()
    {
        StartCoroutine(CheckAds());
	}

    public PopupAds popup;
    public void Refresh()
    {

        if (NetWorkControl.instance.internetConnection)
        {
            string s = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("timeAds", string.Empty);
            System.DateTime currentDt = DeviceStatistics.instance.GetCurrentTime();
            System.DateTime pDT;
            if (s != string.Empty)
            {
                pDT = Constant.ToDateTime(s);
            }
            else
            {
                // With no stored time, the last view counts as exactly two hours ago, so the
                // button is ready at once.
                pDT = currentDt.AddHours(-2);
            }
            System.TimeSpan elapsed = currentDt - pDT;
            if (elapsed.TotalHours >= 2)
            {
                if (AdManager.IsReady())
                {
                    status.text = CustomLocalization.Get("ready");
                    status.color = Color.yellow;
                    eff.SetActive(true);
                    GetComponent<Image>().color = Color.white;
                    isReady = true;
                }
                else
                {
                    status.text = CustomLocalization.Get("connecting");
                    eff.SetActive(false);
                }
            }
            else
            {
                eff.SetActive(false);
                System.TimeSpan dur = new System.TimeSpan(2, 0, 0);
                // Time left is two hours minus elapsed: 0:45:10 elapsed shows 01:14:50.
                System.TimeSpan countdown = dur - elapsed;

                status.text = countdown.Hours.ToString("00") + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
                status.color = new Color32(0, 234, 255, 255);
                GetComponent<Image>().color = new Color32(165, 165, 165, 255);
            }
        }
        else
        {
            status.text = CustomLocalization.Get("connecting");
            eff.SetActive(false);
        }
    }

    IEnumerator CheckAds()
    {
        // Polling stops once isReady is set, so a ready button is not refreshed again until
        // OnWatchAds restarts it.
        while(isReady == false)
        {
            Refresh();
            yield return new WaitForSeconds(1f);
        }
    }
    public void OnClick()
    {
        Constant.LogAnalytics("Video Rewarded", "Touch button watch video", string.Empty, 0);
        if (isReady)
        {
            popup.Active();
            Constant.LogAnalytics("Video Rewarded", "Show popup watch video", string.Empty, 0);
        }
    }

    public void OnWatchAds()
    {
        // Clearing isReady both blocks OnClick and lets the restarted CheckAds loop run.
        isReady = false;
        Constant.LogAnalytics("Video Rewarded", "Select watch video", string.Empty, 0);
        // Refresh reads this back with Constant.ToDateTime and compares it against
        // DeviceStatistics.GetCurrentTime.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("timeAds", Constant.DtToString(System.DateTime.Now));
        StartCoroutine(CheckAds());
        Constant.LogAnalytics("Menu Screen Action", "Touch watch video", "Watch video", 0);
        Constant.LogFirebaseEvent("Watch video ads");
    }

    public void OnCancel()
    {
        Constant.LogAnalytics("Video Rewarded", "Cancel watch video", string.Empty, 0);
        popup.GetComponent<TweenAlpha>().PlayReverse();
        popup.GetComponent<TweenScale>().PlayReverse();
        Constant.LogAnalytics("Menu Screen Action", "Touch watch video", "Cancel video", 0);
        if (MapController.instance.listView.Contains(popup.gameObject))
        {
            MapController.instance.listView.Remove(popup.gameObject);
        }
    }
}

using UnityEngine;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Loads a rewarded video once DeviceStatistics has saved the AdMob id.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    bool isRequested;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The id comes with DeviceStatistics' info response, or is kept from an earlier run.
        if (!isRequested && ObscuredPrefs.GetString("admobID", string.Empty) != string.Empty)
        {
            isRequested = true;
            RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), ObscuredPrefs.GetString("admobID", string.Empty));
        }
    }

    public static bool IsReady()
    {
        return RewardBasedVideoAd.Instance.IsLoaded();
    }
}

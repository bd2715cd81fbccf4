/*
 * Test screen for rewarded video ads. It writes a status string to mes for each ad event, for load
 * requests, and for show requests. ShowAds only calls Show when the shared ad instance reports
 * that an ad is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Tesst : MonoBehaviour {

	public UnityEngine.UI.Text mes;
	void Start () {
		var rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Handlers attach to the shared ad instance each time Start runs, and OnDestroy removes them.
		rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;
		rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;
		rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
		rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
	}

	void OnDestroy () {
		// This removes exactly the handlers that Start added, so a destroyed screen no longer
		// receives ad events.
		var rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdLoaded -= RewardBasedVideo_OnAdLoaded;
		rewardBasedVideo.OnAdFailedToLoad -= RewardBasedVideo_OnAdFailedToLoad;
		rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
		rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
	}

	void RewardBasedVideo_OnAdRewarded (object sender, Reward e)
	{
		mes.text = "ads rewarded";
	}


	void RewardBasedVideo_OnAdClosed (object sender, System.EventArgs e)
	{
		mes.text = "ads closed";
	}

	void RewardBasedVideo_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		mes.text = "ads fail";
	}

	void RewardBasedVideo_OnAdLoaded (object sender, System.EventArgs e)
	{
		mes.text = "ads loaded";
	}

	public void LoadAds()
	{
		var rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Sends a default request with no targeting; the result is reported through OnAdLoaded or
		// OnAdFailedToLoad.
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, "YOUR_REWARDED_AD_UNIT_ID");
	}

	public void ShowAds()
	{
		if (RewardBasedVideoAd.Instance.IsLoaded ()) {
			mes.text = "ads show";
			RewardBasedVideoAd.Instance.Show ();
		} else {
			mes.text = "ads not loaded";
		}
	}
}

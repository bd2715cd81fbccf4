/*
 * Drives three dialog components and the ads test screen on the Host clock, then checks text,
 * sizes and active flags after set spans of time. Each component gets only the fields it reads.
 * Harness.Reset runs first so no earlier objects or prefs are present.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

/// <summary>Dialog bubbles and the ads test screen.</summary>
public class DialogAdsTests
{
    [Fact]
    public void DialogGrowsTypesHidesAndDetailStepsRun()
    {
        Harness.Reset();
        var d = Add<TalkDialog>();
        d.dialogTxtLabel = Add<UILabel>();
        d.dialogBg = d.gameObject.AddComponent<UISprite>();
        // Sixty characters. The 0.3 s window below expects 9 to 11 more, about 33 a second, so
        // typing ends near 1.8 s, well before the full-text check.
        string say = new string('a', 60);
        d.InitDialog(say, new Vector2(300, 90));
        // A 0.015 s step gives about 67 frames a second, so typing and the size tween are sampled
        // finely.
        Host.Run(1f, 0.015f);
        Assert.Equal(300, d.dialogBg.width);
        Assert.Equal(90, d.dialogBg.height);
        int typed = d.dialogTxtLabel.text.Length;
        Host.Run(0.3f, 0.015f);
        Assert.InRange(d.dialogTxtLabel.text.Length - typed, 9, 11);
        Host.Run(3f, 0.015f);
        Assert.Equal(say, d.dialogTxtLabel.text);
        Assert.True(d.gameObject.activeSelf);
        // One more second after the text is complete: the bubble and label are expected hidden and
        // the background back to width 104.
        Host.Run(1f, 0.015f);
        Assert.False(d.gameObject.activeSelf);
        Assert.False(d.dialogTxtLabel.gameObject.activeSelf);
        Assert.Equal(104, d.dialogBg.width);

        var idle = Add<TalkDialogIdle>();
        idle.dialogTxtLabel = Add<UILabel>();
        idle.InitDialog("Hi");
        Host.Run(0.5f);
        idle.Add(" all");
        Host.Run(0.5f);
        Assert.Equal("Hi all", idle.dialogTxtLabel.text);

        var det = Add<TalkDialogDetail>();
        det.dialogTxtLabel = Add<Text>();
        det.dialogBg = new GameObject();
        var rect = det.dialogBg.AddComponent<RectTransform>();
        det.container = new GameObject();
        det.hand1 = new GameObject();
        det.hand2 = new GameObject();
        foreach (var g in new[] { det.container, det.hand1, det.hand2 }) g.SetActive(false);
        Host.Run(1.5f);
        Assert.Equal(1, det.Step);
        Assert.Equal(new Vector2(500, 86), rect.sizeDelta);
        // The argument order makes the label text the expected prefix of the localized line. The
        // next assert rules out the empty prefix.
        Assert.StartsWith(det.dialogTxtLabel.text, CustomLocalization.Get("detail_tut1"));
        Assert.NotEmpty(det.dialogTxtLabel.text);
        det.Step = 2;
        Host.Run(1.1f);
        Assert.True(det.container.activeSelf && det.hand1.activeSelf);
        // Six seconds carry the sequence alone from step 2 to step 6, where hand2 replaces the
        // container and hand1.
        Host.Run(6f);
        Assert.Equal(6, det.Step);
        Assert.False(det.container.activeSelf || det.hand1.activeSelf);
        Assert.True(det.hand2.activeSelf);
    }

    [Fact]
    public void AdsScreenReportsNotLoadedThenLoadedRewardedClosed()
    {
        Harness.Reset();
        // The ad instance is shared: use up one that an earlier test's AdManager loaded.
        if (RewardBasedVideoAd.Instance.IsLoaded()) RewardBasedVideoAd.Instance.Show();
        var t = Add<Tesst>();
        t.mes = Add<Text>();
        Host.Step(0.05f);
        t.ShowAds();
        Assert.Equal("ads not loaded", t.mes.text);
        t.LoadAds();
        Assert.Equal("ads loaded", t.mes.text);
        var seen = new List<string>();
        // Records mes.text at the moment of the reward event, so the rewarded message is proven to
        // come before the closed one.
        System.EventHandler<Reward> onReward = (s, e) => seen.Add(t.mes.text);
        RewardBasedVideoAd.Instance.OnAdRewarded += onReward;
        t.ShowAds();
        RewardBasedVideoAd.Instance.OnAdRewarded -= onReward;
        Assert.Equal(new[] { "ads rewarded" }, seen);
        Assert.Equal("ads closed", t.mes.text);
        // Showing uses up the loaded ad, so a second show reports not loaded.
        t.ShowAds();
        Assert.Equal("ads not loaded", t.mes.text);
    }
}

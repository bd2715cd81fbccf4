/*
 * Runs the device report and the native bridge calls against a local server that each test starts,
 * polling with Harness.RunUntil until asynchronous answers arrive. StartStatistics resets static
 * state first, since flags such as isInit and isRequest outlive a test. The tests cover init data,
 * server time, leaderboard reads, package checks, the one-time high-score cap and the bridge's
 * answers.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The device report and the native bridge, against their stand-ins.</summary>
public class ServerTests
{
    /// <summary>
    /// Resetting the static flags before creating the component stops a previous test's init or
    /// request from satisfying the later waits.
    /// </summary>
    static DeviceStatistics StartStatistics()
    {
        Harness.Reset();
        Harness.StartServer();
        Environment.SetEnvironmentVariable("DEVICE_ID", "0123456789abcdef");
        DeviceStatistics.isInit = false;
        DeviceStatistics.isRequest = false;
        FacebookManager.player = null;
        // NetWorkControl is there but does not fetch: DeviceStatistics keeps its own server time.
        new GameObject("net").AddComponent<NetWorkControl>().enabled = false;
        return new GameObject("stats").AddComponent<DeviceStatistics>();
    }

    // Real HTTP: allow some real seconds.
    static void Wait(Func<bool> done)
    {
        // RunUntil returns false if done never turns true, and that fails the test here.
        Assert.True(Harness.RunUntil(done));
    }

    [Fact]
    public void DeviceStatisticsReportsToServer()
    {
        DeviceStatistics ds = StartStatistics();
        Constant.SetHighScore(4, 8, 7777);
        // Waiting on init alone could let the time assertions run before timeStartSecond is set.
        Wait(() => DeviceStatistics.isInit && ds.timeStartSecond > 0);

        Assert.Equal("0123456789abcdef", DeviceStatistics.androidID);
        Assert.Equal("Update", ds.title);
        Assert.Equal("admob-main-0001", ObscuredPrefs.GetString("admobID"));
        Assert.Equal("unity-default-0001", ObscuredPrefs.GetString("unityID"));
        Assert.Equal("com.example.moregame", ds.moreGameDatas[0].packageName);
        Assert.Equal(50, ds.moreGameDatas[0].value);
        Assert.InRange((ds.GetCurrentTime() - DateTime.Now).TotalMinutes, -1, 1);
        // The countdown ends at midnight (whole seconds).
        Assert.InRange((ds.GetCurrentTime() + ds.GetNextDayTime()).TimeOfDay.TotalSeconds, 0, 1);

        // The 40th stage entry of the info post and a pushed stage both reach the leaderboard.
        ds.PushStage(0, 3, 9876, 30, 9);
        string last = null;
        ds.GetListHighScore(4, 8, 0, 10, t => last = t);
        Wait(() => last != null);
        Assert.Contains("\"user_id\":\"0123456789abcdef\",\"name\":\"\",\"score\":7777", last);
        // Asked again until the push has been stored.
        string board = "";
        Wait(() =>
        {
            if (board == "")
            {
                // Null stops new requests while one is pending; the callback sets "" again when
                // 9876 is not yet ranked first, which sends another request.
                board = null;
                ds.GetListHighScore(0, 3, 0, 10, t => board = t.Contains("\"score\":9876,\"rank\":1") ? t : "");
            }
            return !string.IsNullOrEmpty(board);
        });

        Environment.SetEnvironmentVariable("INSTALLED_PACKAGES", "com.example.moregame");
        Assert.True(DeviceStatistics.CheckInstallPackage("com.example.moregame"));
        Assert.False(DeviceStatistics.CheckInstallPackage("com.example.other"));
    }

    [Fact]
    public void HighScoresOverTenThousandAreCappedOnlyOnce()
    {
        DeviceStatistics ds = StartStatistics();
        Constant.SetHighScore(0, 1, 20000);
        Constant.SetHighScore(0, 2, 10000);
        // The first request lowers 20000 to 500 but keeps exactly 10000, so only scores above
        // 10000 are capped.
        Wait(() => DeviceStatistics.isRequest);
        Assert.Equal(500, Constant.GetHighScore(0, 1));
        Assert.Equal(10000, Constant.GetHighScore(0, 2));

        Constant.SetHighScore(0, 1, 20000);
        // A second report after clearing isRequest must leave the new 20000 as it is.
        DeviceStatistics.isRequest = false;
        ds.PushInfo();
        Wait(() => DeviceStatistics.isRequest);
        Assert.Equal(20000, Constant.GetHighScore(0, 1));
    }

    [Fact]
    public void SdkBridgeReturnsNativeAnswers()
    {
        SDKBrigde.hello();
        SDKBrigde.message("hi");
        // The expected OS string is the running kernel's release, so this test needs /proc.
        string os = File.ReadAllText("/proc/sys/kernel/osrelease").Trim();
        Assert.Equal(os, SDKBrigde.GetOS());
        Assert.Equal("00000000-0000-0000-0000-000000000000", SDKBrigde.GetAdsID());
        Assert.Contains(SDKBrigde.GetDeviceType(), SDKBrigde.GetUserAgent());
        Assert.Contains(os, SDKBrigde.GetUserAgent());
        Assert.Equal(2, SDKBrigde.GetCountrycode().Length);
        Assert.Equal("", SDKBrigde.GetCarrierNetwork());
    }
}

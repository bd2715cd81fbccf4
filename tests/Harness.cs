using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared set-up: a private prefs folder, a clean host per test, the game server stand-in.</summary>
public static class Harness
{
    // A closed local port: requests fail at once, as offline.
    const string Offline = "http://127.0.0.1:9";
    static string serverUrl;

    static Harness()
    {
        string dir = Path.Combine(Path.GetTempPath(), "program-tests-" + Process.GetCurrentProcess().Id);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
    }

    public static void Reset()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Offline);
    }

    /// <summary>Starts the game server stand-in once and points WWW at it.</summary>
    public static void StartServer()
    {
        if (serverUrl == null)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            serverUrl = "http://127.0.0.1:" + port + "/";
            var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe")) { UseShellExecute = false };
            info.EnvironmentVariables["GAME_SERVER_URL"] = serverUrl;
            Process server = Process.Start(info);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
            for (int i = 0; i < 200; i++)
            {
                try { new WebClient().DownloadString(serverUrl + "index.php?index=get_time"); break; }
                catch (WebException) { Thread.Sleep(50); }
                if (i == 199) throw new Exception("the game server stand-in did not start");
            }
        }
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl.TrimEnd('/'));
    }

    /// <summary>An object holding one component, as a scene's object does.</summary>
    public static T Add<T>(Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>Steps frames until the condition holds; requests finish in real time, so the
    /// limit is real seconds.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            Host.Step(0.05f);
            Thread.Sleep(5);
        }
        return done();
    }
}

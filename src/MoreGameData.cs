using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A promoted game from the server's more_game list, with its banner.
/// </summary>
public class MoreGameData
{
    public string url;
    public string packageName;
    public string type;
    public int value;
    public Texture banner;

    public static bool IsRewarded(string packageName)
    {
        // Keyed by package name; false until a reward is saved.
        return ObscuredPrefs.GetBool("rewarded_" + packageName, false);
    }

    public void RequestImg()
    {
        // Run on DeviceStatistics, since this class is not a MonoBehaviour and cannot start
        // coroutines.
        DeviceStatistics.instance.StartCoroutine(LoadImg());
    }

    IEnumerator LoadImg()
    {
        WWW www = new WWW(url);
        yield return www;
        // On error, banner keeps its old value.
        if (string.IsNullOrEmpty(www.error))
        {
            banner = www.texture;
        }
    }
}

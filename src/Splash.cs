/*
 * Runs once at startup: clears all saved preferences when the stored version differs from VERSION,
 * counts the session and reports coin totals as user properties, initializes GameData, then loads
 * the Menu scene and applies the jin_pack unlocks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    private const string VERSION = "0.2";

    // Start is called before the first frame update
    void Start()
    {
        string version = PlayerPrefs.GetString("version", "0.0");
        // A first install reads the default "0.0", which differs from "0.2", so it also takes this
        // branch.
        if (version != VERSION)
        {
            // This also erases sessionCount, so the count restarts at 1 after a version change.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("version", VERSION);
        }

        int session = PlayerPrefs.GetInt("sessionCount", 0);
        session += 1;
        PlayerPrefs.SetInt("sessionCount", session);
        Constant.LogUserProperty("total_session", session.ToString());

        int totalCoinAll = Constant.GetTotalCoinAll();
        int totalCoin = Constant.GetTotalCoin();
        Constant.LogUserProperty("total_coin", totalCoinAll.ToString());
        Constant.LogUserProperty("curr_coin", totalCoin.ToString());

        GameData.GetInstance();

        Application.targetFrameRate = 40;
        Application.LoadLevel("Menu");
        Constant.AddTimePlay();

        bool isJin = ObscuredPrefs.GetBool("jin_pack", false);
        if (isJin)
        {
            PlayerData.UnLock(PlayerData.TYPE.GENJI);
            GunData.Unlock(GunData.TYPE.POISON);
        }
    }
}

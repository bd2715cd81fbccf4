using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Coins and gems, saved in ObscuredPrefs under the keys Constant reads.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Coins gained also count into the lifetime total (Constant.GetTotalCoinAll).
    /// </summary>
    public int TotalCoin
    {
        get { return Constant.GetTotalCoin(); }
        set
        {
            int earned = value - Constant.GetTotalCoin();
            if (earned > 0)
            {
                ObscuredPrefs.SetInt("TotalCoinAll", Constant.GetTotalCoinAll() + earned);
            }
            ObscuredPrefs.SetInt("TotalCoin", value);
        }
    }

    public int TotalCrystal
    {
        get { return ObscuredPrefs.GetInt("TotalCrystal", 0); }
        set { ObscuredPrefs.SetInt("TotalCrystal", value); }
    }

    public static void AddGem(int amount)
    {
        ObscuredPrefs.SetInt("TotalCrystal", ObscuredPrefs.GetInt("TotalCrystal", 0) + amount);
    }
}

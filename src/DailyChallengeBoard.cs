using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Shows the day's hero, gun and map picked by BtDailyMission.
/// </summary>
public class DailyChallengeBoard : MonoBehaviour
{
    public Text heroTxt;
    public Text gunTxt;
    public Text mapTxt;

    public void Init()
    {
        heroTxt.text = Constant.GetHeroName((PlayerData.TYPE)ObscuredPrefs.GetInt("DailyHero", 1));
        gunTxt.text = Constant.GetGunName((GunData.TYPE)ObscuredPrefs.GetInt("DailyGun", 0));
        // Maps count 8 levels a world: 17 is world 3, level 1.
        int map = ObscuredPrefs.GetInt("DailyMap", 13);
        mapTxt.text = (map / 8 + 1) + "-" + map % 8;
    }
}

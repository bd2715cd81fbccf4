using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One hero button of the shop's hero tab.
/// </summary>
public class BtHero : MonoBehaviour
{
    public PlayerData.TYPE type;
    public bool isLock;
    public GameObject lockIcon;
    public GameObject selectIcon;
    public UILabel level;

    void Start()
    {
        UpgradeStats();
        selectIcon.SetActive(ObscuredPrefs.GetInt("HeroIndex", 0) == (int)type);
    }

    public void UpgradeStats()
    {
        isLock = PlayerData.IsLock(type);
        lockIcon.SetActive(isLock);
        level.text = (PlayerData.Load(type).upgradeTime + 1).ToString();
    }

    /// <summary>
    /// Saves this hero as the one to play.
    /// </summary>
    public void Selected()
    {
        ObscuredPrefs.SetInt("HeroIndex", (int)type);
        foreach (BtHero bt in HeroDetail.instance.btHeroes)
        {
            bt.selectIcon.SetActive(bt == this);
        }
    }

    /// <summary>
    /// Shows the hero's detail; an unlocked hero is selected too.
    /// </summary>
    public void OnClick()
    {
        HeroView.instance.popupCharacter.Init(type, this);
        if (!isLock)
        {
            Selected();
        }
    }
}

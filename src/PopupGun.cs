/*
 * Fills a gun popup and handles its buttons. Init and InitLock both go through Show, which loads
 * the gun's saved data, writes its texts and shows exactly one of the unlock, upgrade or max
 * buttons. Show keeps the GunData and ItemGun in fields, so one of them must run before OnUpgrade
 * or OnUnlock. Prices come from the gun's GameData entry, which Info looks up by the type's name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gun's stats with its upgrade, or its unlock price while locked.
/// </summary>
public class PopupGun : MonoBehaviour
{
    public Text nameTxt;
    public Text levelTxt;
    public Text damageTxt;
    public Text chargeTxt;
    public Text priceTxt;
    public GameObject btUpgrade;
    public GameObject btUnlock;
    public GameObject btMax;
    GunData data;
    ItemGun item;

    GunDataConstant Info()
    {
        return GameData.GetInstance().listGun[data.type.ToString()];
    }

    void Show(GunData.TYPE type, ItemGun item, bool isLock)
    {
        this.item = item;
        data = GunData.Load(type);
        nameTxt.text = Constant.GetGunName(type);
        // The shown level is one more than upgradeTime, so a gun never upgraded shows 1.
        levelTxt.text = (data.upgradeTime + 1).ToString();
        damageTxt.text = data.damage.ToString();
        chargeTxt.text = data.chargeTime.ToString();
        bool isMax = data.upgradeTime >= GunData.MAX_UPGRADE;
        btUnlock.SetActive(isLock);
        btUpgrade.SetActive(!isLock && !isMax);
        btMax.SetActive(!isLock && isMax);
    }

    public void Init(GunData.TYPE type, ItemGun item)
    {
        Show(type, item, false);
        if (btUpgrade.activeSelf)
        {
            // Only set while an upgrade is possible: listLevel is indexed by the current
            // upgradeTime, so at upgradeTime 2 the price is listLevel[2].cost.
            priceTxt.text = Info().listLevel[data.upgradeTime].cost.ToString("N0");
        }
    }

    public void InitLock(GunData.TYPE type, ItemGun item)
    {
        Show(type, item, true);
        priceTxt.text = Info().unlockCost.ToString("N0");
    }

    public void OnUpgrade()
    {
        if (data.CanUpgrade())
        {
            // The cost is read before data.Upgrade(), so the coins charged match the price shown
            // for the current upgradeTime.
            CoinManager.instance.TotalCoin -= Info().listLevel[data.upgradeTime].cost;
            data.Upgrade();
            // Redraws the popup, showing the next price or the max button.
            Init(data.type, item);
        }
    }

    /// <summary>
    /// Paid in gems or coins as the gun's cost type says; the unlocked gun is then selected.
    /// </summary>
    public void OnUnlock()
    {
        GunDataConstant info = Info();
        bool gem = info.costType == Constant.COST_TYPE.GEM;
        CoinManager coins = CoinManager.instance;
        if ((gem ? coins.TotalCrystal : coins.TotalCoin) >= info.unlockCost)
        {
            if (gem)
            {
                coins.TotalCrystal -= info.unlockCost;
            }
            else
            {
                coins.TotalCoin -= info.unlockCost;
            }
            data.Unlock();
            item.OnClick();
        }
    }
}

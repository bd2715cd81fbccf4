using UnityEngine;

/// <summary>
/// One gun in the shop's list.
/// </summary>
public class ItemGun : MonoBehaviour
{
    public GunData.TYPE gunType;
    public GameObject lockIcon;
    public GameObject selectIcon;

    /// <summary>
    /// Hidden until GunView opens it.
    /// </summary>
    public void Init()
    {
        lockIcon.SetActive(GunData.IsLock(gunType));
        gameObject.SetActive(false);
    }

    public void Select()
    {
        selectIcon.SetActive(true);
    }

    public void UnSelect()
    {
        selectIcon.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A locked gun opens the buy popup; an unlocked one becomes the saved gun and opens its detail.
    /// </summary>
    public void OnClick()
    {
        bool isLock = GunData.IsLock(gunType);
        lockIcon.SetActive(isLock);
        if (isLock)
        {
            GunView.instance.OnOpenDetailBuy((int)gunType, this);
            return;
        }
        GunData.SetIndex((int)gunType);
        foreach (ItemGun gun in GunView.instance.guns)
        {
            gun.UnSelect();
        }
        Select();
        GunView.instance.OnOpenDetail((int)gunType, this);
    }
}

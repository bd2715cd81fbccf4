using UnityEngine;

/// <summary>
/// The shop's gun and hero tabs.
/// </summary>
public class ShopController : MonoBehaviour
{
    public static ShopController Instance;
    /// <summary>
    /// Set by an offer (GunRecommend.OnBuy) before the shop loads: "gun" or "hero".
    /// </summary>
    public static string startTab = "gun";
    public GameObject gunView;
    public GameObject heroView;
    public GameObject popupView;
    GameObject currentView;
    GameObject targetView;

    void Awake()
    {
        Instance = this;
        currentView = startTab == "hero" ? heroView : gunView;
        gunView.SetActive(currentView == gunView);
        heroView.SetActive(currentView == heroView);
        startTab = "gun";
    }

    /// <summary>
    /// A tab: the gun view plays its close first, then calls OpenTargetView.
    /// </summary>
    public void OnTab(GameObject view)
    {
        if (view == currentView)
        {
            return;
        }
        targetView = view;
        if (currentView == gunView)
        {
            GunView.instance.Close();
        }
        else
        {
            OpenTargetView();
        }
    }

    public void OpenTargetView()
    {
        currentView.SetActive(false);
        targetView.SetActive(true);
        currentView = targetView;
    }
}

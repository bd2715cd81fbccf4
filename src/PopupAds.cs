using UnityEngine;

/// <summary>
/// Asks whether to watch a rewarded video; BtAds.OnCancel plays its tweens back.
/// </summary>
public class PopupAds : MonoBehaviour
{
    public void Active()
    {
        gameObject.SetActive(true);
        GetComponent<TweenAlpha>().PlayForward();
        GetComponent<TweenScale>().PlayForward();
        if (!MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Add(gameObject);
        }
    }
}

/*
 * Shop button that trades crystals for coins; gemId is used as the crystal price.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtCoin : MonoBehaviour
{
    public int gemId;
    public int value;
    public Sprite[] buttonImg;
    public Image buttonBuy;
    void OnEnable()
    {
        // Affordability is checked only when the button is enabled, so its sprite does not change
        // while it stays shown.
        if (CoinManager.instance.TotalCrystal >= gemId)
        {
            buttonBuy.sprite = buttonImg[0];
        }
        else
        {
            buttonBuy.sprite = buttonImg[1];
        }
    }
    public void OnClick()
    {
        // A click without enough crystals does nothing.
        if (CoinManager.instance.TotalCrystal >= gemId)
        {
            CoinManager.instance.TotalCrystal -= gemId;
            CoinManager.instance.TotalCoin += value;
            EffectSpawn.instance.SpawnCoin(value, this.transform.position, Vector3.zero);
        }
    }
}

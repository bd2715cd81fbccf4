/*
 * Fills a recommendation card for either a gun or a hero, showing its icon, name, unlock price and
 * currency sprite from GameData. Each Init method records which kind it showed. OnBuy uses that
 * record to choose the shop tab before closing the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunRecommend : MonoBehaviour {

	public Text nameTxt;
	
	public Text priceTxt;
	public Image currency;
	public Image iconImage;
	public Sprite[] currenySprite;
	public Sprite[] gunSprite;
	public Sprite[] heroSprite;
	
	int index;

	public void InitGun(GunData.TYPE gunType)
	{
		this.gameObject.SetActive(true);
		GunDataConstant dataConstant = GameData.GetInstance().listGun[gunType.ToString()];

		// Sprite arrays are indexed by the enum's int value, so their order must match the enum
		// order.
		iconImage.sprite = gunSprite[(int)gunType];
		nameTxt.text = Constant.GetGunName(gunType);
		priceTxt.text = dataConstant.unlockCost.ToString("N0");
		
		if(dataConstant.costType == Constant.COST_TYPE.GEM)
		{
			// currenySprite[1] is used for gem prices and [0] for every other cost type.
			currency.sprite = currenySprite[1];
		}else
		{
			currency.sprite = currenySprite[0];
		}

		// 0 marks a gun card and 1 marks a hero card; OnBuy relies on this.
		index = 0;
	}

	public void InitHero( PlayerData.TYPE playerType)
	{
		this.gameObject.SetActive(true);
		iconImage.sprite = heroSprite[(int)playerType];
		PlayerDataConstant dataConstant = GameData.GetInstance().listChar[playerType.ToString()];
		nameTxt.text = Constant.GetHeroName(playerType);
		
		priceTxt.text = dataConstant.unlockCost.ToString("N0");
		if(dataConstant.costType == Constant.COST_TYPE.GEM)
		{
			currency.sprite = currenySprite[1];
		}else
		{
			currency.sprite = currenySprite[0];
		}
		index = 1;
	}

	public void OnBuy()
	{
		if(index == 0)
		{
			ShopController.startTab = "gun";
		}else
		{
			ShopController.startTab = "hero";
		}
		
		// Sets the static startTab before this call so the shop can read it once it opens.
		GameManager.instance.loadingScr.Close("Upgrade1");
	}
}

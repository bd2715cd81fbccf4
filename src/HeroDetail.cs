/*
 * Shows the selected hero's stats as rows of pips and switches between the unlock, upgrade and max
 * buttons. Init loads the hero's data and redraws the panel. The click handlers change the stored
 * data and redraw both this panel and the hero button.
 */
using UnityEngine;

public class HeroDetail : MonoBehaviour {

	public static HeroDetail instance;

	PlayerData data;

	public UIGrid speed;
	public UIGrid heart;
	public UIGrid firerate;
	public UILabel ability;

	public GameObject btUpgrade;
	public GameObject btUnlock;
	public GameObject btMax;
	public UILabel unlockPrice;

	public BtHero selectedHero;
	public BtHero prevvousHero;
	public BtHero[] btHeroes;

	bool isLock;

	void Awake ()
	{
		instance = this;

		// With no hero assigned yet, the panel starts hidden until Init shows it.
		if(selectedHero == null)
		{
			this.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		// Fades in after 0.5 s only when the panel is fully transparent.
		if(GetComponent<UIWidget>().alpha == 0)
		Invoke("SetAlphaOn",0.5f);
	}

	public void SetAlphaOn()
	{
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().PlayForward();
	}

	

	public void Init(PlayerData.TYPE indexChar, BtHero btHero)
	{
		selectedHero = btHero;

		this.gameObject.SetActive(true);

		// Only an unlocked hero is remembered as the previous hero.
		if(!selectedHero.isLock)
		prevvousHero = selectedHero;

		data = PlayerData.Load(indexChar);


		UpdateStats();
	}

	public void UpdateStats ()
	{
		// Speed pips grow one per two upgrades: upgradeTime 5 gives (int)2.5 + 3 = 5.
		int speedCount = (int)(data.upgradeTime / 2f) + 3;
		for(int i=0; i<speed.transform.childCount; i++)
		{
			speed.transform.GetChild(i).gameObject.SetActive(i < speedCount);
		}


		// Fractional health is truncated, so 2.5 shows 2 hearts.
		int heartCount = (int)data.health;
		for(int i=0; i<heart.transform.childCount; i++)
		{
			heart.transform.GetChild(i).gameObject.SetActive(i < heartCount);
		}

		// Shows one fire rate pip per upgrade plus one; for example, upgradeTime 4 shows 5 pips.
		int fireRateCount = data.upgradeTime + 1;
		for(int i=0; i<firerate.transform.childCount; i++)
		{
			firerate.transform.GetChild(i).gameObject.SetActive(i < fireRateCount);
		}

		switch(data.type)
		{
		case PlayerData.TYPE.DEFAULT:  
			ability.text = "None";
			break;
		case PlayerData.TYPE.MONEY:
			ability.text = "Increase 20% coin earned";
		    break;
		case PlayerData.TYPE.IRON:
			ability.text = "Power up when low HP";
			break;
		case PlayerData.TYPE.STORM:
			ability.text = "Chua nghi ra";
			break;
		}

		isLock = PlayerData.IsLock(data.type);

		btUnlock.SetActive(isLock);
		btUpgrade.SetActive(!isLock);
		btMax.SetActive(false);

		// Shows UpgradeCoin whether or not the hero is locked.
		unlockPrice.text = data.UpgradeCoin().ToString();


		if(!isLock)
		{
			// At 10 or more upgrades the max badge replaces the upgrade button.
			if(data.upgradeTime >= 10)
			{
				btMax.SetActive(true);
				btUpgrade.SetActive(false);
			}
		}
	}
	
	
	public void OnUpgradeClick()
	{
		// Coins equal to the cost are enough, and they are deducted before the upgrade is applied.
		if(data.UpgradeCoin() <= CoinManager.instance.TotalCoin)
		{
			SoundManager.PlaySound("Launch");
			CoinManager.instance.TotalCoin -= data.UpgradeCoin();
			data.Upgrade();

			PanelPlayer.instance.upgradeEff.Play();

			UpdateStats();
			selectedHero.UpgradeStats();

			PanelPlayer.instance.anim.Play("update");
		}


	}

	public void OnUnlockClick()
	{
		SoundManager.PlaySound("Unlock");
		PlayerData.UnLock(data.type);
		// Marks the hero unlocked, redraws, and selects it so it becomes the remembered previous
		// hero.
		isLock = false;

		UpdateStats();

		selectedHero.UpgradeStats();

		selectedHero.Selected();
		prevvousHero = selectedHero;
	}

	public void OnTrialClick()
	{
	}

}

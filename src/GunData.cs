/*
 * Builds a gun's stats by combining its level, stored in ObscuredPrefs, with the level table in
 * GameData. It also saves which gun is selected, which guns are unlocked, and each gun's upgrade
 * level. Each Load overload sets type and upgradeTime and then calls UpdateStats. UpdateStats must
 * run after any change to either field, because it looks up listGun by the enum name and listLevel
 * by upgradeTime. The prefs keys are built from enum names, so renaming an enum member loses the
 * data saved under the old name.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


public class GunData {

	public const int MAX_UPGRADE = 10;
	public enum TYPE : int {
		/// <summary>
		/// MAX counts the guns and is not a gun itself; stored ints are cast through this order, so
		/// inserting a member shifts every saved index.
		/// </summary>
		ICE = 0, ROCKET, POISON, FIRE, THUNDER, MELEE,PLASMA,FLASH,BOMB,BUG,MAX
	}

	public TYPE type;
	
	public float duration;
	public float chargeTime;
	
	public int upgradeTime;

	public float damage;
	public float fireRate;
	public Vector3 shootPoint;

	float progress;

	public int ultimateLevel;
	public float Progress
	{
		get { return progress;}
		// Clamps only from above: setting 1.4 stores 1, while a negative value is stored
		// unchanged.
		set
		{
			progress = value;
			progress = Math.Min(progress, 1);
		}
	}

	public static GunData Load ()
	{
		int index = GetIndex();
		// GetIndex returns -1 when no gun index was ever saved, and that case yields null.
		if(index < 0)  return null;

		GunData gunData = new GunData();
		gunData.type = (TYPE)index;
		gunData.upgradeTime = GunData.GetUpgradeTime(gunData.type);

		gunData.UpdateStats();

		return gunData;
	}

	public static GunData LoadDailyGun(GunData.TYPE index)
	{
		GunData gunData = new GunData();
		gunData.type = index;
		// Uses fixed level 9 and ignores the player's saved upgrade level for this type.
		gunData.upgradeTime = 9;
			
		gunData.UpdateStats();
			
		return gunData;
	}

	public static GunData Load (TYPE index)
	{
		GunData gunData = new GunData();
		gunData.type = index;
		gunData.upgradeTime = GunData.GetUpgradeTime(gunData.type);
		
		gunData.UpdateStats();
		
		return gunData;
	}

	public void UpdateStats ()
	{
		// In the TestGun scene the level is forced to 9, which also overrides a level just raised
		// by Upgrade.
		if(Application.loadedLevelName == "TestGun")
		{
			upgradeTime = 9;
		}

		chargeTime = GameData.GetInstance().listGun[type.ToString()].listLevel[upgradeTime].chargeTime;
		ultimateLevel = GameData.GetInstance().listGun[type.ToString()].listLevel[upgradeTime].ultimateLevel;
		damage = GameData.GetInstance().listGun[type.ToString()].listLevel[upgradeTime].damage;
		// Default duration: for example, ultimateLevel 3 gives 5 + 0.3 = 5.3. FIRE and BOMB
		// replace it below.
		duration = 5 + ultimateLevel * 0.1f;
	
		// Types without a case here, such as FLASH, BUG and BOMB, keep the fireRate and shootPoint
		// values they already hold.
		switch(type)
		{
		case TYPE.ICE :
			fireRate = 0.3f;
			shootPoint = new Vector3(0.8f, 0.314f, 0);
			break;
		case TYPE.ROCKET:
			fireRate = 0.5f;
			shootPoint = new Vector3(1.547f, 0.252f, 0);
			break;
		case TYPE.PLASMA:
			fireRate = 0.5f;
			shootPoint = new Vector3(1.547f, 0.252f, 0);
			break;

		case TYPE.THUNDER:
			fireRate = 0.5f;
			shootPoint = new Vector3(1f, 0.15f, 0);
			break;
		case TYPE.MELEE:
			fireRate = 0.5f;
			shootPoint = new Vector3(0.8f, 0.25f, 0);
			break;
		case TYPE.POISON :
			fireRate = 1f;
			shootPoint = new Vector3(1.547f, 0.252f, 0);
			break;
		case TYPE.FIRE :
			fireRate = 0.25f;
			shootPoint = new Vector3(1.03f, 0.254f, 0);
			
			// Reads the same ultimateLevel again, so level 3 gives 3 * 0.5 + 2 = 3.5.
			duration = GameData.GetInstance().listGun[type.ToString()].listLevel[upgradeTime].ultimateLevel * 0.5f + 2;
			break;
		case TYPE.BOMB:
			duration = 3 + ultimateLevel * 0.1f;
			break;
		}
	}

	public void Upgrade()
	{
		// The new level must still be a valid listLevel index, because UpdateStats reads that row
		// right after saving it.
		upgradeTime++;

		ObscuredPrefs.SetInt("UpgradeTime" + type, upgradeTime);

		UpdateStats();
	}

	public static int GetIndex()
	{
		return ObscuredPrefs.GetInt("GunIndex", -1);
	}

	public static void SetIndex(int index)
	{
		ObscuredPrefs.SetInt("GunIndex", index);
	}

	public bool IsLock ()
	{
		return ObscuredPrefs.GetInt("unlockgun" + type, 0) == 0;
	}

	public void Unlock()
	{
		ObscuredPrefs.SetInt("unlockgun" + type, 1);
	}

	public static bool IsLock (TYPE type)
	{
		return ObscuredPrefs.GetInt("unlockgun" + type, 0) == 0;
	}

	public static void Unlock( TYPE type)
	{
		ObscuredPrefs.SetInt("unlockgun" + type, 1);
	}

	public static int GetUpgradeTime(TYPE type)
	{
		return ObscuredPrefs.GetInt("UpgradeTime" + type, 0);
	}

	public bool CanUpgrade()
	{
		int totalCoin = Constant.GetTotalCoin();
		// Coins must be strictly greater than the cost: with a cost of 500, exactly 500 coins
		// returns false.
		if(upgradeTime <= 9)
		if( totalCoin > GameData.GetInstance().listGun[type.ToString()].listLevel[upgradeTime].cost)
		{
			return true;
		}

		return false;
	}
}

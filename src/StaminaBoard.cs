/*
 * Keeps a stamina pool that gains one point every STAMINA_MAX minutes, up to STAMINA_MAX plus a
 * bonus, and saves the count, bonus and last refill time in ObscuredPrefs. Start loads these and
 * runs CheckStamina, a coroutine that starts itself again every second while stamina is below the
 * maximum. SubtractStamina starts the loop again when it spends from a full pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using EasyMobile;
public class StaminaBoard : MonoBehaviour 
{	
	public static StaminaBoard instance;
	public PopupSlot popupSlot;
	int stamina;
	System.DateTime staminaTime;
	const int STAMINA_MAX = 8;
	public UILabel staminaTxt;
	public UILabel timeTxt;
	public Text staminaUI;
	public Text timeUI;

	int staminaBonus;

	const int STAMINA_LOAD = 8;
	/// <summary>
	/// The setter updates whichever label kinds are assigned, as current over maximum, e.g. "5/8",
	/// but it does not save; callers write "STAMINA" themselves.
	/// </summary>
	public int Stamina{
		get{
			return stamina;
		}
		set{
			stamina = value;
			if(staminaTxt != null)
			{
				staminaTxt.text = stamina + "/" + GetStaminaMax();
			}
			if(staminaUI != null)
			{
				staminaUI.text = stamina + "/" + GetStaminaMax();
			}
		}
	}

	void SetTime(string text){
		if(timeTxt != null)
		{
			timeTxt.text = text;
			// "Full" is a marker string: it is shown as the localized "ful" text in yellow, and
			// any other text, such as a countdown, is shown in gray.
			if(text == "Full")
			{
				timeTxt.text = CustomLocalization.Get("ful");
				timeTxt.color = Color.yellow;

			}else{
				timeTxt.color = Color.gray;
			}
		}

		if(timeUI != null)
		{
			timeUI.text = text;
			if(text == "Full")
			{
				timeUI.color = Color.yellow;
				timeUI.text = CustomLocalization.Get("ful");
			}else{
				timeUI.color = Color.gray;
			}
		}
	}
	public int GetStaminaMax(){
		return STAMINA_MAX + staminaBonus;
	}

	public void ExtraSlot()
	{
		popupSlot.OnActive();

		Constant.LogAnalytics("Menu Screen Action", "Touch more stamina", string.Empty, 0);
	}

	public void MoreSlot()
	{
		staminaBonus ++;

		ObscuredPrefs.SetInt("StaminaBonus", staminaBonus);

		Stamina = GetStaminaMax();
		ObscuredPrefs.SetInt ("STAMINA", stamina);

		Constant.LogAnalytics("Menu Screen Action", "Touch more stamina", "Buy slot", 0);
		Constant.LogFirebaseEvent ("Buy more stamina");
	}
	// Use this for initialization
	void Start () 
	{		
		instance = this;
		staminaBonus = ObscuredPrefs.GetInt("StaminaBonus", 0);

		Stamina = ObscuredPrefs.GetInt("STAMINA", STAMINA_MAX);
		var staminaText = ObscuredPrefs.GetString ("StatinaTime", string.Empty);
		// The vip flag replaces any stored bonus with 4, and this value is not written back here.
		if (ObscuredPrefs.GetBool("vip", false)) {
			staminaBonus = 4;
		}	
		if (staminaText == string.Empty) {
			staminaTime = System.DateTime.Now;
		} else {
			staminaTime = Constant.ToDateTime (staminaText);
		}

		StartCoroutine(CheckStamina());
	}

	void OnEnable()
	{
		Stamina = ObscuredPrefs.GetInt("STAMINA", STAMINA_MAX);
	}

	IEnumerator CheckStamina(){
		if (Stamina < GetStaminaMax ()) {
			System.TimeSpan ts = System.DateTime.Now - staminaTime;
			// Each whole interval since staminaTime becomes one point. For example, 20 minutes
			// gives 20 / 8 = 2 points, and staminaTime moves forward 16 minutes, so the 4 minutes
			// left over count toward the next point.
			int staminaPlus = (int)ts.TotalMinutes / STAMINA_MAX;
			ts = new System.TimeSpan(0, (int)ts.TotalMinutes % STAMINA_MAX, ts.Seconds);

			if (staminaPlus > 0) {
				Stamina = Mathf.Min (staminaPlus + stamina, GetStaminaMax());
				ObscuredPrefs.SetInt ("STAMINA", stamina);
				staminaTime = staminaTime.AddMinutes((staminaPlus*STAMINA_MAX));
				ObscuredPrefs.SetString("StatinaTime",Constant.DtToString(staminaTime));
			}
			if (Stamina >= GetStaminaMax())
			{
				SetTime ("Full");
			} else
			{
				// The countdown is staminaTime plus one interval minus now; with 4 minutes carried
				// over it starts near 04:00.
				System.TimeSpan t = staminaTime.AddMinutes(STAMINA_MAX) - System.DateTime.Now;
				SetTime (t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00"));
			}
			yield return new WaitForSeconds (1);
			// Starting a new coroutine each second keeps the loop going, and the else branch ends
			// it once the pool is full.
			StartCoroutine(CheckStamina());
		}else
		{			
			SetTime ("Full");
		}
	}

	public void AddStamina(int value){
		// This adds without clamping to the maximum.
		Stamina += value;
		ObscuredPrefs.SetInt ("STAMINA", stamina);
	}

	public bool SubtractStamina(int value = 1){
		// At or above max the refill loop has stopped, so the clock restarts from now and the loop
		// is started again.
		if (Stamina >= GetStaminaMax ()) {
			staminaTime = System.DateTime.Now;
			ObscuredPrefs.SetString ("StatinaTime", Constant.DtToString(staminaTime));

			Stamina -= value;
			ObscuredPrefs.SetInt ("STAMINA", stamina);

			StartCoroutine (CheckStamina ());
			return true;
		} else {
					
			// Below the maximum, a spend succeeds only if enough stamina is left; otherwise
			// nothing changes and the method returns false.
			if (Stamina >= value) {
				Stamina -= value;
				ObscuredPrefs.SetInt ("STAMINA", stamina);
				return true;
			}
			return false;
		}

	}
}

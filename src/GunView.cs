/*
 * Runs the gun tab of the shop. It pages a horizontal scroll list, marks the saved gun as
 * selected, opens the items one after another when the tab is enabled, and opens the detail popup
 * for an item. Close reverses the opening and then, after a delay, hands control to ShopController
 * to show the next view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class GunView : MonoBehaviour {

	public static GunView instance;
	public ItemGun[] guns;
	
	ItemGun selected;

	public PopupGun popupGun;
	

	public ScrollRect scroll;
	public void OnLeft()
	{
		// Paging is blocked while the shop dialog is playing.
		if(TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying == true)
		{
			return;
		}
		
		float cur = scroll.horizontalNormalizedPosition;
		// Moves the list a fifth of its range over 0.2 s, clamped at 0; for example, 0.1 tweens to
		// 0.
		LeanTween.value(gameObject, cur,Mathf.Max(0,cur - 0.2f) , 0.2f).setOnUpdate(( float value ) =>
		                                                                            {
			scroll.horizontalNormalizedPosition = value;
			
		}).setEase(LeanTweenType.easeOutQuad);
	}
	public void OnRight()
	{
		if(TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying == true)
		{
			return;
		}
		
		float cur = scroll.horizontalNormalizedPosition;
		// Same as OnLeft but moves right, clamped at 1; for example, 0.9 tweens to 1.
		LeanTween.value(gameObject, cur,Mathf.Min(1,cur + 0.2f) , 0.2f).setOnUpdate(( float value ) =>
		                                                                            {
			scroll.horizontalNormalizedPosition = value;
			
		}).setEase(LeanTweenType.easeOutQuad);
	}
	
	void Start () {
		instance = this;



		// When no gun was saved this is -1, so no item matches and every item is unselected.
		int selectedIndex = GunData.GetIndex();

		for(int i=0; i<guns.Length; i++)
		{
			guns[i].Init();
			if((int)guns[i].gunType == selectedIndex)
			{
				selected = guns[i];
				selected.Select();
			}
			else
			{
				guns[i].UnSelect();
			}
		}
	}

	void OnEnable()
	{
		StartCoroutine(Starting());

		Constant.LogAnalytics("Shop Screen Action", "Gun tab", "Show gun tab");
	}

	public void Close ()
	{
		// Stops any staggered opening still in progress, so no item opens after it has been
		// closed.
		StopAllCoroutines();
		for(int i=0; i< guns.Length; i++)
		{
			guns[i].Close();
		}

		// The 0.3 s wait lets the item close animations play; the method is called by name, so
		// renaming OnCloseDone breaks this call.
		Invoke("OnCloseDone",0.3f);
	}

	public void OnCloseDone()
	{
		ShopController.Instance.OpenTargetView();
	}

	IEnumerator Starting ()
	{
		// Waits 0.3 s first, then opens each item 0.1 s after the previous one.
		yield return new WaitForSeconds(0.3f);
		for(int i=0; i< guns.Length; i++)
		{
			guns[i].Open();
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void OnOpenDetail(int aType, ItemGun item)
	{
		popupGun.gameObject.SetActive(true);
		popupGun.Init((GunData.TYPE)aType, item);
		// Registers the popup with ShopController as the current popup view.
		ShopController.Instance.popupView = popupGun.gameObject;
		Constant.LogAnalytics( "Upgrade gun", "Show popup", string.Empty);
	}

	public void OnOpenDetailBuy(int aType, ItemGun item)
	{
		popupGun.gameObject.SetActive(true);
		// InitLock prepares the purchase view, whereas OnOpenDetail uses Init for the upgrade
		// view.
		popupGun.InitLock((GunData.TYPE)aType, item);
		ShopController.Instance.popupView = popupGun.gameObject;
		Constant.LogAnalytics( "Upgrade gun", "Show popup", string.Empty);
	}



}

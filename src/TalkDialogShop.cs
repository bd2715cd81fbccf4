/*
 * Runs two shop tutorials with a typing dialog, chosen in Start by the "IsTutShop" and
 * "IsTutShop1" prefs. On the first visit the scroll and all Toggles are locked and the steps start
 * at 0. On a later visit with tutUpgrade set, they start at 20; otherwise the dialog hides. Steps
 * with no case (3, 6, 10, 21, 24) are not moved forward by this class.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TalkDialogShop : MonoBehaviour {

	public static TalkDialogShop Instance =  null;
	public static bool tutUpgrade;
	public Text dialogTxtLabel;
	public GameObject dialogBg;
	string text;
	string dialogTxt;
	public bool play;

	public GameObject hand1;
	public GameObject hand2;
	public GameObject hand3;
	public GameObject hand4;
	public GameObject hand5;
	public ScrollRect scroll;

	int count;
	float timecount;
	const float timeMax = 0.03f;
	float soundCount;

	float stepTime;

	int step;

	bool always;
	public bool isPlaying = true;
	public int Step{
		get{
			return step;
		}
		set{
			step = value;
			stepTime = 0;
		}
	}
	void Start () {
		Instance = this;
		LeanTween.alpha ((RectTransform)dialogBg.GetComponent <RectTransform>(), 1, 1);
		if (ObscuredPrefs.GetInt ("IsTutShop", 0) == 1) 
		{
			if (ObscuredPrefs.GetInt ("IsTutShop1", 0) == 0 && tutUpgrade) {
				scroll.horizontal = false;
				isPlaying = true;
				Toggle[] toggles = FindObjectsOfType<Toggle> ();
				for (int i = 0; i < toggles.Length; i++) {
					toggles [i].interactable = false;
				}

				// Step 20 starts the upgrade tutorial, which later joins the shop tutorial again
				// at step 9.
				Step = 20;
			} else {
				gameObject.SetActive (false);
			}
		} else {
			scroll.horizontal = false;
			isPlaying = true;
			Toggle[] toggles = FindObjectsOfType<Toggle> ();
			for (int i = 0; i < toggles.Length; i++) {
				toggles [i].interactable = false;
			}
		}
	}

	public void InitDialog(string pText)
	{
		dialogTxt = pText;
		text = string.Empty;
		count = 0;
		timecount = 0;
		dialogTxtLabel.text = text;
		play = true;
	}

	public void InitDialog(string pText, Vector2 rect)
	{
		RectTransform rectTrans = dialogBg.GetComponent<RectTransform>();
		Vector2 startRec = rectTrans.sizeDelta;
		LeanTween.value(gameObject, startRec, rect, 0.3f).setOnUpdate((Vector2 value) =>{
			rectTrans.sizeDelta = value;
		}).setOnComplete(() =>{
			InitDialog(pText);
		});
	}

	public void Add(string subtext)
	{
		dialogTxt += subtext;
		play = true;
	}

	void Update () 
	{
		if (play) {
			if (count < dialogTxt.Length) {
				soundCount += Time.unscaledDeltaTime;
				if(soundCount > 0.1f)
				{
					soundCount -= 0.1f;
					SoundManager.PlaySound("talk");
				}
				timecount += Time.unscaledDeltaTime;
				if (timecount >= timeMax)
				{
					timecount -= timeMax;
					text += dialogTxt [count];
					count++;
				}

			} else {
				play = false;
				timecount = 0;
				SoundManager.StopSound ("talk");
			}
			dialogTxtLabel.text = text;
		}

		switch (step) {
		case 0:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				stepTime = 0;
				InitDialog (CustomLocalization.Get("shop_tut1"), new Vector2 (420, 150));
				Step ++;
			}
			break;
		case 1:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				stepTime = 0;
				Add ("\n" + CustomLocalization.Get ("shop_tut3"));
				hand1.SetActive (true);
				// Step 3 has no case, so the dialog waits there until Step is set to 4 from
				// outside.
				Step = 3;
			}				
			break;

		case 4:
				// This case runs for one frame and moves on to 5 at once.
				hand1.SetActive (false);
				InitDialog (CustomLocalization.Get ("well_done"));
				Step++;
			break;

		case 5:
			if (stepTime > 1) {
				stepTime = 0;
				// Sets the field directly, so the setter's stepTime reset is skipped; stepTime was
				// zeroed just above.
				step ++;
				hand1.SetActive (true);
				InitDialog (CustomLocalization.Get("shop_tut4"), new Vector2(420, 110));
			}else{
				stepTime += Time.deltaTime;
			}
			break;
		case 7:
			hand1.SetActive (false);
			hand2.SetActive (true);
			break;
		case 8:
			hand2.SetActive (false);
			stepTime += Time.deltaTime;
			// Clearing the text every frame keeps the label empty until the 0.5 s mark, when the
			// next InitDialog in that same frame replaces it.
			InitDialog (string.Empty);
			if (stepTime > 0.5f) {
				GunView.instance.popupGun.gameObject.SetActive(false);
				InitDialog (CustomLocalization.Get ("shop_tut5"));
				Step++;
				stepTime = 0;
				ObscuredPrefs.SetInt ("IsTutShop", 1);
			}
			break;
		case 9:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				InitDialog (CustomLocalization.Get("shop_tut6"));
				hand3.SetActive (true);
				// The step field is set directly, so the setter's timer reset is skipped; step 10
				// has no case and does not use the timer.
				step = 10;
				ObscuredPrefs.SetInt ("IsTutShop", 1);
			}
			break;
		case 20:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {

				stepTime = 0;
				InitDialog (CustomLocalization.Get("tutorial_start4"), new Vector2 (420, 110));
				hand4.SetActive (true);
				Step ++;
			}				
			break;
		case 22:
			hand4.SetActive (false);
			stepTime += Time.deltaTime;
			if (stepTime > 0.5f) {
				stepTime = 0;
				InitDialog (CustomLocalization.Get("tutorial_start5"), new Vector2 (420, 150));
				Step ++;
			}		
			break;

		case 23:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				Step ++;
				hand5.SetActive (true);
			}		
			break;
		case 25:
			hand5.SetActive (false);
			stepTime += Time.deltaTime;
			InitDialog (string.Empty);
			if (stepTime > 0.5f) {
				HeroView.instance.popupCharacter.gameObject.SetActive(false);
				InitDialog (CustomLocalization.Get ("shop_tut5"));
				// The upgrade tutorial returns to step 9, so both tutorials end with the shop_tut6
				// text and hand3. It also records the upgrade tutorial as done and clears
				// tutUpgrade.
				Step = 9;
				stepTime = 0;
				ObscuredPrefs.SetInt ("IsTutShop1", 1);
				tutUpgrade = false;
			}
			break;
		}
	}
}

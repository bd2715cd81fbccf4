/*
 * Tutorial task that counts three dashes by the player, then moves the tutorial step forward and
 * fades out.
 */
using UnityEngine;

public class TutMission2 : MonoBehaviour {

	public GameObject[] checkmarks;
	int checkStep;
	public void OnCheck()
	{
		SoundManager.PlaySound ("iTem2C");
		if (checkStep >= 3)
			return;
		checkmarks [checkStep].SetActive (true);
		checkStep ++;
		if (checkStep == 3) {
			
			TutorialManager.instance.step = TutorialManager.instance.step + 1;
			GetComponent<TweenAlpha> ().PlayReverse ();
		}
	}

	bool canCheck;

	void Update(){
		if (PlayerController.instance.State == PlayerController.STATE.DASH) {
			// canCheck makes a dash that lasts several frames count only once.
			if (!canCheck) {
				OnCheck ();
				canCheck = true;
			}
		} else {
			canCheck = false;
		}
	}
}

/*
 * Tutorial task that needs three checks: each check shows a checkmark and moves the light marker
 * to the next spot.
 */
using UnityEngine;

public class TutMission1 : MonoBehaviour {

	public GameObject[] checkmarks;
	int checkStep;
	public GameObject lightPoint;

	void Start () {
		lightPoint.SetActive (true);
	}
	
	public void OnCheck()
	{
		SoundManager.PlaySound ("iTem2C");
		checkmarks [checkStep].SetActive (true);
		checkStep ++;
		// The third check hides the marker, moves the tutorial step forward and fades the panel
		// out.
		if (checkStep == 3) {
			lightPoint.SetActive (false);
			TutorialManager.instance.step = TutorialManager.instance.step + 1;
			GetComponent<TweenAlpha> ().PlayReverse ();
		} else if(checkStep == 1){
			lightPoint.transform.position = new Vector3 (-3f, -2.28f, 0);
		}else if(checkStep == 2){
			lightPoint.transform.position = new Vector3 (0, -2.28f, 0);
		}
	}

}

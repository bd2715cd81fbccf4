/*
 * Shows a colored text for one second and then hides it.
 */
using UnityEngine;

public class TextScore : MonoBehaviour {
	public UILabel text;
	public void Init(string txt, Color clr)
	{
		gameObject.SetActive (true);
		text.text = txt;
		text.color = clr;
		// Calling Init again restarts the one-second timer.
		CancelInvoke ("Deactive");
		Invoke ("Deactive", 1f);
	}

	void Deactive(){
		gameObject.SetActive (false);
	}
}

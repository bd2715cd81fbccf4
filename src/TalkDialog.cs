/*
 * Shows a speech bubble that grows to a given size, types its text one character at a time with a
 * talk sound, and follows the player on screen. InitDialog resets the text and calls Active, whose
 * size tween sets play when it finishes, and Update then types the text. Unless the dialog was
 * opened as always, it shrinks and hides itself 3 seconds after typing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkDialog : MonoBehaviour {

	public UILabel dialogTxtLabel;
	public UISprite dialogBg;
	public Camera cam;
	string text;
	string dialogTxt;
	public bool play;
	int count;
	float timecount;

	const float timeMax = 0.03f;

	float soundCount;

	bool always;
	void Start () {
	}

	public void InitDialog(string pText, Vector2 size, bool isAlways = false)
	{
		// Cancelling first stops a running Deactive tween, so its completion cannot hide the
		// bubble that is being opened.
		LeanTween.cancel(gameObject);
		dialogTxt = pText;
		text = string.Empty;
		count = 0;
		timecount = 0;
		play = false;
		dialogTxtLabel.text = text;
		Active(size);
		always = isAlways;
	}

	void Update () {
		if (play) {
			if (count < dialogTxt.Length) {
				soundCount += Time.unscaledDeltaTime;
				if(soundCount > 0.1f)
				{
					soundCount -= 0.1f;
					SoundManager.PlaySound("talk");
				}
				timecount += Time.unscaledDeltaTime;
				// At most one character is added per frame, and any extra time carries over. At 60
				// fps, about 0.0167 s per frame, a character appears about every other frame.
				if (timecount >= timeMax)
				{
					timecount -= timeMax;
					text += dialogTxt [count];
					count++;
				}

			} else {
				play = false;
				// timecount is set back to zero here so it can measure the 3-second idle time
				// before hiding.
				timecount = 0;
			}
			dialogTxtLabel.text = text;
		} else {
			if (!always) {
				timecount += Time.unscaledDeltaTime;
				if (timecount >= 3) {
					Deactive ();	
					// Setting always here stops the idle timer from calling Deactive again on
					// later frames.
					always = true;
				}
			}
		}

		if (cam != null) {
			// The point just above and to the right of the player is turned into screen space by
			// the main camera and then into world space by cam, which places the bubble over the
			// player.
			Vector3 shootPoint = Camera.main.WorldToScreenPoint(PlayerController.instance.transform.position + new Vector3(0.5f, 1, 0));
			shootPoint = cam.ScreenToWorldPoint(shootPoint);
			shootPoint.z = 0;
			transform.position = shootPoint;
		}	
	}
	public virtual void Active(Vector2 size)
	{
		gameObject.SetActive (true);
		dialogTxtLabel.text = text;
		LeanTween.value(gameObject, dialogBg.width, size.x, 0.3f).setOnUpdate((float value) =>
		{
			dialogBg.width = (int)value;
		}).setIgnoreTimeScale(true);
		LeanTween.value(gameObject, dialogBg.height, size.y, 0.3f).setOnUpdate((float value) =>
			{
				dialogBg.height = (int)value;
		}).setOnComplete(() => {
			dialogTxtLabel.gameObject.SetActive(true);
			play = true;
		}).setIgnoreTimeScale(true);
	}

	public virtual void Deactive()
	{
		LeanTween.cancel(gameObject);
		dialogTxtLabel.gameObject.SetActive (false);
		LeanTween.value(gameObject, dialogBg.width, 104, 0.3f).setOnUpdate((float value) =>
			{
				dialogBg.width = (int)value;
			}).setIgnoreTimeScale(true);
		LeanTween.value(gameObject, dialogBg.height, 56, 0.3f).setOnUpdate((float value) =>
			{
				dialogBg.height = (int)value;
			}).setOnComplete(() => {
				gameObject.SetActive(false);
			}).setIgnoreTimeScale(true);
	}
}

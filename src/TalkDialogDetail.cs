/*
 * Runs a timed tutorial with a typing dialog: the step number selects which text, size and hand
 * hints to show, and most steps move to the next one after a delay. Typing uses unscaled time,
 * while the step timers use scaled Time.deltaTime. The two-argument InitDialog resizes the
 * background over 0.3 s and starts typing only when the resize finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkDialogDetail : MonoBehaviour {

	public Text dialogTxtLabel;
	public GameObject dialogBg;
	string text;
	string dialogTxt;
	public bool play;
	public GameObject container;
	public bool isPlaying = true;
	int count;
	float timecount;

	const float timeMax = 0.03f;

	float soundCount;

	float stepTime;

	int step;

	bool always;

	public int Step{
		get{
			return step;
		}
		// Changing the step always resets its timer, so each step's delay starts from zero.
		set{
			step = value;
			stepTime = 0;
		}
	}

	public GameObject hand1;
	public GameObject hand2;

	void Start () {
		LeanTween.alpha ((RectTransform)dialogBg.GetComponent <RectTransform>(), 1, 1);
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
		// Because count is not reset, only the added text is typed after what is already shown.
		dialogTxt += subtext;
		play = true;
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

		// Step 1 has no case and nothing in this class moves it forward, so the tutorial waits
		// there until Step is set from outside. Case 5 comes before case 4 in the code, but cases
		// are matched by value, so the order is 0, 2, 3, 4, 5, and it ends at 6.
		switch (step) {
		case 0:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				stepTime = 0;
				InitDialog (CustomLocalization.Get("detail_tut1"), new Vector2 (500, 86));
				Step ++;
			}
			break;
		case 1:

				break;
		case 2:
			stepTime += Time.deltaTime;
			if (stepTime > 1) {
				stepTime = 0;
				InitDialog (CustomLocalization.Get("detail_tut3"), new Vector2 (500, 150));
				Step ++;
				container.SetActive (true);
				hand1.SetActive (true);
			}
			break;
		case 3:
			stepTime += Time.deltaTime;
			if (stepTime > 1.5f) {
				stepTime = 0;
				// The added line is typed under the current text instead of replacing it.
				Add ("\n" + CustomLocalization.Get ("detail_tut4"));
				Step ++;
			}
			break;
		case 5:
			stepTime += Time.deltaTime;
			if (stepTime > 1f) {
				hand1.SetActive (false);
				hand2.SetActive (true);
				stepTime = 0;
				dialogTxtLabel.text = string.Empty;
				InitDialog (CustomLocalization.Get ("detail_tut2"), new Vector2 (346, 86));
				Step ++;
			}
			break;
		case 4:
			stepTime += Time.deltaTime;
			if (stepTime > 3) {
				stepTime = 0;
				Step++;
				container.SetActive (false);
			}				
			break;

		}
	}
}

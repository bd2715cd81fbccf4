/*
 * Types a dialog text one character every 0.03 s of unscaled time and plays a talk sound every 0.1
 * s. InitDialog restarts with new text, and Add adds more text and continues typing from the
 * current position. The sound is stopped when typing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkDialogIdle : MonoBehaviour {

    public UILabel dialogTxtLabel;
    public UISprite dialogBg;
    string text;
    string dialogTxt;
    public bool play;
    int count;
    float timecount;

    const float timeMax = 0.03f;

    float soundCount;

    bool always;

    void Start()
    {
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

    public void Add(string subtext)
    {
        dialogTxt += subtext;
        play = true;
    }

    void Update()
    {
        if (play)
        {
            if (count < dialogTxt.Length)
            {
                soundCount += Time.unscaledDeltaTime;
                if (soundCount > 0.1f)
                {
                    soundCount -= 0.1f;
                    SoundManager.PlaySound("talk");
                }
                timecount += Time.unscaledDeltaTime;
                if (timecount >= timeMax)
                {
                    timecount -= timeMax;
                    text += dialogTxt[count];
                    count++;
                }

            }
            else
            {
                play = false;
                timecount = 0;
                SoundManager.StopSound("talk");
            }
            dialogTxtLabel.text = text;
        }
    }
}

/*
 * Drives the settings panel. Start sets the music and sound toggle animations to the saved state,
 * shows the connected-Facebook marker when logged in, and records the current language. Button
 * handlers flip sound and music through SoundManager and log each change to analytics. They also
 * slide the panel in and out with a TweenPosition, start a Facebook connection, and switch
 * language by reloading the Menu scene. TangQua redeems a fixed code for gems only once, guarded
 * by an ObscuredPrefs flag. The static instance is set in Start, so the most recently started
 * panel holds it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System;

public class SettingController : MonoBehaviour {
	public static SettingController instance;

	public Animator musicAnim;
	public Animator soundAnim;

	public GameObject connectedFb;
	public GameObject popupAsk;
	public GameObject textGuide;
	public GameObject noData;
	public GameObject loading;
	private bool canRestore;
	private string currentLanguage;

	private SimpleJSON.JSONNode  restoreData;

    public InputField inputField;
	void Start () {
		instance = this;

		bool isMusic= SoundManager.IsMusic;
		bool isSound = SoundManager.IsSound;

		if (isMusic) {
			musicAnim.Play ("On");
		} else {
			musicAnim.Play ("Off");
		}
		if (isSound) {
			soundAnim.Play ("On");
		} else {
			soundAnim.Play ("Off");
		}
		if (Facebook.Unity.FB.IsLoggedIn) {
			connectedFb.SetActive (true);
		}

		// Only OnClickEnglish reads this, to skip a reload when English is already active.
		currentLanguage = CustomLocalization.language;
	}

	public void OnShow(){
		Constant.LogAnalytics ("Home Screen Action", "View setting", string.Empty, 0);
		GetComponent<TweenPosition> ().PlayForward ();
	}
	public void OnBack(){
		GetComponent<TweenPosition> ().PlayReverse ();

	}
	public void OnSwitchSound(){
		// SwitchSound returns the new state, which picks the animation and the log label.
		bool active = SoundManager.SwitchSound ();
		if (active) {
			soundAnim.Play ("On");
			Constant.LogAnalytics ("Setting config", "Config sound", "Turn on sound", 0);

		} else {
			soundAnim.Play ("Off");
			Constant.LogAnalytics ("Setting config", "Config sound", "Turn off sound", 0);

		}
	}
	public void OnSwitchMusic(){
		bool act = SoundManager.SwitchMusic ();

		if (act) {
			musicAnim.Play ("On");
			Constant.LogAnalytics ("Setting config", "Config music", "Turn on music", 0);
			// Turning music back on restarts the background track.
			SoundManager.PlayMusic ("background");
		} else {
			musicAnim.Play ("Off");
			Constant.LogAnalytics ("Setting config", "Config music", "Turn off music", 0);
		}

	}

	void OnEnable(){
		// Subscribing in OnEnable and removing the handler in both OnDisable and OnDestroy keeps
		// one subscription at most. Removing a handler that is absent does nothing. The handler
		// itself is empty.
		FacebookManager.onGetPlayerData += FacebookManager_onLoggedIn;

	}
	void OnDisable(){
		FacebookManager.onGetPlayerData -= FacebookManager_onLoggedIn;	
	}
	void OnDestroy(){
		FacebookManager.onGetPlayerData -= FacebookManager_onLoggedIn;	

	}
	void FacebookManager_onLoggedIn ()
	{
	}
	public void OnFacebookConnect(){
		if (!Facebook.Unity.FB.IsLoggedIn) {
			FacebookManager.instance.OnSettingConnect ();
		}
	}
	public void OnBackupCancel(){
		popupAsk.SetActive (false);
	}
	public void OnBackupLogin(){
		FacebookManager.instance.OnSettingConnect ();
		popupAsk.SetActive (false);
	}
	public void OnRestoreClick(){
		loading.SetActive (true);
	}
	public void OnClickEnglish(){

		if(currentLanguage != "English"){
			Languagemanager.SetLanguage ("English");
            // Reloading Menu lets every screen pick up the new language. Japanese and Korean
            // reload even when already active.
            Application.LoadLevel("Menu");
		}
	}
	public void OnClickJapanese(){
		Languagemanager.SetLanguage ("Japanese");
        Application.LoadLevel("Menu");

	}
	public void OnClickKorean(){
		Languagemanager.SetLanguage ("Korean");
        Application.LoadLevel("Menu");
    }

    public void TangQua()
    {
        // Once the "quatang" flag is true, entering the code again gives nothing.
        if (inputField.text == "MEGA12Fa5" && ObscuredPrefs.GetBool("quatang", false) == false)
        {

            ObscuredPrefs.SetBool("quatang", true);
            CoinManager.AddGem(1000);
            // The confirmation text replaces the code, so pressing again compares against this
            // text and fails.
            inputField.text = "1,000 gems bonus";

        }
    }
}

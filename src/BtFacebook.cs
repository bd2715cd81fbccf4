/*
 * Login button for Facebook. It hides itself on start when auto-login is on, outside the MapDetail
 * scene. After a login it slides off screen and posts the player's ids to a backup service. If a
 * backup exists and FacebookManager.canLogin is false, it opens the restore board with the
 * backup's date.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class BtFacebook : MonoBehaviour
{
    public RestoreBoard resBoard;
    void Start()
    {
        // In MapDetail the auto-login check is skipped, so the button stays visible there.
        if(Application.loadedLevelName == "MapDetail")
        {
            return;
        }
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("auto_login", 0) == 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnFbClick()
    {
        FacebookManager.instance.OnSettingConnect();
    }
    void OnEnable()
    {
        FacebookManager.onLoggedIn += FacebookManager_onLoggedIn;
    }

    void FacebookManager_onLoggedIn()
    {
        // Shifts the button 5000 units right instead of deactivating it.
        transform.localPosition += Vector3.right * 5000;
        StartCoroutine(CheckBackUp());
        if (Application.loadedLevelName == "MapDetail")
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    IEnumerator CheckBackUp()
    {
        string fbId = string.Empty;
        string userName = string.Empty;
        string email = string.Empty;

        if(FacebookManager.player != null)
        {
            fbId = FacebookManager.player.userID;
            userName = FacebookManager.player.userName;
            email = FacebookManager.email;
        }

        WWWForm form = new WWWForm();
        form.AddField("index", "check_backup");

        // The form is built before this check, but without a Facebook id nothing is sent.
        if (string.IsNullOrEmpty(fbId))
        {
            yield break;
        }
        form.AddField("platform", "android");
        form.AddField("android_id", DeviceStatistics.androidID);
        if (!string.IsNullOrEmpty(fbId))
        {
            form.AddField("facebook_id", Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
            form.AddField("user_name", FacebookManager.player.userName);
            form.AddField("email", FacebookManager.email);
        }
        WWW www = new WWW("http://backup.example/index.php", form);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            JSONNode jSONNode = JSON.Parse(www.text);
            if (jSONNode != null && jSONNode["success"].AsBool)
            {
                // last_backup is a Unix timestamp; a value that is not numeric makes double.Parse
                // throw and ends the coroutine.
                System.DateTime date = NetWorkControl.UnixTimeStampToDateTime(double.Parse(jSONNode["last_backup"].Value));
                if (!FacebookManager.instance.canLogin)
                {
                    resBoard.Init(date.ToShortDateString());
                }
            }
        }
    }

    void OnDestroy()
    {
        FacebookManager.onLoggedIn -= FacebookManager_onLoggedIn;
    }

    void OnDisable()
    {
        FacebookManager.onLoggedIn -= FacebookManager_onLoggedIn;
    }
}

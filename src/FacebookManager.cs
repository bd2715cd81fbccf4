using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Facebook sign-in: the player's profile, email and avatar, and the friends cache of the
/// leaderboard rows.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager instance;
    public static event Action onLoggedIn;
    public static event Action onGetPlayerData;
    public static FacebookUser player;
    public static string email = string.Empty;
    public static List<FacebookUser> playerFriends = new List<FacebookUser>();
    /// <summary>
    /// True until a login completes.
    /// </summary>
    public bool canLogin = true;

    void Awake()
    {
        instance = this;
        // A saved login is made again at start, before the scene's objects read the player.
        if (ObscuredPrefs.GetInt("auto_login", 0) == 1)
        {
            OnSettingConnect();
        }
    }

    public void OnSettingConnect()
    {
        if (FB.IsInitialized)
        {
            Login();
        }
        else
        {
            FB.Init(Login);
        }
    }

    void Login()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, OnLogin);
    }

    void OnLogin(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me?fields=id,name,email", HttpMethod.GET, OnPlayerData);
        }
    }

    /// <summary>
    /// The login counts as complete once the profile is here, as BtFacebook's backup check reads it.
    /// </summary>
    void OnPlayerData(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        FacebookUser user = new FacebookUser();
        user.userID = (string)result.ResultDictionary["id"];
        user.userName = (string)result.ResultDictionary["name"];
        object mail;
        if (result.ResultDictionary.TryGetValue("email", out mail))
        {
            email = (string)mail;
        }
        player = user;
        canLogin = false;
        // BtFacebook.Start hides the button on the next start.
        ObscuredPrefs.SetInt("auto_login", 1);
        if (onLoggedIn != null)
        {
            onLoggedIn();
        }
        LoadImgFromID(user.userID, (Texture img) => user.avatar = img);
        if (onGetPlayerData != null)
        {
            onGetPlayerData();
        }
    }

    public static void LoadImgFromID(string userId, Action<Texture> onLoaded)
    {
        FB.API("/" + userId + "/picture?type=square&width=128&height=128", HttpMethod.GET, (IGraphResult result) =>
        {
            onLoaded(string.IsNullOrEmpty(result.Error) ? result.Texture : null);
        });
    }
}

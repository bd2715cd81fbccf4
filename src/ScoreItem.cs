/*
 * Fills one leaderboard row made of label, texture and sprite widgets. Init shows another user's
 * entry and looks that user up in FacebookManager.playerFriends, adding them if absent, so the
 * list works as an avatar cache shared across rows. InitPlayerPosition shows the current player
 * instead and polls each second until their avatar has loaded. Both name the GameObject after the
 * zero-padded rank.
 */
using UnityEngine;
using System;

public class ScoreItem : MonoBehaviour
{

	public string userID;
	public string score;
	public string name;
	public string position;
	public UITexture avatar;
	public UILabel lbName;
	public UILabel lbIndex;
	public UILabel lbScore;
	public UISprite flagIcon;


	public void Init(string userID, string score, string name,string position,string country="none"){
		
		this.userID = userID;
		this.name = name;
		this.position = position;
		this.score = score;

		lbName.text = name;
		lbIndex.text = position;
		lbScore.text = score;
		// Position "7" becomes "000007", so ordering rows by name orders them by rank. A
		// non-numeric position makes Convert.ToInt32 throw.
		gameObject.name = System.Convert.ToInt32 (position).ToString("000000");
		FacebookUser  aUser = null;
		// There is no break, so if the list holds duplicate IDs the last match wins.
		for (int i = 0; i < FacebookManager.playerFriends.Count; i++) {
			if (userID == FacebookManager.playerFriends [i].userID) {
				aUser = FacebookManager.playerFriends [i];
			}
		}
		if(aUser == null){
			aUser = new FacebookUser ();
			aUser.userID = userID;
			aUser.userName = name;
			FacebookManager.playerFriends.Add (aUser);

		}

	     if (aUser.avatar != null) {
			avatar.mainTexture = aUser.avatar;
	    } else if(userID != null) {
			// The callback fills both the shared cache and this row. A null image leaves the
			// texture unchanged.
			FacebookManager.LoadImgFromID(aUser.userID,(Texture aImg)=>{
				if(aImg != null){
					aUser.avatar = aImg;
					avatar.mainTexture = aImg;
				}
			});
		
		}

		if(flagIcon != null){
			// country defaults to "none", and the sprite name is its lowercase form: "US" gives
			// "us".
			flagIcon.spriteName = country.ToLower();
		}
	}

	public void InitPlayerPosition(string position,string score,string country="none"){

		lbName.text = FacebookManager.player.userName;

		if (position == "-1") {
			lbIndex.text = "?";
		} else {
			lbIndex.text = position;
		}
		lbScore.text = score;
		if(FacebookManager.player.avatar == null){
			// ReAvatar first runs after 1 s and then every 1 s until it cancels itself.
			InvokeRepeating("ReAvatar",1,1);
		}else{
			avatar.mainTexture =FacebookManager.player.avatar;
		}
		// The "_" prefix marks the player's own row. Position "-1" gives "_-000001".
		gameObject.name = "_"+System.Convert.ToInt32(position).ToString("000000");

		if(flagIcon != null){
			flagIcon.spriteName = country.ToLower();
		}
	}
	void ReAvatar ()
	{
		if( FacebookManager.player.avatar != null){

			avatar.mainTexture = FacebookManager.player.avatar;
			CancelInvoke ("ReAvatar");
		}
	}

}

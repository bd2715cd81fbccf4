/*
 * Does the same leaderboard-row filling with Unity UI Text, RawImage and Image components, and
 * takes flags from a SpriteAtlas. Init reuses or registers a FacebookUser in
 * FacebookManager.playerFriends and loads the avatar asynchronously when none is cached.
 * InitPlayerPosition shows the current player and retries the avatar every second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;

public class ScoreItem1 : MonoBehaviour
{

	public string userID;
	public string score;
	public string name;
	public string position;
	public RawImage avatar;
	public Text lbName;
	public Text lbIndex;
	public Text lbScore;
	public Image flagIcon;
	public SpriteAtlas atlasFlag;

	public void Init(string userID, string score, string name,string position,string country="none"){
		
		this.userID = userID;
		this.name = name;
		this.position = position;
		this.score = score;

		lbName.text = name;
		lbIndex.text = position;
		lbScore.text = score;
		// Zero-padding to six digits, such as "42" to "000042", lets name order match rank order.
		// Convert.ToInt32 throws on text that is not a number.
		gameObject.name = System.Convert.ToInt32 (position).ToString("000000");
		FacebookUser  aUser = null;
		// The scan runs the whole list, so the last matching ID is kept.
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
			avatar.texture = aUser.avatar;
		} else if(userID != null) {
			// Once the image arrives it is stored on the cached user, so later rows for the same
			// ID skip the load. A null image changes nothing.
			FacebookManager.LoadImgFromID(aUser.userID,(Texture aImg)=>{
				if(aImg != null){
					aUser.avatar = aImg;
					avatar.texture = aImg;
				}
			});

		}
		if(flagIcon != null){
			// The sprite is looked up in the atlas by the lowercased country code, and the code
			// defaults to "none".
			flagIcon.sprite = atlasFlag.GetSprite (country.ToLower());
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
			// The first call comes after 1 s, then one each second, until ReAvatar finds an avatar
			// and cancels the repeat.
			InvokeRepeating("ReAvatar",1,1);
		}else{
			avatar.texture = FacebookManager.player.avatar;
		}
		// "-1" formats as "_-000001". The underscore prefix distinguishes the player's row from
		// others.
		gameObject.name = "_"+System.Convert.ToInt32(position).ToString("000000");

		if(flagIcon != null){
			flagIcon.sprite = atlasFlag.GetSprite (country.ToLower());
		}
	}
	void ReAvatar ()
	{
		if( FacebookManager.player.avatar != null){

			avatar.texture = FacebookManager.player.avatar;
			CancelInvoke ("ReAvatar");
		}
	}

}

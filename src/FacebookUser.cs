/*
 * Plain data holder for a user's id, display name, avatar texture and score.
 */
using UnityEngine;

public class FacebookUser
{
    public string userID;
    public string userName;
    public Texture avatar;

    public int score;
}

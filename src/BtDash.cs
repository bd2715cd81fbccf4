/*
 * Dash button that dashes the player with no set direction when a dash is available and the game
 * has started.
 */
using UnityEngine;

public class BtDash : MonoBehaviour
{
    public static BtDash instance;
	void Start ()
    {
        instance = this;
	}

    public void OnTouch()
    {
        if (!Dash.instance.canDash || !GameManager.instance.IsStart)
        {
            return;
        }
        PlayerController.instance.OnDash(PlayerController.DIRECTION.NONE);
        Dash.instance.Active();
    }
}

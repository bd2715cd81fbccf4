/*
 * Kills the player at once when they collide with this trap.
 */
using UnityEngine;

public class TrapCheck : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			PlayerController.instance.SuddenDeath ();
		}
	}
}

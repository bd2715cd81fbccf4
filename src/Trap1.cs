/*
 * Makes the camera shake a little when OnGround is called.
 */
using UnityEngine;

public class Trap1 : MonoBehaviour {
	void OnGround()
	{
		ShakeCamera.instance.DoShakeSmall ();
	}
}

/*
 * Unity component that exposes a hands Transform assigned in the Inspector.
 */
using UnityEngine;

public class HeroModel : MonoBehaviour {

	public Transform hands;
	
}

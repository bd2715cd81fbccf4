/*
 * Unity component that exposes a shootPoint Transform assigned in the Inspector.
 */
using UnityEngine;

public class GunBugAttack : MonoBehaviour 
{
	public Transform shootPoint;
	void OnTriggerEnter2D(Collider2D col)
	{
	}
}

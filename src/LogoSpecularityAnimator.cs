/*
 * Endlessly sweeps the object's local x from startX to endX at speed units per second, then pauses
 * for delay seconds before jumping back to startX.
 */
using System.Collections;
using UnityEngine;

public class LogoSpecularityAnimator : MonoBehaviour
{
	public float startX;

	public float endX;

	public float speed;

	public float delay;

	private void Start()
	{
		StartCoroutine(AnimateSpecularity());
	}

	private void Update()
	{
	}

	private IEnumerator AnimateSpecularity()
	{
		for (;;)
		{
			transform.localPosition = new Vector3(startX, transform.localPosition.y, transform.localPosition.z);
			// If startX is already at or past endX, each cycle is only the wait.
			while (transform.localPosition.x < endX)
			{
				transform.localPosition += new Vector3(Time.deltaTime * speed, 0f, 0f);
				yield return null;
			}
			yield return new WaitForSeconds(delay);
		}
	}
}

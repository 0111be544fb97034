/*
 * Moves the object 15 units straight up over one second of game time, a step per frame, and then
 * places it exactly at the end.
 */
using System.Collections;
using UnityEngine;

// The block flies off upwards in about a second.
public class FlyAwayExitAnimation : MonoBehaviour
{
	public void StartAnimating ()
	{
		StartCoroutine (Fly (transform.position, transform.position + new Vector3 (0, 15)));
	}

	protected IEnumerator Fly (Vector3 from, Vector3 to)
	{
		for (float t = 0; t < 1; t += Time.deltaTime) {
			transform.position = from + new Vector3 ((to.x - from.x) * t, (to.y - from.y) * t);
			yield return null;
		}
		transform.position = to;
	}
}

using UnityEngine;

// The block flies in from above in about a second.
public class FlyInEntranceAnimation : FlyAwayExitAnimation
{
	public new void StartAnimating ()
	{
		StartCoroutine (Fly (transform.position + new Vector3 (0, 15), transform.position));
	}
}

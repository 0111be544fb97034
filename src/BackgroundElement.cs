/*
 * Each background tile adds its own SpriteRenderer on Awake and starts invisible. It then raises
 * its alpha by deltaTime each frame until it reaches INITIAL_ALPHA, so at 60 frames a second 0.3
 * takes about 18 frames. Stopping early snaps the tile straight to that alpha.
 */
using System.Collections;
using UnityEngine;

/*
 * A background tile of the board: it fades its sprite in to INITIAL_ALPHA.
 */
public class BackgroundElement : MonoBehaviour
{
	public static float INITIAL_ALPHA = 0.3f;
	SpriteRenderer _spriteRenderer;

	void Awake ()
	{
		_spriteRenderer = gameObject.AddComponent<SpriteRenderer> ();
		SetAlpha (0);
		StartCoroutine (FadeIn ());
	}

	IEnumerator FadeIn ()
	{
		for (float alpha = 0; alpha < INITIAL_ALPHA; alpha += Time.deltaTime) {
			SetAlpha (alpha);
			yield return null;
		}
		SetAlpha (INITIAL_ALPHA);
	}

	public void ResetToInitialAlphaAndStopAnimating ()
	{
		StopAllCoroutines ();
		SetAlpha (INITIAL_ALPHA);
	}

	void SetAlpha (float alpha)
	{
		var color = _spriteRenderer.color;
		color.a = alpha;
		_spriteRenderer.color = color;
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*
 * A full-screen image that fades in over half the time and out over the other half.
 */
public class FadeBetweenModes : MonoBehaviour
{
	Image _image;

	void Awake ()
	{
		_image = gameObject.AddComponent<Image> ();
	}

	public void PlayFade (Color color, float time)
	{
		StopAllCoroutines ();
		StartCoroutine (Fade (color, time));
	}

	IEnumerator Fade (Color color, float time)
	{
		for (float t = 0; t < time; t += Time.deltaTime) {
			color.a = 1 - Mathf.Abs (1 - 2 * t / time);
			_image.color = color;
			yield return null;
		}
		color.a = 0;
		_image.color = color;
	}
}

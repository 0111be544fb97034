/*
 * Creates an object with an AudioSource and two clips loaded from Resources. It plays either clip
 * as a one-shot only while the Sound preference is 1, and with nothing stored sound counts as on.
 * Its fields are filled in Create, not in Awake, so Create must be used.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public const string SOUND_KEY = "Sound";
	AudioSource _audioSource;
	AudioClip _uiTouch, _extendedBox;

	public static SoundManager Create ()
	{
		var soundManager = new GameObject ("SoundManager").AddComponent<SoundManager> ();
		soundManager._audioSource = soundManager.gameObject.AddComponent<AudioSource> ();
		soundManager._uiTouch = Resources.Load<AudioClip> ("UITouch");
		soundManager._extendedBox = Resources.Load<AudioClip> ("ExtendedBox");
		return soundManager;
	}

	public bool IsSoundOn ()
	{
		return PlayerPrefs.GetInt (SOUND_KEY, 1) == 1;
	}

	public void PlayUITouch ()
	{
		Play (_uiTouch);
	}

	public void PlayExtendedBoxSound ()
	{
		Play (_extendedBox);
	}

	void Play (AudioClip clip)
	{
		if (IsSoundOn ())
			_audioSource.PlayOneShot (clip);
	}
}

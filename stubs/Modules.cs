// Stand-in for Unity's modules (input, camera, physics, resources, storage, rendering, sound, UI): only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum KeyCode { Escape, LeftAlt, A }

	// The host sets a press for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode> (), keys = new HashSet<KeyCode> ();

		internal static void Clear ()
		{
			mouseDown = false;
			keysDown.Clear ();
			keys.Clear ();
		}

		/// <summary>
		/// Any button number gives the same flag, and it stays true as long as the host leaves it
		/// set; Unity reports the given button, and only on the frame it went down.
		/// </summary>
		public static bool GetMouseButtonDown (int button)
		{
			return mouseDown;
		}

		public static bool GetMouseButton (int button)
		{
			return mouseDown;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		public static bool GetKey (KeyCode key)
		{
			return keys.Contains (key);
		}
	}

	// The world is drawn 1:1: a screen point is the world point.
	public class Camera : Behaviour
	{
		public static Camera main;
		public float orthographicSize;
		public Color backgroundColor;

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return position;
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint (Vector2 point)
		{
			// Each active object is hit inside a fixed square reaching 0.5 either way from its
			// position, whatever its collider's shape or size; Unity tests the collider's own
			// bounds.
			return GameObject.all.Where (g => g.activeInHierarchy && Math.Abs (g.transform.position.x - point.x) <= 0.5f && Math.Abs (g.transform.position.y - point.y) <= 0.5f)
				.Select (g => g.GetComponent<Collider2D> ()).FirstOrDefault (c => c != null);
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public override string ToString ()
		{
			return text;
		}
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			var file = Path.Combine (Application.dataPath, "Resources", path);
			if (typeof (T) == typeof (TextAsset))
				return File.Exists (file + ".json") ? new TextAsset { text = File.ReadAllText (file + ".json") } as T : null;
			// Any type other than TextAsset comes back as an AudioClip if any file of that name
			// exists; Unity loads an asset of the requested type.
			return Directory.GetFiles (Path.GetDirectoryName (file), Path.GetFileName (path) + ".*").Any () ? new AudioClip { name = path } as T : null;
		}
	}

	public static class Application
	{
		public static string version = "1.0";
		public static int targetFrameRate;
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath { get { return Directory.CreateDirectory (Path.Combine (dataPath, "persistent")).FullName; } }

		public static void Quit ()
		{
			Engine.quit = true;
		}
	}

	public static class JsonUtility
	{
		public static T FromJson<T> (string json)
		{
			return JsonConvert.DeserializeObject<T> (json);
		}

		public static string ToJson (object obj)
		{
			return JsonConvert.SerializeObject (obj);
		}
	}

	// Kept in a file under persistentDataPath.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> prefs;
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "prefs.json"); } }
		static Dictionary<string, int> Prefs { get { return prefs ?? (prefs = File.Exists (FilePath) ? JsonUtility.FromJson<Dictionary<string, int>> (File.ReadAllText (FilePath)) : new Dictionary<string, int> ()); } }

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue (key, out var value) ? value : defaultValue;
		}

		/// <summary>
		/// The file is rewritten on every set, where Unity writes to disk on Save or on quit.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
			Save ();
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
			Save ();
		}

		public static void Save ()
		{
			File.WriteAllText (FilePath, JsonUtility.ToJson (Prefs));
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	// normalizedTime is the seconds since the last Play.
	public class Animator : Behaviour
	{
		public string state;
		float _start = Time.time;

		/// <summary>
		/// The layer and start time are ignored, so play always restarts from zero; Unity starts at
		/// the given normalized time.
		/// </summary>
		public void Play (string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			_start = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			return new AnimatorStateInfo { normalizedTime = Time.time - _start };
		}
	}

	// No sound device here: a played clip is printed.
	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip)
		{
			Console.WriteLine ("sound: " + clip.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Color color;
		public float fillAmount;
		public Sprite sprite;
	}
}

namespace UnityEngine.Analytics
{
	public static class AnalyticsEvent
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

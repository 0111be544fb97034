// Stand-in for the Unity engine's objects, components, frames and coroutines: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b)
		{
			return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return o != null;
		}

		public static void Destroy (Object o)
		{
			// Only a GameObject can be destroyed here, and at once; Unity also destroys components
			// and does so at the end of the frame.
			var go = (GameObject)o;
			go.destroyed = true;
			go.components.ForEach (c => c.destroyed = true);
			GameObject.all.Remove (go);
		}

		// Copies the object with its components; public fields that point at the original's own parts point at the copy's.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name) { tag = original.tag };
			copy.transform.position = position;
			var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
			foreach (var c in original.components.Skip (1))
				map [c] = copy.Attach ((Component)Activator.CreateInstance (c.GetType ()));
			foreach (var c in original.components.Skip (1))
				foreach (var f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
					var v = f.GetValue (c);
					f.SetValue (map [c], v != null && map.ContainsKey (v) ? map [v] : v);
				}
			return copy;
		}

		public static T FindObjectOfType<T> ()
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject> ();
		public List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = Attach (new Transform ());
			all.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// An animator starts again when its object is shown.
		public void SetActive (bool value)
		{
			if (value && !activeSelf)
				components.OfType<Animator> ().ToList ().ForEach (a => a.Play (a.state, 0, 0));
			activeSelf = value;
		}

		internal T Attach<T> (T c) where T : Component
		{
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			var c = Attach ((Component)Activator.CreateInstance (type));
			// Awake runs even on an inactive object, whereas Unity waits until the object becomes
			// active.
			Engine.Call (c, "Awake");
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return all.Where (g => g.activeInHierarchy && g.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// position is in world space and does not follow the parent, unlike Unity's Transform.
		/// </summary>
		public Vector3 position;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class YieldInstruction
	{
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal static List<Coroutine> all = new List<Coroutine> ();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float _resumeAt;
		Coroutine _waitFor;

		internal bool Ready { get { return _waitFor == null ? Time.time >= _resumeAt - 1e-4f : _waitFor.done; } }

		internal void Step ()
		{
			try {
				if (!routine.MoveNext ()) {
					done = true;
					return;
				}
			} catch (Exception e) {
				Engine.Print (e);
				done = true;
				return;
			}
			var current = routine.Current;
			_waitFor = current as Coroutine;
			_resumeAt = Time.time + (current is WaitForSeconds w ? w.seconds : Time.deltaTime);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Coroutine.all.Add (c);
			c.Step ();
			return c;
		}

		public void StopCoroutine (IEnumerator routine)
		{
			Coroutine.all.FindAll (c => c.routine == routine).ForEach (c => c.done = true);
		}

		public void StopAllCoroutines ()
		{
			Coroutine.all.FindAll (c => c.owner == this).ForEach (c => c.done = true);
		}
	}

	public static class Time
	{
		public static int frameCount;
		public static float deltaTime = 1 / 60f;
		public static float time { get { return frameCount * deltaTime; } }
		/// <summary>
		/// Game time here, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	// The host's part: it runs the frames.
	public static class Engine
	{
		public static bool quit;

		static bool Live (Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		internal static void Print (Exception e)
		{
			Console.WriteLine ((e is TargetInvocationException ? e.InnerException : e).ToString ());
		}

		internal static void Call (object target, string method)
		{
			try {
				target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (target, null);
			} catch (Exception e) {
				Print (e);
			}
		}

		public static void Frame ()
		{
			Time.frameCount++;
			var behaviours = GameObject.all.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
			foreach (var b in behaviours.Where (b => !b.started && Live (b)).ToList ()) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (var b in behaviours.Where (b => b.started && Live (b)))
				Call (b, "Update");
			foreach (var c in Coroutine.all.ToList ()) {
				// A coroutine also stops when its behaviour is disabled; in Unity only
				// deactivating or destroying it does that.
				if (c.done || !Live (c.owner))
					c.done = true;
				else if (c.Ready)
					c.Step ();
			}
			Coroutine.all.RemoveAll (c => c.done);
			Input.Clear ();
		}

		public static void Run (float seconds)
		{
			for (var end = Time.time + seconds; Time.time < end - 1e-4f;)
				Frame ();
		}

		public static void Reset ()
		{
			GameObject.all.Clear ();
			Coroutine.all.Clear ();
			PlayerPrefs.prefs = null;
			quit = false;
		}
	}
}

// Stand-in for the Unity engine (not Unity): only the members that src/, host/ and tests/ call, with Unity's names.
// Engine does the engine's part: Awake, Start, Update and coroutines, one frame a call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// This cast throws for a component; Unity's DontDestroyOnLoad also takes a component and
		/// keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keep = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		internal Transform parent;
		readonly List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Matches direct children by name only; Unity's Transform.Find also takes a path such as
		/// a/b.
		/// </summary>
		public Transform Find (string name) => children.Find (c => c.gameObject.name == name);

		public void SetParent (Transform parent) {
			this.parent?.children.Remove (this);
			this.parent = parent;
			parent?.children.Add (this);
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			Engine.AwakeActive ();
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.AwakeActive ();
		}

		public static GameObject Find (string name) => all.Find (o => o.name == name && o.activeInHierarchy);
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing and keeps the coroutine running after its object is deactivated; Unity
		/// returns a Coroutine and stops coroutines when their object is deactivated.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) => Engine.Step (routine);

		internal void Call (string method) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
	}

	public static class Engine {
		static readonly List<(IEnumerator routine, Func<bool> ready)> routines = new List<(IEnumerator, Func<bool>)> ();

		static IEnumerable<MonoBehaviour> Active () =>
			GameObject.all.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		// Awake runs once, when a behaviour is added to an active object or its object is first activated.
		internal static void AwakeActive () {
			foreach (MonoBehaviour behaviour in Active ().Where (b => !b.awoken)) {
				behaviour.awoken = true;
				behaviour.Call ("Awake");
			}
		}

		// Runs a coroutine to its next yield and keeps it until what it waits for is done.
		internal static void Step (IEnumerator routine) {
			if (!routine.MoveNext ())
				return;
			object wait = routine.Current;
			float until = Time.time + ((wait as WaitForSeconds)?.seconds ?? 0);
			routines.Add ((routine, () => wait is WWW www ? www.isDone : Time.time >= until));
		}

		// One frame, paced by Application.targetFrameRate (30 while it is unset, as on a phone);
		// returns whether a coroutine still waits.
		public static bool Frame () {
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Thread.Sleep (TimeSpan.FromSeconds (Time.deltaTime));
			Time.time += Time.deltaTime;
			IEnumerable<MonoBehaviour> active = Active ();
			foreach (MonoBehaviour behaviour in active.Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			foreach (MonoBehaviour behaviour in active)
				behaviour.Call ("Update");
			foreach (var entry in routines.Where (r => r.ready ()).ToList ()) {
				routines.Remove (entry);
				Step (entry.routine);
			}
			return routines.Count > 0;
		}

		// A new scene: every object but those kept by DontDestroyOnLoad is gone, and so are the coroutines.
		public static void Clear () {
			GameObject.all.RemoveAll (o => !o.keep);
			routines.Clear ();
		}
	}

	public class Animator : Component {
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();
		readonly HashSet<string> triggers = new HashSet<string> ();

		public void SetInteger (string name, int value) => integers[name] = value;
		public int GetInteger (string name) => integers.GetValueOrDefault (name);
		/// <summary>
		/// A trigger stays set for good here; in Unity a transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger (string name) => triggers.Add (name);
		public bool GetBool (string name) => triggers.Contains (name);
	}

	public class Sprite : Object { }

	public struct Color {
		public float r, g, b, a;
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application {
		/// <summary>
		/// Always LinuxPlayer here; Unity gives the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only, unlike Unity's PlayerPrefs, which are saved to disk across runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static string GetString (string key, string defaultValue = "") => prefs.TryGetValue (key, out object value) ? (string)value : defaultValue;
		public static void SetString (string key, string value) => prefs[key] = value;
		public static int GetInt (string key, int defaultValue = 0) => prefs.TryGetValue (key, out object value) ? (int)value : defaultValue;
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static void DeleteAll () => prefs.Clear ();
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T> (string json) => JsonSerializer.Deserialize<T> (json, options);
	}

	// A real HTTP GET, started when it is made.
	public class WWW {
		static readonly HttpClient client = new HttpClient ();
		readonly Task<string> request;

		public WWW (string url) {
			request = client.GetStringAsync (url);
		}

		public bool isDone => request.IsCompleted;
		public string text => request.IsCompletedSuccessfully ? request.Result : "";
		public string error => request.IsFaulted ? request.Exception.GetBaseException ().Message : null;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class SerializeField : Attribute { }
}

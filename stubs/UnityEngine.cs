// Stand-in for the Unity engine (UnityEngine): a plain object model, lifecycle, coroutines,
// Invoke, scaled time, keys, PlayerPrefs in a file, Resources and scene loading, with only the
// members the game's scripts call. It renders nothing; Engine (Engine.cs) is its player loop.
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
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position); }
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.objects.ToList())
				if (go.activeInHierarchy) { var c = go.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (!Engine.buildingAsset) Engine.objects.Add(this);
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			if (!Engine.loading && activeInHierarchy) Engine.Awake(this);
			return c;
		}
		internal Component AddComponent(Type t) { var c = (Component)Activator.CreateInstance(t); Attach(c); return c; }

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			// This never calls OnEnable or OnDisable, which Unity calls on every change of
			// activation; activating only runs any Awake still due.
			if (value && !Engine.loading && activeInHierarchy) Engine.Awake(this);
			if (!value) Engine.StopCoroutinesOf(this);
		}

		public void SendMessage(string methodName, object value)
		{
			// Logs nothing when no component has the method, where Unity's SendMessage logs an
			// error by default.
			foreach (var c in components.ToList())
			{
				var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && !g.destroyed); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(Transform t)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) return;
				list.AddRange(t.gameObject.components.OfType<T>());
				foreach (var ch in t.children) Walk(ch);
			}
			Walk(transform);
			return list.ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time }); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is only the sum of the parents' local positions; Unity also applies
			// each parent's rotation and scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var world = position;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
		}
		public void Rotate(Vector3 euler) { rotation = Quaternion.Euler(rotation.eulerAngles + euler); }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
		internal int frame;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	/// <summary>
	/// No FixedUpdate runs here; a coroutine yielding this resumes on the next frame.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Space, B, Z, D, G, J, Q }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysThisFrame.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable sizes; Unity's Screen.width and height are read-only and give the real
		/// screen or window size in pixels.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max != min ? rng.Next(Math.Min(min, max), Math.Max(min, max)) : min; }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Application
	{
		/// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, or ~/.gameplay-data.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gameplay-data");
				System.IO.Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		/// <summary>
		/// Only prints the URL; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			// Reads only Resources/<path>.json beside the program and always makes a TextAsset,
			// ignoring the type asked for, while Unity loads any asset kind from its Resources
			// folders.
			return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string File { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = System.IO.File.Exists(File) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
				return data;
			}
		}
		static void Save() { System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(Data)); }
		internal static void Reload() { data = null; }

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		/// <summary>
		/// Each write saves the whole file at once; Unity writes to disk on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); Save(); }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data[key] = value; Save(); }
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}

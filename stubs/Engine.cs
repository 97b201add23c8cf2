// Stand-in for the Unity player loop: loads a scene that the start registered by name, steps
// frames (Awake, Start, Update, coroutines, Invoke, destruction, scene loads), presses keys and
// copies objects for Instantiate. The start (host/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		internal static bool loading, buildingAsset;
		internal static string pendingScene;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Seconds of game time in one frame at time scale 1.</summary>
		public static float FrameTime = 1f / 30f;
		public static string LoadedScene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds prefabs: objects made inside are assets, outside the scene.</summary>
		public static T Asset<T>(Func<T> build) { buildingAsset = true; try { return build(); } finally { buildingAsset = false; } }

		/// <summary>Destroys everything, clears time, keys and the PlayerPrefs cache.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			keysPressed.Clear(); keysThisFrame.Clear(); pendingScene = null; LoadedScene = null;
			Time.time = 0; now = 0; Time.deltaTime = 0; Time.timeScale = 1;
			PlayerPrefs.Reload();
		}

		public static void LoadScene(string name)
		{
			foreach (var go in objects.ToList())
				if (!go.transform.root.gameObject.keep) DestroyNow(go);
			loading = true;
			try { scenes[name](); } finally { loading = false; }
			LoadedScene = name;
			foreach (var go in objects.ToList()) if (go.activeInHierarchy) Awake(go);
		}

		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step(); }

		static int frame;
		static double now;

		public static void Step()
		{
			frame++;
			keysThisFrame.Clear(); keysThisFrame.UnionWith(keysPressed); keysPressed.Clear();
			Time.deltaTime = FrameTime * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			DestroyDue();
			var live = Behaviours().ToList();
			foreach (var b in live) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			foreach (var b in live) if (b.started && Live(b)) Call(b, "Update");
			foreach (var p in invokes.ToList())
				if (p.due <= Time.time + 1e-4f) { invokes.Remove(p); if (p.owner) Call(p.owner, p.method); }
			foreach (var c in coroutines.ToList()) if (!c.done && c.frame != frame && Due(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			DestroyDue();
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		static void DestroyDue() { foreach (var d in destroys.ToList()) if (d.due <= Time.time + 1e-4f) { destroys.Remove(d); DestroyNow(d.obj); } }

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static IEnumerable<MonoBehaviour> Behaviours() { return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()); }

		/// <summary>Calls a method without arguments by name, public or not, as Unity's messages do.</summary>
		public static void Call(object target, string method)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethod(method, All | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				// Only a method with no parameters is found and its return value is dropped, so an
				// IEnumerator Start never runs as a coroutine as it would in Unity; a name with no
				// such method is skipped silently, where Unity's Invoke logs an error.
				if (m != null) { m.Invoke(target, null); return; }
			}
		}

		internal static void Awake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (var ch in go.transform.children.ToList()) Awake(ch.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, frame = frame };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Due(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
				case Coroutine inner: return inner.done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return true;
			}
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0 && !c.done)
			{
				var top = c.stack.Peek();
				if (!top.MoveNext()) { c.stack.Pop(); continue; }
				c.waitFor = top.Current;
				if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				if (c.waitFor is IEnumerator nested && !(c.waitFor is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
				return;
			}
			c.done = true;
		}

		internal static void StopCoroutinesOf(GameObject go)
		{
			foreach (var c in coroutines) if (c.owner && c.owner.gameObject == go) c.done = true;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add((obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				// Components are only marked destroyed: no OnDisable or OnDestroy is called,
				// unlike Unity, which calls them on each destroyed script.
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		/// <summary>Copies the original's whole hierarchy, re-pointing references inside it.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			var rootGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading; loading = true;
			GameObject Copy(GameObject src, Transform parent)
			{
				var dst = new GameObject(src == rootGo ? src.name + "(Clone)" : src.name) { tag = src.tag };
				if (!src.activeSelf) dst.SetActive(false);
				map[src] = dst; map[src.transform] = dst.transform;
				dst.transform.SetParent(parent, false);
				dst.transform.localPosition = src.transform.localPosition;
				dst.transform.localScale = src.transform.localScale;
				dst.transform.rotation = src.transform.rotation;
				foreach (var c in src.components) if (!(c is Transform)) map[c] = dst.AddComponent(c.GetType());
				foreach (var ch in src.transform.children) Copy(ch.gameObject, dst.transform);
				return dst;
			}
			var copy = Copy(rootGo, null);
			loading = wasLoading;
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (!loading) Awake(copy);
			return (Object)map[original];
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
				{
#pragma warning disable SYSLIB0050
					if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var m)) return m;
			// An array of primitives is returned as is, so the clone shares it with the original,
			// where Unity's Instantiate gives the clone its own copy.
			if (v is Array a && !(a.GetType().GetElementType().IsPrimitive))
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(Remap(e, map));
				return nl;
			}
			// Any other reference, such as an instance of a plain serializable class, stays shared
			// with the original, where Unity gives the clone its own copy.
			return v;
		}
	}
}

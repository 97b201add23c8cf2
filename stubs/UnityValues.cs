// Stand-in for Unity's value types and the plain engine parts the scripts touch (UnityEngine,
// UnityEngine.Events, UnityEngine.Video, UnityEngine.SceneManagement, UnityEngine.UI): maths,
// colours, textures, and physics and audio parts that do nothing here, and events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 left { get { return new Vector2(-1, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Lerp(0, 1, t); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			if (d < 1e-15f) return 0;
			float dot = (from.x * to.x + from.y * to.y + from.z * to.z) / d;
			return (float)(Math.Acos(Math.Clamp(dot, -1f, 1f)) * 180 / Math.PI);
		}
	}

	/// <summary>Kept as Euler angles: the scripts only build and turn rotations.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// Unlike Unity, whose eulerAngles reads back in 0 to 360, this stub keeps negative
		/// remainders: an x of -90 stays -90 instead of reading 270.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = new Vector3(euler.x % 360, euler.y % 360, euler.z % 360) }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Rect rect;
		/// <summary>
		/// The texture and pivot are ignored, so the sprite keeps only its rect; Unity's sprite
		/// draws the texture's pixels.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
	}

	public class Camera : Behaviour { public float orthographicSize = 5; }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public class Rigidbody : Component { public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { } }
	public class Rigidbody2D : Component { public void AddForce(Vector2 f) { } }
	public class HingeJoint : Component { }
	public class Collider : Component { public bool isTrigger; }
	public static class Physics { public static void IgnoreCollision(Collider a, Collider b) { } }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour { public AudioClip clip; public void Play() { } }
	public class Animator : Behaviour { public void Play(string stateName) { } }

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new PlatformNotSupportedException("No Android here: " + className); }
		protected AndroidJavaObject() { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) if (!(l.Target is Object o) || o) l(); }
	}
	public class UnityEvent<T0>
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) if (!(l.Target is Object o) || o) l(arg); }
	}
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public string url;
		/// <summary>
		/// Only logs the url and plays nothing, unlike Unity's VideoPlayer.
		/// </summary>
		public void Play() { Debug.Log("Playing video " + url); }
	}
}

namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }

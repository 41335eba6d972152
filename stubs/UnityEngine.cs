// Stand-in for the Unity 4 engine (UnityEngine): a plain replacement holding only what src/ and the
// start use, so the scripts run in a console program. It runs no physics and renders nothing: the
// frame calls the scripts' messages by name, GUI calls are recorded as text, sounds, forces and
// Android activity calls are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return (a && b) ? ReferenceEquals (a, b) : (bool)a == (bool)b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object FindObjectOfType (Type type)
		{
			return Engine.components.FirstOrDefault (c => type.IsInstanceOfType (c));
		}
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public Transform transform { get; private set; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SendMessage (string method, object arg)
		{
			// A method no component has is skipped silently here. In Unity, SendMessage's default
			// options log an error when nothing receives it.
			foreach (Component c in components.ToArray ())
				Engine.Send (c, method, arg);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		internal bool awake, started;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (awake)
					Engine.Send (this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	/// <summary>Stand-in calls that do the engine's part: run one frame, unload the scene.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Component> components = new List<Component> ();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal static void Send (Component c, string method, object arg)
		{
			string key = c.GetType ().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m))
				methods[key] = m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { arg }, null);
		}

		private static void Each (Behaviour[] behaviours, string method)
		{
			foreach (Behaviour b in behaviours)
				if (b.enabled && b.started)
					Send (b, method, null);
		}

		public static void Frame ()
		{
			// Scripts add no components during a frame, so one list serves every phase.
			Behaviour[] all = components.OfType<Behaviour> ().ToArray ();
			foreach (Behaviour b in all) {
				if (b.awake)
					continue;
				b.awake = true;
				Send (b, "Awake", null);
				if (b.enabled)
					Send (b, "OnEnable", null);
			}
			foreach (Behaviour b in all.Where (b => b.enabled && !b.started).ToArray ()) {
				b.started = true;
				Send (b, "Start", null);
			}
			Each (all, "FixedUpdate");
			Each (all, "Update");
			GUI.drawn.Clear ();
			GUI.used = false;
			// OnGUI runs once a frame here, whereas Unity calls it once for each GUI event,
			// several times a frame.
			Each (all, "OnGUI");
			Input.Clear ();
			// Time advances by a fixed 0.02 each frame here; Unity measures real elapsed time.
			Time.time += Time.deltaTime;
		}

		public static void Unload ()
		{
			foreach (Behaviour b in components.OfType<Behaviour> ())
				if (b.awake && b.enabled)
					Send (b, "OnDisable", null);
			foreach (Object o in objects.Concat<Object> (components))
				o.destroyed = true;
			objects.Clear ();
			components.Clear ();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag;
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;

		/// <summary>
		/// The velocity changes at once and the force is logged. Unity's AddForce takes effect at
		/// the next physics step, and this stub never moves anything.
		/// </summary>
		public void AddForce (Vector3 force) { velocity = Push (velocity, force, "force"); }
		public void AddTorque (Vector3 torque) { angularVelocity = Push (angularVelocity, torque, "torque"); }

		private Vector3 Push (Vector3 v, Vector3 f, string what)
		{
			Debug.Log (what + " (" + GUI.F (f.x) + ", " + GUI.F (f.y) + ", " + GUI.F (f.z) + ")");
			return new Vector3 (v.x + f.x * Time.fixedDeltaTime / mass, v.y + f.y * Time.fixedDeltaTime / mass, v.z + f.z * Time.fixedDeltaTime / mass);
		}
	}

	public class Collider : Component { }

	public class SphereCollider : Collider { }

	public class Collision
	{
		public Collision (Transform transform) { this.transform = transform; }
		public Transform transform { get; private set; }
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip) { Debug.Log ("sound " + clip.name); }
	}

	/// <summary>A perspective camera looking along +z from its position.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// This gives the first Camera component found. Unity's Camera.main looks for an enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType (typeof(Camera)); } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float halfHeight = p.z * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 o = transform.position;
			return new Vector3 (o.x + (p.x / Screen.width * 2 - 1) * halfWidth, o.y + (p.y / Screen.height * 2 - 1) * halfHeight, o.z + p.z);
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent does not add the required component as Unity does.
		/// </summary>
		public RequireComponent (Type type) { }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public void Set (float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m == 0 ? new Vector2 () : new Vector2 (x / m, y / m); } }

		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }

		/// <summary>Unity 4's: a zero vector normalizes to zero, so its angle to any vector is 90.</summary>
		public static float Angle (Vector2 from, Vector2 to)
		{
			Vector2 a = from.normalized, b = to.normalized;
			return (float)(Math.Acos (Math.Max (-1, Math.Min (1, a.x * b.x + a.y * b.y))) / Mathf.Deg2Rad);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	/// <summary>Only translation and scale, which is all the screens use.</summary>
	public struct Matrix4x4
	{
		internal Vector3 t, s;

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 scale) { return new Matrix4x4 { t = pos, s = scale }; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		internal bool Contains (float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }
		internal bool Overlaps (Rect r) { return r.x < x + width && x < r.x + r.width && r.y < y + height && y < r.y + r.height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color black { get { return new Color { a = 1 }; } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public static class Time
	{
		public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f, time;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	/// <summary>
	/// Stands for the game's Android activity (leaderboard, store, more games): each Call is logged
	/// and does nothing else, so the store never reports a purchase.
	/// </summary>
	public class AndroidJavaObject
	{
		public T GetStatic<T> (string field) { return (T)(object)new AndroidJavaObject (); }

		public void Call (string method, params object[] args)
		{
			Debug.Log ("activity " + method + "(" + string.Join (", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// The class name is ignored, unlike Unity, which loads the Java class and throws if it is
		/// missing.
		/// </summary>
		public AndroidJavaClass (string className) { }
	}
}

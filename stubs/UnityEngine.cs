// A plain stand-in of the Unity engine, not Unity itself: only what src/, the other stubs and the host call,
// with a small player loop of its own (PlayerLoop) in place of Unity's player.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		/// <summary>
		/// This stub copies only the components of the source object, shallowly, and leaves out its
		/// child objects. Unity copies the whole hierarchy. The copy's Awake also waits for the
		/// next frame here, whereas Unity runs Awake during Instantiate.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Object result = copy;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				if (c == original) result = clone;
			}
			return result;
		}

		/// <summary>
		/// Given a component, this stub removes the whole GameObject; Unity removes only that
		/// component. Removal happens at the end of the first frame whose time reaches now plus t.
		/// </summary>
		public static void Destroy(Object obj, float t) {
			PlayerLoop.dying.Add(new KeyValuePair<GameObject, float>(obj as GameObject ?? ((Component)obj).gameObject, Time.realtimeSinceStartup + t));
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.Objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) PlayerLoop.Call(c, methodName, value);
		}

		public static GameObject Find(string name) { return PlayerLoop.Objects.Find(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z); }

		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			float s = (float)System.Math.Sin(degrees * System.Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(degrees * System.Math.PI / 360));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	/// <summary>
	/// Here realtimeSinceStartup is advanced only by frame lengths and reset by NewScene. In Unity
	/// it is wall-clock time since the application started.
	/// </summary>
	public static class Time { public static float deltaTime, realtimeSinceStartup; }
	public static class Debug { public static void Log(object message) { System.Console.WriteLine(message); } }
	public static class Screen { public static int sleepTimeout; }
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Input { public static Vector3 acceleration; }

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		/// <summary>
		/// Does nothing in this stub: values live only in memory for the process. Unity writes
		/// PlayerPrefs to storage.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Application {
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		// The renderer's stand-in: the "picture" is the list of what shows.
		public static void CaptureScreenshot(string path) {
			File.WriteAllLines(path, PlayerLoop.Objects.Where(g => g.activeInHierarchy).Select(g => g.name));
			Debug.Log("Screenshot " + path);
		}
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material { public Texture2D mainTexture; }
	public struct Bounds { public Vector3 size; }

	public class MeshRenderer : Component {
		public bool enabled = true;
		public Material material = new Material();
		public Bounds bounds { get { return new Bounds { size = transform.localScale }; } }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size; }
	public class Collision { public Vector3 relativeVelocity; }
	public class Rigidbody : Component { public Vector3 velocity, angularVelocity; }
	public class Camera : Behaviour { }
	public class AudioClip : Object { public float length; }
	public class ParticleSystem : Component { public float duration; }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play() { Debug.Log("Sound " + clip.name + " plays at " + transform.position); }
	}

	// The player loop of this stand-in: the scene's objects in the order they were made, and its frames.
	public static class PlayerLoop {
		public static List<GameObject> Objects = new List<GameObject>();
		internal static List<KeyValuePair<GameObject, float>> dying = new List<KeyValuePair<GameObject, float>>();
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		public static void NewScene() {
			Objects.Clear();
			dying.Clear();
			awoken.Clear();
			started.Clear();
			Time.realtimeSinceStartup = 0;
		}

		public static void Frame(float length) {
			Time.deltaTime = length;
			Time.realtimeSinceStartup += length;
			Each("Awake", awoken);
			Each("Start", started);
			Each("Update", null);
			Each("LateUpdate", null);
			foreach (KeyValuePair<GameObject, float> d in dying.ToArray()) {
				if (d.Value <= Time.realtimeSinceStartup) {
					Objects.Remove(d.Key);
					dying.Remove(d);
				}
			}
		}

		// Awake and Start once for each new behaviour (once), Update and LateUpdate for the started ones.
		static void Each(string message, HashSet<MonoBehaviour> once) {
			foreach (GameObject g in Objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour m = c as MonoBehaviour;
					// Awake here needs the behaviour to be enabled. Unity calls Awake on disabled
					// scripts too, as long as their object is active.
					if (m != null && m.enabled && (once == null ? started.Contains(m) : once.Add(m))) Call(m, message, null);
				}
			}
		}

		internal static void Call(object target, string methodName, object value) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
		}
	}
}

// Stand-in for the Unity engine (not Unity): only what the scripts, the other stand-ins, the example
// and the tests call. Host.Step runs one frame as Unity's player loop would; there is no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0) {
			// With no delay the object dies at once here, while Unity destroys it only after the
			// current Update loop.
			if (t > 0) Host.Later(null, t, () => Host.Kill(obj));
			else Host.Kill(obj);
		}
		public static void DontDestroyOnLoad(Object obj) { Host.Root(obj).kept = true; }
		public static Object FindObjectOfType(Type type) {
			return Host.Live().FirstOrDefault(type.IsInstanceOfType);
		}
		// Copies the original's components and their field values onto a new active object.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			// The clone is always activated here, even from an inactive original such as the
			// effect prefabs, and every instance field is copied. Unity keeps the original's
			// active state and copies only serialized fields.
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = false };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in original.comps.Where(c => !(c is Transform))) {
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, f.GetValue(c));
				copy.Attach(n);
			}
			copy.SetActive(true);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool kept;
		internal List<Component> comps = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}
		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }
		internal Component Attach(Component c) {
			c.gameObject = this;
			comps.Add(c);
			if (activeSelf) c.Activate();
			return c;
		}
		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public void SetActive(bool value) {
			if (value == activeSelf) return;
			activeSelf = value;
			// Deactivating calls no OnDisable here, while Unity does call it.
			if (value) comps.ToList().ForEach(c => c.Activate());
			else Host.Stop(this);
		}
		public void SendMessage(string methodName, object value) {
			foreach (var b in comps.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
		}
		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.activeSelf && g.name == name); }
		public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.activeSelf && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual void Activate() { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override void Activate() {
			if (!awoken) { awoken = true; Call("Awake"); }
			Call("OnEnable");
		}
		MethodInfo Method(string name) { return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
		internal void Call(string method, params object[] args) {
			var m = Method(method);
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
		}
		public void Invoke(string methodName, float time) { Host.Later(this, time, () => Call(methodName)); }
		public void StartCoroutine(string methodName) {
			Host.Resume(this, (IEnumerator)Method(methodName).Invoke(this, null));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Runs frames as Unity's player loop would.
	public static class Host {
		class Job { public MonoBehaviour owner; public float due; public int frame; public Action act; }
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Job> jobs = new List<Job>();
		static int frame;

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frame++;
			var live = Live().OfType<MonoBehaviour>().ToList();
			foreach (var b in live.Where(b => b && b.enabled && b.gameObject.activeSelf && !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in live.Where(b => b && b.enabled && b.gameObject.activeSelf)) b.Call("Update");
			foreach (var j in jobs.ToList())
				if (j.due <= Time.time && j.frame < frame && jobs.Remove(j)) j.act();
			foreach (var r in Live().OfType<Rigidbody>().ToList())
				r.transform.position += r.velocity * deltaTime;
		}
		// The components of the active objects.
		internal static IEnumerable<Component> Live() { return objects.Where(g => g.activeSelf).SelectMany(g => g.comps); }
		internal static void Later(MonoBehaviour owner, float t, Action act) {
			jobs.Add(new Job { owner = owner, due = Time.time + t, frame = frame, act = act });
		}
		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext())
				Later(owner, routine.Current is WaitForSeconds w ? w.seconds : 0, () => Resume(owner, routine));
		}
		internal static void Stop(GameObject g) { jobs.RemoveAll(j => j.owner != null && j.owner.gameObject == g); }
		internal static GameObject Root(Object o) { return o is Component c ? c.gameObject : (GameObject)o; }
		internal static void Kill(Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				g.comps.ForEach(c => c.destroyed = true);
				objects.Remove(g);
				Stop(g);
			}
		}
		internal static void Load() { objects.Where(g => !g.kept).ToList().ForEach(Kill); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		/// <summary>
		/// The angles come back exactly as set, with no wrap into 0 to 360 as Unity applies.
		/// </summary>
		public Vector3 localEulerAngles { get { return rotation.euler; } set { rotation.euler = value; } }
		public Vector3 forward {
			get {
				float x = rotation.euler.x * Mathf.Deg2Rad, y = rotation.euler.y * Mathf.Deg2Rad;
				return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
			}
		}
		public void LookAt(Transform target) {
			var d = target.position - position;
			rotation.euler = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * Mathf.Rad2Deg;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float d = Distance(current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1})"; }
	}

	public struct Quaternion {
		internal Vector3 euler;
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { euler = euler }; }
	}

	public static class Mathf {
		public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Sin(float f) { return MathF.Sin(f); }
	}

	public static class Time {
		/// <summary>
		/// Step does not scale deltaTime by timeScale here, unlike Unity.
		/// </summary>
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Random {
		static System.Random r = new System.Random();
		public static int Range(int min, int max) { return r.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in a plain file in the working folder, as Unity keeps them on the device.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int i) ? i : 0; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static string GetString(string key) { return prefs.TryGetValue(key, out var s) ? s : ""; }
		/// <summary>
		/// Each write is saved to the file at once here, whereas Unity writes to disk on Save or on
		/// quitting.
		/// </summary>
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		static void Save() { File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value)); }
	}

	public class Animator : Behaviour {
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		// As ForceMode.Force over one 50 Hz physics step, for a mass of 1.
		public void AddForce(Vector3 force) { velocity += force * 0.02f; }
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class ParticleSystem : Component {
		public float duration = 1;
		float enabledAt;
		internal override void Activate() { enabledAt = Time.time; }
		/// <summary>
		/// The system is alive only for duration seconds after activation, 1 s by default here.
		/// Unity's default is 5 s, and a looping system stays alive.
		/// </summary>
		public bool IsAlive(bool withChildren) { return Time.time - enabledAt < duration; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true here, while Unity's turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Texture2D : Object { }

	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
	public class Image : Behaviour { public float fillAmount = 1; }
}

namespace UnityEngine.SceneManagement {
	public struct Scene { public string name; }

	public static class SceneManager {
		static Scene active;
		public static void LoadScene(string sceneName) {
			// The old objects go at once here, while Unity completes a LoadScene in the next
			// frame.
			Host.Load();
			active.name = sceneName;
		}
		public static Scene GetActiveScene() { return active; }
	}
}

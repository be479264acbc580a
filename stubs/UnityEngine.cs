// Stand-in for the Unity engine, which is not rebuilt here: a plain scene graph, the script lifecycle
// (Awake, Start, Update), coroutines and a frame step, with only the members the scripts and the start
// call. Nothing is drawn or simulated; each sound that starts prints "sound NAME".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		internal Object Copy() { return (Object)MemberwiseClone(); }
		internal virtual void Kill() { destroyed = true; }

		/// <summary>Copies the object's whole GameObject; references inside the copy point at the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = ((original as GameObject) ?? ((Component)original).gameObject).Clone(null, map);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(o) as Object;
						if (value != null && map.ContainsKey(value))
							f.SetValue(o, map[value]);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Application.Wake(copy);
			return map[original];
		}
		public static void Destroy(Object obj, float t = 0) { Application.dying.Add(Tuple.Create(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object target) { Application.kept.Add(target); }
		public static T[] FindObjectsOfType<T>() where T : Component {
			return GameObject.Scene().SelectMany(g => g.comps.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> roots = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			roots.Add(this);
		}
		/// <summary>
		/// SetActive only sets the flag here; Unity also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		/// <summary>This object's and its active children's, in hierarchy order.</summary>
		public T[] GetComponentsInChildren<T>() { return Tree(true).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
		/// <summary>The scene's active objects, in hierarchy order.</summary>
		internal static IEnumerable<GameObject> Scene() { return roots.ToArray().SelectMany(g => g.Tree(true)); }
		internal IEnumerable<GameObject> Tree(bool activeOnly) {
			if (activeOnly && !activeSelf)
				return new GameObject[0];
			return new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree(activeOnly)));
		}

		/// <summary>An active object by name, or by a path such as "a/b/c".</summary>
		public static GameObject Find(string name) {
			return Scene().FirstOrDefault(g => {
				string path = g.name;
				for (Transform p = g.transform.parent; p; p = p.parent)
					path = p.name + "/" + path;
				return path == name || path.EndsWith("/" + name);
			});
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			return Scene().FirstOrDefault(g => g.tag == tag);
		}
		/// <summary>
		/// A method name that no script has is skipped silently here, while Unity's SendMessage by
		/// default logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				b.Call(methodName);
		}

		internal override void Kill() {
			foreach (GameObject g in Tree(false).ToArray())
			{
				g.destroyed = true;
				g.comps.ForEach(c => c.destroyed = true);
			}
			roots.Remove(this);
			if (transform.parent)
				transform.parent.children.Remove(transform);
		}
		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map) {
			GameObject g = (GameObject)Copy();
			map[this] = g;
			g.comps = comps.Select(c => {
				Component k = (Component)c.Copy();
				k.gameObject = g;
				return (Component)(map[c] = k);
			}).ToList();
			g.transform = (Transform)map[transform];
			g.transform.children = new List<Transform>();
			g.transform.p = null;
			g.transform.parent = parent;
			foreach (Transform child in transform.children)
				child.gameObject.Clone(g.transform, map);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal bool awoken, started;

		/// <summary>Calls the parameterless method of that name, private ones and base classes' too.</summary>
		internal void Call(string methodName) {
			Tuple<Type, string> key = Tuple.Create(GetType(), methodName);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		public void StartCoroutine(IEnumerator routine) { Application.Resume(Tuple.Create(this, routine)); }
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return p; }
			// Reparenting keeps localPosition here, so the world position shifts with the new
			// parent; Unity's parent setter keeps the world position instead.
			set {
				if (p)
					p.children.Remove(this);
				else
					GameObject.roots.Remove(gameObject);
				p = value;
				if (p)
					p.children.Add(this);
				else
					GameObject.roots.Add(gameObject);
			}
		}
		/// <summary>Positions add up along the parents; rotations are kept local.</summary>
		public Vector3 position {
			get { return p ? p.position + localPosition : localPosition; }
			set { localPosition = p ? value - p.position : value; }
		}
		public Quaternion rotation {
			get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
			set { localEulerAngles = value.eulerAngles; }
		}
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		/// <summary>A child by name or path, inactive ones too.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/'))
				if ((t = t.children.Find(c => c.name == n)) == null)
					return null;
			return t;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	/// <summary>Kept as Euler degrees, applied z, then x, then y as Unity's.</summary>
	public struct Quaternion {
		Vector3 euler;
		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return euler; } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			double r = Math.PI / 180, sx = Math.Sin(q.euler.x * r), cx = Math.Cos(q.euler.x * r), sy = Math.Sin(q.euler.y * r),
				cy = Math.Cos(q.euler.y * r), sz = Math.Sin(q.euler.z * r), cz = Math.Cos(q.euler.z * r);
			double x = v.x * cz - v.y * sz, y = v.x * sz + v.y * cz;
			double y2 = y * cx - v.z * sx, z2 = y * sx + v.z * cx;
			return new Vector3((float)(x * cy + z2 * sy), (float)y2, (float)(z2 * cy - x * sy));
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static Quaternion rotation { get { return Quaternion.Euler(random.Next(360), random.Next(360), random.Next(360)); } }
	}

	public static class Time {
		public static float time, timeSinceLevelLoad, realtimeSinceStartup;
		public static float timeScale = 1;
	}

	public class AsyncOperation {
		internal int scene;
		public bool allowSceneActivation = true;
	}
	public class WaitForEndOfFrame { }
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		public static int targetFrameRate = 30;
		public static int loadedLevel = -1;
		/// <summary>The start's own: the build's scenes by index, each a method that builds it.</summary>
		public static List<Action> scenes = new List<Action>();
		internal static HashSet<Object> kept = new HashSet<Object>();
		internal static List<Tuple<Object, float>> dying = new List<Tuple<Object, float>>();
		static List<Tuple<MonoBehaviour, IEnumerator, int, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, int, float>>();
		static int frame, next = -1;
		static AsyncOperation loading;

		public static void LoadLevel(int index) { next = index; }
		public static AsyncOperation LoadLevelAsync(int index) { return loading = new AsyncOperation { scene = index }; }

		/// <summary>The start's own: one frame.</summary>
		public static void Frame() {
			if (loading != null && loading.allowSceneActivation)
				next = loading.scene;
			if (next >= 0)
				Load();
			frame++;
			Time.realtimeSinceStartup += 1f / targetFrameRate;
			Time.time += Time.timeScale / targetFrameRate;
			Time.timeSinceLevelLoad += Time.timeScale / targetFrameRate;
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					Wake(b);
					if (!b.started)
					{
						b.started = true;
						b.Call("Start");
					}
					b.Call("Update");
				}
			// Any yield other than WaitForSeconds resumes on the next frame here; in Unity,
			// WaitForEndOfFrame resumes at the end of the same frame.
			foreach (var r in routines.ToArray())
				if (!r.Item1)
					routines.Remove(r);
				else if (frame > r.Item3 && Time.time >= r.Item4)
					Resume(Tuple.Create(r.Item1, r.Item2));
			foreach (var d in dying.ToArray())
				if (d.Item2 <= Time.time && dying.Remove(d))
					d.Item1.Kill();
			Input.keys.Clear();
		}
		static void Load() {
			foreach (GameObject g in GameObject.roots.ToArray())
				if (!kept.Contains(g))
					g.Kill();
			loadedLevel = next;
			next = -1;
			loading = null;
			Time.timeSinceLevelLoad = 0;
			scenes[loadedLevel]();
			foreach (GameObject g in GameObject.roots.ToArray())
				Wake(g);
		}
		internal static void Wake(GameObject root) {
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
				Wake(b);
		}
		static void Wake(MonoBehaviour b) {
			if (!b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
		}
		internal static void Resume(Tuple<MonoBehaviour, IEnumerator> r) {
			routines.RemoveAll(o => o.Item2 == r.Item2);
			if (r.Item2.MoveNext())
			{
				WaitForSeconds wait = r.Item2.Current as WaitForSeconds;
				routines.Add(Tuple.Create(r.Item1, r.Item2, frame, wait != null ? Time.time + wait.seconds : 0));
			}
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Only ints are kept, and only in memory; Unity's PlayerPrefs persist between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { return ints.ContainsKey(key) ? ints[key] : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.ContainsKey(path) ? assets[path] : null; }
		/// <summary>The start's own: an asset under a path. A GameObject leaves the scene and is only copied.</summary>
		public static void Add(string path, Object asset) {
			assets[path] = asset;
			GameObject.roots.Remove(asset as GameObject);
		}
	}

	public enum KeyCode { Escape, Home }
	public static class Input {
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>The start's own: the key is down during the next frame.</summary>
		public static void Press(KeyCode key) { keys.Add(key); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// isPlaying stays true until Stop here, since nothing ends a clip; in Unity it turns false
		/// when the clip finishes.
		/// </summary>
		public bool isPlaying { get; private set; }
		internal static void Sound(AudioClip clip) {
			if (clip)
				Console.WriteLine("sound " + clip.name);
		}
		public void Play() {
			isPlaying = true;
			Sound(clip);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Sound(clip); }
	}

	public class AnimationEvent {
		public string functionName;
	}
	public class AnimationClip : Object {
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}
	/// <summary>A clip's events call their methods on the object as the clip starts.</summary>
	public class Animation : Behaviour {
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		/// <summary>
		/// fadeLength is ignored and the clip plays at once, unlike Unity, which blends over that
		/// time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFadeQueued(string animation, float fadeLength) { Play(animation); }
		public void Play(string animation) {
			if (clips.ContainsKey(animation))
				clips[animation].events.ForEach(e => gameObject.SendMessage(e.functionName));
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// Adds the force straight to velocity, with no mass or time step, unlike Unity's default
		/// ForceMode.Force.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force; }
		public void AddTorque(Vector3 torque) { angularVelocity += torque; }
		/// <summary>Pushes away from the centre, lowered by upwardsModifier so the push also lifts.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			// explosionRadius is ignored and the push has full strength at any distance; Unity's
			// falls off with distance and stops at the radius.
			Vector3 away = transform.position - explosionPosition + new Vector3(0, upwardsModifier, 0);
			velocity += away * (explosionForce / away.magnitude);
		}
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public static class Physics {
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			// Tests each enabled collider's centre against the radius, where Unity tests the
			// collider's shape.
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (c.transform.position - position).magnitude <= radius).ToArray();
		}
	}
	public struct RaycastHit {
		public Vector3 point;
	}

	public class ParticleSystem : Component {
		public void Play(bool withChildren) { }
	}
	public class Canvas : Behaviour { }

	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}
}

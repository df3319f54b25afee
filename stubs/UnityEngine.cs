// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't run here: only the members
// that src/ calls, plus the frame loop, scene loading and prefabs that a host (the example, the tests)
// drives. Nothing is drawn; the physics is gravity, motion and the overlap of plain shapes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public enum KeyCode { None, Space, A }

	public enum ForceMode2D { Impulse }

	public class Object
	{
		public string name { get; set; }

		public static void Destroy (Object obj, float t = 0)
		{
			// Here only a GameObject can be destroyed, and a delay of 0 removes it at once. Unity
			// waits for the end of the frame and can also destroy a single component.
			GameObject g = (GameObject)obj;
			if (t > 0) {
				Application.timers [g] = t;
			} else {
				g.Remove ();
			}
		}

		/// <summary>Keeps the object (a root) through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T> () where T : Component => Application.All<T> ().FirstOrDefault ();

		public static Object Instantiate (Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Instantiate (original, t.position, t.rotation);
		}

		/// <summary>Copies the object, its components' field values and its children into the scene.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Components are copied field by field, shallowly, so any reference keeps pointing at
			// the original's objects. Unity's Instantiate points references inside the copied
			// hierarchy at the copies.
			GameObject g = ((GameObject)original).Copy (null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			g.Activate ();
			return g;
		}

		internal Object Clone () => (Object)MemberwiseClone ();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept, destroyed;
		bool self = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Application.scene.Add (this);
		}

		public bool active => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Awake and OnEnable wait for Activate here, unlike Unity, which calls them as soon as a
		/// script is added to an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		public static GameObject FindGameObjectWithTag (string tag) => Application.scene.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			self = value;
			if (!was) {
				Activate ();
			} else if (!value) {
				Deactivate ();
			}
		}

		/// <summary>Takes the object and its children out of the scene, for Instantiate to copy.</summary>
		public void KeepAsPrefab ()
		{
			Application.scene.Remove (this);
			foreach (Transform c in transform.children) {
				c.gameObject.KeepAsPrefab ();
			}
		}

		/// <summary>Awake the first time, then OnEnable, on each behaviour as it becomes active in the hierarchy.</summary>
		internal void Activate ()
		{
			if (!activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				if (!b.awake) {
					b.awake = true;
					b.Call ("Awake");
				}
				if (!b.on && b.enabled) {
					b.on = true;
					b.Call ("OnEnable");
				}
			}
			foreach (Transform c in transform.children.ToArray ()) {
				c.gameObject.Activate ();
			}
		}

		void Deactivate ()
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				b.on = false;
			}
			foreach (Transform c in transform.children) {
				c.gameObject.Deactivate ();
			}
		}

		internal void Remove ()
		{
			if (destroyed) {
				return;
			}
			foreach (Transform c in transform.children.ToArray ()) {
				c.gameObject.Remove ();
			}
			Deactivate ();
			destroyed = true;
			Application.scene.Remove (this);
			transform.parent = null;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				if (b.awake) {
					b.Call ("OnDestroy");
				}
			}
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject g = new GameObject (name) { tag = tag, self = self };
			g.transform.position = transform.position;
			g.transform.rotation = transform.rotation;
			g.transform.parent = parent;
			foreach (Component c in components.Where (c => !(c is Transform))) {
				Component n = (Component)c.Clone ();
				n.gameObject = g;
				if (n is MonoBehaviour b) {
					b.awake = b.on = b.started = false;
				}
				g.components.Add (n);
			}
			foreach (Transform c in transform.children) {
				c.gameObject.Copy (g.transform);
			}
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		Vector3 pos;
		Transform up;
		internal readonly List<Transform> children = new List<Transform> ();
		public Quaternion rotation = Quaternion.identity;

		/// <summary>Children keep their offset when the parent is placed.</summary>
		public Vector3 position {
			get => pos;
			set {
				Vector3 d = value - pos;
				pos = value;
				foreach (Transform c in children) {
					c.position += d;
				}
			}
		}

		public Transform parent {
			get => up;
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}

		/// <summary>Turns about z by eulers.z degrees.</summary>
		public void Rotate (Vector3 eulers)
		{
			// Only the z turn is applied and eulers.x and eulers.y are ignored, while Unity's
			// Rotate turns about all three axes.
			double a = 2 * Math.Atan2 (rotation.z, rotation.w) + eulers.z * Math.PI / 180;
			rotation = new Quaternion (0, 0, (float)Math.Sin (a / 2), (float)Math.Cos (a / 2));
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool awake, on, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Application.Run (this, routine, null);
		}

		public void StartCoroutine (string methodName, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (methodName, Flags);
			object[] args = m.GetParameters ().Length == 0 ? null : new[] { value };
			Application.Run (this, (IEnumerator)m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Application.Routine r in Application.routines.Where (r => r.owner == this && r.name == methodName)) {
				r.stopped = true;
			}
		}

		/// <summary>Calls the script's method of that name, if it has one, as the engine does.</summary>
		internal void Call (string method, params object[] args)
		{
			GetType ().GetMethod (method, Flags)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Counts real time, which Time.timeScale doesn't slow.</summary>
	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime (float time) : base (time) { }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Mathf
	{
		public static int RoundToInt (float f) => (int)Math.Round (f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>The max is left out.</summary>
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held in memory only and are lost when the process ends, unlike Unity's
		/// PlayerPrefs, which persist between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	/// <summary>What the host sets for one frame; Application.Step clears the presses after it.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode key;

		/// <summary>
		/// GetKey and GetKeyDown both answer for the one key set this frame. In Unity, GetKey stays
		/// true while the key is held, and GetKeyDown is true only on the frame it goes down.
		/// </summary>
		public static bool GetKey (KeyCode k) => key == k;
		public static bool GetKeyDown (KeyCode k) => key == k;
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	/// <summary>Writes each sound it plays on the console.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play () { PlayOneShot (clip); }
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound " + clip.name + " at volume " + volume); }
	}

	/// <summary>Keeps the last trigger.</summary>
	public class Animator : Behaviour
	{
		public string trigger;
		public void SetTrigger (string name) { trigger = name; }
	}

	/// <summary>Screen points are world units around the camera.</summary>
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();
		public Vector3 ScreenToWorldPoint (Vector3 position) => transform.position + position;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, mass = 1;
		public void AddForce (Vector2 force, ForceMode2D mode) { velocity += force / mass; }
	}

	/// <summary>An axis-aligned box of half size half with corners rounded by round.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 half => Vector2.zero;
		internal virtual float round => 0;
		internal Vector2 center => (Vector2)transform.position + offset;

		internal bool Touches (Vector2 at, Vector2 h, float r)
		{
			float gx = Math.Max (0, Math.Abs (at.x - center.x) - h.x - half.x);
			float gy = Math.Max (0, Math.Abs (at.y - center.y) - h.y - half.y);
			return gx * gx + gy * gy <= (r + round) * (r + round);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float round => radius;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		internal override Vector2 half => size / 2;
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>The collider under the point, for a zero direction.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) => new RaycastHit2D {
			collider = Application.All<Collider2D> ().FirstOrDefault (c => c.enabled && c.Touches (origin, Vector2.zero, 0))
		};
	}

	public static class Application
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public float wait;
			public bool real, stopped;
			public int frame;
		}

		/// <summary>The scene builders, by level index, that the host registers.</summary>
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly Dictionary<GameObject, float> timers = new Dictionary<GameObject, float> ();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();
		static int frame;

		internal static IEnumerable<T> All<T> () => scene.ToArray ().Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ());

		static IEnumerable<MonoBehaviour> Live () => All<MonoBehaviour> ().Where (b => b.on);

		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad and builds the level.</summary>
		public static void LoadLevel (int index)
		{
			// The old scene is removed and the new one built within this call, whereas Unity's
			// LoadLevel takes effect only at the end of the frame.
			foreach (GameObject g in scene.Where (g => g.transform.parent == null && !g.kept).ToArray ()) {
				g.Remove ();
			}
			int from = scene.Count;
			levels [index] ();
			foreach (GameObject g in scene.Skip (from).Where (g => g.transform.parent == null).ToArray ()) {
				g.Activate ();
			}
		}

		/// <summary>One frame: Start, physics, Update, LateUpdate, coroutines, timed Destroy.</summary>
		public static void Step (float seconds)
		{
			frame++;
			float dt = Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour b in Live ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			Physics (dt);
			foreach (MonoBehaviour b in Live ().Where (b => b.started)) {
				b.Call ("Update");
			}
			foreach (MonoBehaviour b in Live ().Where (b => b.started)) {
				b.Call ("LateUpdate");
			}
			foreach (Routine r in routines.ToArray ().Where (r => r.frame < frame)) {
				r.wait -= r.real ? seconds : dt;
				if (r.stopped || r.owner.gameObject.destroyed || r.wait <= 0.0001f && !Resume (r)) {
					routines.Remove (r);
				}
			}
			foreach (GameObject g in timers.Keys.ToArray ()) {
				if ((timers [g] -= dt) <= 0) {
					timers.Remove (g);
					g.Remove ();
				}
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.key = KeyCode.None;
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name, frame = frame };
			if (Resume (r)) {
				routines.Add (r);
			}
		}

		/// <summary>Runs to the next yield: null waits a frame, WaitForSeconds its time.</summary>
		static bool Resume (Routine r)
		{
			if (!r.body.MoveNext ()) {
				return false;
			}
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.wait = w?.seconds ?? 0;
			r.real = w is WaitForSecondsRealtime;
			return true;
		}

		/// <summary>Gravity and motion for each body, then OnTriggerEnter2D or OnCollisionEnter2D once per new contact.</summary>
		static void Physics (float dt)
		{
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Rigidbody2D body in All<Rigidbody2D> ()) {
				body.velocity.y -= 9.81f * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				GameObject g = body.gameObject;
				foreach (Collider2D own in g.GetComponents<Collider2D> ().Where (c => c.enabled)) {
					foreach (Collider2D other in All<Collider2D> ().Where (c => c.enabled && c.gameObject != g && c.Touches (own.center, own.half, own.round))) {
						// Only scripts on the moving body's object get a call, once when contact
						// begins, and solid bodies pass through each other. Unity calls both
						// objects, also reports stay and exit, and stops solid bodies.
						if (now.Add ((own, other)) && !contacts.Contains ((own, other)) && g.activeInHierarchy) {
							foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour> ()) {
								if (own.isTrigger || other.isTrigger) {
									b.Call ("OnTriggerEnter2D", other);
								} else {
									b.Call ("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
								}
							}
						}
					}
				}
			}
			contacts = now;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

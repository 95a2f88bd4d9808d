// A stand-in of the Unity engine: scene objects, the frame loop, input, time and physics, only as far as the game's scripts, the start and the tests call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public class GameObject {

		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		//New objects join the loaded scene
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		//The active object of that name
		public static GameObject Find (string name) {
			return SceneManager.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		//The components of that type on active objects
		public static T[] FindObjectsOfType<T> () where T : class {
			return SceneManager.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		//The object itself first, then its children
		public T GetComponentInChildren<T> () where T : class {
			return GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class Component {

		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : class => gameObject.GetComponentInChildren<T> ();
	}

	//Positions and rotations are kept in world space
	public class Transform : Component {

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform> ();
		private Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate (Vector3 axis, float angle) {
			rotation = rotation * Quaternion.AngleAxis (angle, axis);
		}

		public void Translate (Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public class Behaviour : Component {

		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool started;

		//Runs to the first yield at once, then one step a frame
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				PlayerLoop.coroutines.Add ((this, routine));
		}
	}

	public class AsyncOperation {

		public bool isDone;
	}

	//The frame loop that Unity's player runs
	public static class PlayerLoop {

		public static bool quit;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)> ();

		//Runs frames of 1/60 s for that many seconds
		public static void Run (float seconds) {
			for (int frame = 0; frame < Math.Round (seconds * 60f) && !quit; frame++)
				Frame ();
		}

		public static void Frame () {
			Time.deltaTime = Time.timeScale / 60f;
			List<MonoBehaviour> behaviours = SceneManager.objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			//Coroutines started in this frame take their next step in the next one
			var running = coroutines.ToList ();
			foreach (MonoBehaviour b in behaviours)
				if (Runs (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in behaviours)
					if (Runs (b) && b.started)
						Call (b, message);
			foreach (var c in running)
				if (!Runs (c.owner) || !c.routine.MoveNext ())
					coroutines.Remove (c);
			Input.Clear ();
			SceneManager.LoadPending ();
		}

		private static bool Runs (MonoBehaviour b) {
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		//Messages are called by name, as Unity does
		private static void Call (MonoBehaviour b, string message) {
			b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (b, null);
		}
	}

	public static class Time {

		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { E, Escape, Space, Return, KeypadEnter, LeftAlt }

	public static class Input {

		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		private static bool mouseDown;

		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;

		//Sets a key down or up for the next frame only
		public static void SetKey (KeyCode key, bool isDown) {
			(isDown ? down : up).Add (key);
		}

		//Sets the left button down for the next frame only
		public static void SetMouseButtonDown () {
			mouseDown = true;
		}

		internal static void Clear () {
			down.Clear ();
			up.Clear ();
			mouseDown = false;
		}
	}

	public class Collider : Component {

		public Vector3 size = new Vector3 (1f, 1f, 1f);
	}

	public struct RaycastHit {

		public Collider collider;
	}

	public static class Physics {

		//The nearest active box collider that the ray meets ahead of its origin
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (GameObject o in SceneManager.objects.Where (o => o.activeInHierarchy)) {
				Collider c = o.GetComponent<Collider> ();
				if (c == null)
					continue;
				float near = 0f, far = float.MaxValue;
				float[] from = { origin.x, origin.y, origin.z }, dir = { direction.x, direction.y, direction.z };
				float[] center = { o.transform.position.x, o.transform.position.y, o.transform.position.z }, half = { c.size.x / 2f, c.size.y / 2f, c.size.z / 2f };
				for (int i = 0; i < 3; i++) {
					float t1 = (center[i] - half[i] - from[i]) / dir[i], t2 = (center[i] + half[i] - from[i]) / dir[i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far && near < nearest) {
					nearest = near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour {

		public float fieldOfView = 60f;
		public static Camera main => SceneManager.objects.Where (o => o.activeInHierarchy && o.tag == "MainCamera").Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null);
	}

	public class AudioClip {

		public string name;
	}

	//The speaker's stand-in writes the clip's name
	public class AudioSource : Behaviour {

		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("Sound: " + clip.name);
		}
	}

	public class Texture2D {
	}

	public enum CursorMode { Auto }

	public static class Cursor {

		public static bool visible = true;

		public static void SetCursor (Texture2D texture, Vector2 hotspot, CursorMode mode) {
		}
	}

	public static class Application {

		public static string persistentDataPath = Environment.CurrentDirectory;

		public static void Quit () {
			PlayerLoop.quit = true;
		}
	}

	public static class Debug {

		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void DrawRay (Vector3 start, Vector3 direction, Color color) {
		}
	}

	public static class Random {

		private static readonly System.Random random = new System.Random ();

		//The upper bound is left out
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class JsonUtility {

		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object obj) => JsonSerializer.Serialize (obj, obj.GetType (), options);

		//Empty text gives null; malformed text throws ArgumentException
		public static T FromJson<T> (string json) {
			if (string.IsNullOrWhiteSpace (json))
				return default;
			try {
				return JsonSerializer.Deserialize<T> (json, options);
			}
			catch (JsonException e) {
				throw new ArgumentException (e.Message);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		//Builders of the scenes by build index, registered by the start
		public static readonly List<Action> buildScenes = new List<Action> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		private static (int index, AsyncOperation operation)? pending;

		//The scene of that build index replaces the current one
		public static void LoadScene (int index) {
			objects = new List<GameObject> ();
			PlayerLoop.coroutines.Clear ();
			buildScenes[index] ();
		}

		public static AsyncOperation LoadSceneAsync (int index) {
			pending = (index, new AsyncOperation ());
			return pending.Value.operation;
		}

		internal static void LoadPending () {
			if (pending is var (index, operation)) {
				pending = null;
				LoadScene (index);
				operation.isDone = true;
			}
		}
	}
}

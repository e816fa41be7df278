// Stand-in for the Unity engine, not the engine itself: only the members the game's scripts call,
// plus the host's means to register prefabs and scenes, load a scene and run a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Copies a GameObject with copies of its components, then calls Awake on the copies
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.position = source.transform.position;
			foreach(Component component in source.components) {
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(Component component in copy.components.ToArray()) {
				component.Call("Awake");
			}
			return copy;
		}

		// The components of type T on the open scene's objects
		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach(GameObject gameObject in Application.objects) {
				found.AddRange(gameObject.components.FindAll(c => c is T).ConvertAll(c => (T)c));
			}
			return found.ToArray();
		}

		public static implicit operator bool(Object exists) {
			return (object)exists != null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform = new Transform();

		// A new object belongs to the open scene
		public GameObject(string name) {
			this.name = name;
			Application.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			component.Call("Awake");
			return component;
		}

		public Component GetComponent(string type) {
			return components.Find(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		public static GameObject Find(string name) {
			return Application.objects.Find(o => o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Camera camera {
			get { return gameObject.GetComponent<Camera>(); }
		}

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}

		// Calls the script's own method of that name, public or not, when it has one
		internal void Call(string method) {
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(info != null) {
				info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class Camera : Component {
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Application.invokes.Add(new Application.Invocation { behaviour = this, method = methodName, time = Time.time + time });
		}
	}

	public class Transform {
		public Vector3 position;
		public Vector3 forward = new Vector3(0f, 0f, 1f);

		// Turns to face the point; at the point itself the direction it faces stays
		public void LookAt(Vector3 worldPosition) {
			Vector3 direction = worldPosition - position;
			if(direction.magnitude > 0f) {
				forward = direction * (1f / direction.magnitude);
			}
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public static class Mathf {
		public static float Floor(float f) {
			return (float)Math.Floor(f);
		}

		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// A fixed step of 0.02 s a frame
	public static class Time {
		public static float time { get; internal set; }

		public static float deltaTime {
			get { return 0.02f; }
		}
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// The host's prefabs stand outside every scene, under their own name
		public static void Register(GameObject prefab) {
			Application.objects.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}

		public static Object Load(string path) {
			GameObject prefab;
			prefabs.TryGetValue(path, out prefab);
			return prefab;
		}
	}

	// Kept in memory only
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			int value;
			values.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Application {
		internal class Invocation {
			public MonoBehaviour behaviour;
			public string method;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string levelToLoad;

		public static string loadedLevelName { get; private set; }

		// The host's builder for a scene: it creates the scene's objects
		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		// The scene changes at the end of the frame
		public static void LoadLevel(string name) {
			levelToLoad = name;
		}

		public static void RunFrame() {
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(MonoBehaviour behaviour in behaviours) {
				if(!behaviour.started) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours) {
				behaviour.Call("Update");
			}
			foreach(Invocation due in invokes.FindAll(i => i.time <= Time.time)) {
				invokes.Remove(due);
				due.behaviour.Call(due.method);
			}
			Time.time += Time.deltaTime;
			if(levelToLoad != null) {
				objects.Clear();
				invokes.Clear();
				loadedLevelName = levelToLoad;
				levelToLoad = null;
				scenes[loadedLevelName]();
			}
		}
	}
}

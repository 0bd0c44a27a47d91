// Stand-in for the Unity engine: a plain replacement, not Unity. It holds the members the game's
// scripts call, and what the start (example/) and the tests need to play the engine's part:
// a scene of GameObjects, engine messages sent by reflection, frames, coroutines, Invoke, input
// and PlayerPrefs kept in memory. No physics or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	/// <summary>The host's side: the scene's objects, and one frame of dt seconds.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<Action> later = new List<Action>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

		public static void Frame(float dt)
		{
			// FixedUpdate runs once per frame here, with the same deltaTime as Update, unlike
			// Unity, which runs it on its own fixed timestep.
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			var due = later;
			later = new List<Action>();
			due.ForEach(action => action());
			var behaviours = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (var message in new[] { "FixedUpdate", "Update" })
				foreach (var b in behaviours.Where(b => b.gameObject.activeInHierarchy))
					b.Send(message);
			foreach (var call in invokes.Where(call => call.due <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (!call.owner.gameObject.destroyed)
					call.owner.Send(call.method);
			}
			foreach (var co in coroutines.ToList())
				Step(co.owner, co.routine);
			Input.EndFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			coroutines.Add((owner, routine));
			Step(owner, routine);
		}

		static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (owner.gameObject.activeInHierarchy && (routine.Current is YieldInstruction wait && !wait.Done() || routine.MoveNext()))
					return;
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + e.Message);
			}
			coroutines.Remove((owner, routine));
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add((owner, method, Time.time + time));
		}

		/// <summary>Starts afresh, as a new run of the program would.</summary>
		public static void Reset()
		{
			objects.Clear();
			later.Clear();
			coroutines.Clear();
			invokes.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			AudioListener.pause = Application.quitting = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
		}
	}

	public class Object
	{
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The copy here is always active, keeps the original's name and gets no copies of its
			// children. In Unity, the whole hierarchy is cloned, the active state is kept and
			// "(Clone)" is appended to the name.
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in original.components)
				copy.Add(c.Clone(copy));
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destruction happens at once here, and only a GameObject can be passed. Unity
			// destroys at the end of the frame and also accepts components.
			var go = (GameObject)obj;
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach (var child in go.transform.children)
				Destroy(child.gameObject);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// No OnDisable is sent here when an object is hidden, unlike Unity.
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Enable();
		}

		void Enable()
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Enable();
			foreach (var child in transform.children.Where(child => child.gameObject.activeSelf))
				child.gameObject.Enable();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour b)
				b.Enable();
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Calls the method of that name, private too, on each component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component receives does nothing here, unlike Unity's SendMessage,
			// which logs an error by default.
			foreach (var c in components.ToList())
				c.Send(methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone(GameObject to)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = to;
			if (c is MonoBehaviour b)
				b.awoken = b.started = false;
			return c;
		}

		internal void Send(string name, params object[] args)
		{
			var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			try
			{
				method?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception: " + e.InnerException.Message);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		internal void Enable()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (gameObject.activeInHierarchy)
				Send("OnEnable");
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		Vector3 place;

		/// <summary>The world position; the children move with it.</summary>
		public Vector3 position
		{
			get { return place; }
			set
			{
				foreach (var child in children)
					child.position += value - place;
				place = value;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform p)
		{
			parent = p;
			p.children.Add(this);
		}
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	/// <summary>Looks straight down: screen x and y are world x and z, and screen z the depth.</summary>
	public class Camera : Component
	{
		public static Camera main
		{
			get { return Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(p.x - c.x, p.z - c.z, c.y - p.y);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(p.x + c.x, c.y - p.z, p.y + c.z);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString()
		{
			return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	/// <summary>Holds its Euler angles in degrees.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>The host holds and lets go of buttons, keys and "Mouse0" by name.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();

		public static void Hold(string name, bool down)
		{
			if (down)
				held.Add(name);
			else
				held.Remove(name);
		}

		internal static void EndFrame() { heldBefore = new HashSet<string>(held); }
		internal static void Reset() { held.Clear(); heldBefore.Clear(); mousePosition = new Vector3(); }
		static bool Down(string name) { return held.Contains(name) && !heldBefore.Contains(name); }

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return held.Contains("Mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("Mouse" + button); }
		public static bool GetKeyDown(KeyCode key) { return Down(key.ToString()); }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Set by Quit: the host stops.</summary>
		public static bool quitting;

		public static void Quit() { quitting = true; }
	}

	public abstract class YieldInstruction
	{
		internal abstract bool Done();
	}

	public class WaitForSeconds : YieldInstruction
	{
		readonly float until;

		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		internal override bool Done() { return Time.time >= until; }
	}

	public class WaitUntil : YieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		internal override bool Done() { return predicate(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Each scene's builder, registered by the host, makes its objects as its scene file would.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string activeScene;

		public static void LoadScene(string sceneName)
		{
			// The old scene is removed and the new one built at once here, unlike Unity, where
			// LoadScene completes on the next frame.
			foreach (var go in Engine.objects.Where(go => go.transform.parent == null && !go.kept).ToList())
				Object.Destroy(go);
			activeScene = sceneName;
			scenes[sceneName]();
		}
	}
}

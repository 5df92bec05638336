// Stand-in for the Unity engine (namespace UnityEngine): not the engine, just the members the game's
// scripts call, doing their work plainly, and what a host needs to load scenes, run frames and pass on input.
// Physics is kept only as triggers along z; there is no renderer, no sound output and no device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// copies the object with its children and components, places it in the scene and wakes it at once
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			Engine.Add(copy);
			foreach (MonoBehaviour behaviour in Engine.Behaviours(copy))
				Engine.Awake(behaviour);
			return copy;
		}

		// removes the object t seconds of game time later
		public static void Destroy(Object obj, float t)
		{
			Engine.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;

		// a new object joins the loaded scene
		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool join)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (join)
				Engine.scene.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.Find(g => g.name == name);
		}

		// adds the component, and first those it requires
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(require.type) == null)
					AddComponent(require.type);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public GameObject gameObject { get { return this; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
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
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion();
	}

	// children keep their place relative to their parent and move with it
	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate(float x, float y, float z)
		{
			localPosition = localPosition + new Vector3(x, y, z);
		}

		public Transform Find(string name)
		{
			return children.Find(c => c.name == name);
		}
	}

	// a trigger spanning length along z from its object's z
	public class Collider : Component
	{
		public float length;
	}

	// marks the moving parts whose colliders meet the others
	public class Rigidbody : Component
	{
	}

	public enum CameraClearFlags
	{
		SolidColor = 2,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		// the last clip PlayOneShot played, for the screen
		public AudioClip oneShot;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShot = clip;
		}
	}

	// every clip is 1 s long, for want of the art
	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public float normalizedTime;
		public bool enabled;

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					states[name] = state;
				}
				return state;
			}
		}

		// stops and rewinds the others and plays this one from the start
		public void Play(string name)
		{
			foreach (AnimationState state in states.Values)
			{
				state.enabled = false;
				state.normalizedTime = 0;
			}
			this[name].enabled = true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public void CrossFade(string name, float fadeLength)
		{
			Play(name);
		}

		public bool IsPlaying(string name)
		{
			return this[name].enabled;
		}

		public IEnumerator GetEnumerator()
		{
			return states.Values.GetEnumerator();
		}

		internal void Advance()
		{
			foreach (AnimationState state in states.Values.Where(s => s.enabled))
			{
				state.normalizedTime += Time.deltaTime * state.speed;
				if (state.normalizedTime >= 1)
				{
					state.enabled = false;
					state.normalizedTime = 0;
				}
			}
		}

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.states = states.ToDictionary(s => s.Key, s => s.Value.Copy());
			return copy;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// the clip for the file under Resources/ in the output whose name without extension is path
		public static Object Load(string path)
		{
			Object clip;
			if (!loaded.TryGetValue(path, out clip))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				if (Directory.Exists(folder) && Directory.GetFiles(folder).Any(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)))
				{
					clip = new AudioClip();
					clip.name = Path.GetFileName(path);
				}
				loaded[path] = clip;
			}
			return clip;
		}
	}

	// kept in memory; the host may open a file that they are read from and written to on each change
	public static class PlayerPrefs
	{
		public static SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		static string file;

		public static int GetInt(string key)
		{
			int value;
			values.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file != null)
				File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}

		// lines "key=value"; no file, or null, starts empty
		public static void Open(string path)
		{
			values.Clear();
			file = path;
			if (path != null && File.Exists(path))
				foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
					values[line.Substring(0, line.LastIndexOf('=')).Trim()] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
		}
	}

	public enum KeyCode
	{
		Escape
	}

	// a key pressed by the host is held for one frame; its release is seen in the frame after
	public static class Input
	{
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

		public static bool GetKey(string name)
		{
			return down.Contains(name);
		}

		public static bool GetKey(KeyCode key)
		{
			return down.Contains(key.ToString().ToLower());
		}

		public static bool GetKeyUp(string name)
		{
			return up.Contains(name);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return up.Contains("mouse" + button);
		}

		// a key by name, or "mouse0" for a touch
		public static void Press(string name)
		{
			down.Add(name);
		}

		internal static void EndFrame()
		{
			up = down;
			down = new HashSet<string>();
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		// 0 while the objects of a newly loaded scene wake
		public static float timeSinceLevelLoad;
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		WindowsEditor
	}

	// the desktop player, where the scripts read the keyboard
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isWebPlayer = false;
		public static string srcValue = "";
		public static string absoluteURL = "";
		public static string loadedLevelName;
		// each scene's setup by name, registered by the host
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string pending;

		// takes effect at the end of the frame
		public static void LoadLevel(string name)
		{
			if (!levels.ContainsKey(name))
				throw new ArgumentException("no scene registered as " + name);
			pending = name;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// the maximum is excluded
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float value { get { return (float)random.NextDouble(); } }
	}

	// the device's part
	public static class iPhoneUtils
	{
		public static void Vibrate()
		{
			Console.WriteLine("vibrate");
		}
	}

	// the host's part of the engine: the loaded scene and its frames, 30 a second
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		// the scene's objects go, its setup builds the new ones, then each behaviour wakes
		public static void Load(string name)
		{
			if (!Application.levels.ContainsKey(name))
				throw new ArgumentException("no scene registered as " + name);
			scene.Clear();
			destroys.Clear();
			touching.Clear();
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Application.levels[name]();
			AwakeNew();
		}

		// a load asked for between frames, by a touch, takes effect before the next one
		public static void Frame()
		{
			LoadPending();
			Time.deltaTime = Time.timeScale / 30;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			AwakeNew();
			foreach (MonoBehaviour behaviour in Behaviours(null).Where(b => b.enabled && !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours(null).Where(b => b.enabled))
				Send(behaviour, "Update");
			foreach (GameObject gameObject in scene)
				foreach (Animation animation in gameObject.GetComponents(typeof(Animation)))
					animation.Advance();
			Triggers();
			foreach (KeyValuePair<GameObject, float> destroy in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				Remove(destroy.Key);
				destroys.Remove(destroy);
			}
			Input.EndFrame();
			LoadPending();
		}

		static void LoadPending()
		{
			if (Application.pending != null)
			{
				string name = Application.pending;
				Application.pending = null;
				Load(name);
			}
		}

		// takes a prefab out of the scene: not found, not updated, only copied
		public static GameObject Prefab(GameObject gameObject)
		{
			Remove(gameObject);
			return gameObject;
		}

		// the behaviours of the scene, or of one object and its children
		public static List<MonoBehaviour> Behaviours(GameObject root)
		{
			IEnumerable<GameObject> objects = root == null ? scene : Tree(root);
			return objects.SelectMany(g => g.GetComponents(typeof(MonoBehaviour))).Cast<MonoBehaviour>().ToList();
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			behaviour.awoken = true;
			Send(behaviour, "Awake");
		}

		static void AwakeNew()
		{
			foreach (MonoBehaviour behaviour in Behaviours(null).Where(b => !b.awoken))
				Awake(behaviour);
		}

		static IEnumerable<GameObject> Tree(GameObject root)
		{
			return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static void Add(GameObject root)
		{
			scene.AddRange(Tree(root));
		}

		static void Remove(GameObject root)
		{
			foreach (GameObject gameObject in Tree(root))
				scene.Remove(gameObject);
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name, false);
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component made = component.Copy();
				made.gameObject = copy;
				copy.components.Add(made);
				if (made is MonoBehaviour)
					((MonoBehaviour)made).awoken = ((MonoBehaviour)made).started = false;
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.parent = parent;
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		// calls the behaviour's handler of that name, if it has one
		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method;
			string key = behaviour.GetType().FullName + "." + message;
			if (!messages.TryGetValue(key, out method))
				messages[key] = method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null)
				method.Invoke(behaviour, args);
		}

		// a part with a Rigidbody meets a collider whose span its own overlaps
		static void Triggers()
		{
			List<Collider> colliders = scene.SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().ToList();
			List<Collider> moving = colliders.Where(c => c.gameObject.GetComponent<Rigidbody>() != null).ToList();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < moving.Count; i++)
				foreach (Collider other in colliders.Where(c => moving.IndexOf(c) < 0 || moving.IndexOf(c) > i))
				{
					float z = moving[i].transform.position.z, zOther = other.transform.position.z;
					if (z <= zOther + other.length && zOther <= z + moving[i].length)
						now.Add(new KeyValuePair<Collider, Collider>(moving[i], other));
				}
			foreach (KeyValuePair<Collider, Collider> pair in now.Where(p => !touching.Contains(p)))
				Meet(pair, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching.Where(p => !now.Contains(p) && scene.Contains(p.Key.gameObject) && scene.Contains(p.Value.gameObject)))
				Meet(pair, "OnTriggerExit");
			touching = now;
		}

		static void Meet(KeyValuePair<Collider, Collider> pair, string message)
		{
			foreach (MonoBehaviour behaviour in pair.Key.gameObject.GetComponents(typeof(MonoBehaviour)))
				Send(behaviour, message, pair.Value);
			foreach (MonoBehaviour behaviour in pair.Value.gameObject.GetComponents(typeof(MonoBehaviour)))
				Send(behaviour, message, pair.Key);
		}
	}
}

// Stand-in for UnityEngine (not Unity): objects, components and the services the game's scripts call,
// written plainly from those calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>A destroyed object tests false, as in Unity.</summary>
		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Active<Component>().FirstOrDefault(type.IsInstanceOfType);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				Engine.Send(component, "Awake", null);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		/// <summary>
		/// Children whose objects are inactive are included here, unlike Unity's default, which
		/// skips them; Unity also returns an array rather than a list.
		/// </summary>
		public List<T> GetComponentsInChildren<T>()
		{
			List<T> found = components.OfType<T>().ToList();
			foreach (Transform child in transform)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found;
		}

		public void SendMessage(string method, object value)
		{
			foreach (Component component in components.ToArray())
				Engine.Send(component, method, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>Position and scale of a child are kept relative to its parent, without rotation.</summary>
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null)
					_parent._children.Remove(this);
				_parent = value;
				if (value != null)
					value._children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Only the parent's position is added and its scale isn't applied, unlike Unity, where
			// a parent's scale and rotation shape the child's world position.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public void Rotate(float x, float y, float z)
		{
			rotation.eulerAngles += new Vector3(x, y, z);
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			// The first camera found is returned whatever its tag, unlike Unity, where main is the
			// first enabled camera tagged MainCamera.
			get { return (Camera)FindObjectOfType(typeof(Camera)); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float unit = orthographicSize * 2 / Screen.height;
			// point.z is ignored and the result keeps the camera's z, unlike Unity, where z gives
			// the distance in front of the camera.
			return transform.position + new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 local = point - transform.position;
			return new Vector3(local.x / unit + Screen.width / 2f, local.y / unit + Screen.height / 2f, 0);
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName;
		public int sortingOrder;
		public Vector3 size;

		public Bounds bounds
		{
			get { return new Bounds(transform.position, size); }
		}
	}

	/// <summary>The state moves through the transitions the scene gives (trigger to state).</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state;
		public string lastTrigger;
		public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

		public void SetTrigger(string trigger)
		{
			lastTrigger = trigger;
			string next;
			if (transitions.TryGetValue(trigger, out next))
				state = next;
		}

		public void ResetTrigger(string trigger)
		{
			if (lastTrigger == trigger)
				lastTrigger = null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { name = state };
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string name)
		{
			return this.name == name;
		}
	}

	/// <summary>A system that doesn't loop ends once its duration has passed.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 1;
		public float playbackSpeed = 1;
		private bool _playing, _paused;
		private double _start;

		public bool isPlaying { get { return _playing && !_paused && (loop || Engine.time < _start + duration); } }
		public bool isPaused { get { return _paused; } }
		public bool isStopped { get { return !isPlaying && !_paused; } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system._paused)
					system._start = Engine.time;
				system._playing = true;
				system._paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system._playing = system._paused = false;
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system._paused = system.isPlaying;
		}

		public bool IsAlive(bool withChildren = true)
		{
			return Systems(withChildren).Any(s => s.isPlaying || s.isPaused);
		}

		private IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new List<ParticleSystem> { this };
		}
	}

	public class ParticleEmitter : Component
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>A clip that doesn't loop plays for its length; a delayed one counts as playing from the call.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake;
		public float volume = 1, pitch = 1;
		public int priority;
		private bool _on;
		private double _start;

		public bool isPlaying { get { return _on && (loop || Engine.realTime < _start + (clip == null ? 0 : clip.length)); } }
		public bool isAudible { get { return isPlaying && Engine.realTime >= _start; } }

		public void Play()
		{
			PlayDelayed(0);
		}

		public void PlayDelayed(float delay)
		{
			_on = true;
			_start = Engine.realTime + delay;
		}

		public void Stop()
		{
			_on = false;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;

		public static void Quit()
		{
			Engine.quit = true;
		}

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static void InitState(int seed)
		{
			_random = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			return min < max ? _random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value { get { return (float)_random.NextDouble(); } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void Break()
		{
			Console.WriteLine("Break: the editor would pause here.");
		}
	}

	/// <summary>Kept in a file, so saved values last from one run to the next.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.txt");
		private static Dictionary<string, string> _values;
		private static string _loaded;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_loaded != path)
				{
					_loaded = path;
					_values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }
		public static float GetFloat(string key) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			// Each set writes the whole file at once, unlike Unity, which writes to disk on quit
			// or on PlayerPrefs.Save.
			Save();
		}

		private static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, _values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class QualitySettings
	{
		private static int _level;

		public static void SetQualityLevel(int level, bool applyExpensiveChanges = true)
		{
			// Only the number is stored and applyExpensiveChanges is ignored, unlike Unity, which
			// switches the quality settings.
			_level = level;
		}

		public static int GetQualityLevel()
		{
			return _level;
		}
	}
}

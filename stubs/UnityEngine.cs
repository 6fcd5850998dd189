// Stand-in for the Unity engine (namespace UnityEngine): a plain replacement written for this
// project, with only the members the game's scripts call. Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDead { get { return destroyed; } }

		public static void Destroy(Object obj) { Engine.Remove(obj); }

		public static void DestroyImmediate(Object obj) { Engine.Remove(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		// As in Unity, a destroyed object compares equal to null and reads as false.
		static bool IsNull(Object o) { return o is null || o.IsDead; }

		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool self = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public bool active
		{
			get { return self; }
			set
			{
				self = value;
				if (value) Engine.Awaken(this);
			}
		}

		internal bool activeInHierarchy
		{
			get { return self && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state)
		{
			SetSelf(this, state);
			if (state) Engine.Awaken(this);
		}

		static void SetSelf(GameObject go, bool state)
		{
			go.self = state;
			foreach (Transform child in go.transform.children) SetSelf(child.gameObject, state);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy) Engine.Awake(behaviour);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Inactive children are searched too here, while Unity's GetComponentInChildren(Type)
		/// skips inactive objects.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			Component found = components.FirstOrDefault(type.IsInstanceOfType);
			foreach (Transform child in transform.children)
			{
				if (found == null) found = child.gameObject.GetComponentInChildren(type);
			}
			return found;
		}

		public void SendMessage(string methodName, object value = null) { Engine.Send(this, methodName, value, true); }

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool IsDead { get { return destroyed || gameObject.destroyed; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		public void StartCoroutine(string methodName) { Engine.Call(this, methodName, null); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position is stored as set and is not tied to the parent, so moving a parent leaves its
		/// children where they are; in Unity, children move with their parent.
		/// </summary>
		public Vector3 position;
		public Vector3 eulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform is not null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value is not null) value.children.Add(this);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// A box in x and y; the scripts use z as an index, so the trigger check ignores it.
		public Vector3 size;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only prints the clip's name, and isPlaying stays true until Stop is called; in
		/// Unity it turns false once a clip that does not loop has ended.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + (clip is null ? "none" : clip.name));
		}

		public void Stop() { isPlaying = false; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		// Equal within 1e-5, as Unity compares vectors.
		public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object o) { return o is Vector3 v && this == v; }

		public override int GetHashCode() { return 0; }

		public override string ToString() { return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.####})"); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum KeyCode
	{
		None,
		G
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get { return Engine.now / 1e6f; } }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640 here, while Unity gives the size of the actual window.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	public static class GUI
	{
		/// <summary>
		/// Both only record the text for Engine.Drawn and ignore the rectangle, where Unity draws
		/// on the screen.
		/// </summary>
		public static void Box(Rect position, string text) { Engine.Draw(text); }

		public static void Label(Rect position, string text) { Engine.Draw(text); }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	/// <summary>Saved as key=value lines in PlayerPrefs.txt in the working directory.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							string[] pair = line.Split('=');
							values[pair[0]] = int.Parse(pair[1]);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

		/// <summary>
		/// SetInt changes only memory, and only Save writes the file, whereas Unity also writes
		/// PlayerPrefs to disk when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save() { File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "=" + pair.Value)); }

		public static void DeleteAll()
		{
			values = new Dictionary<string, int>();
			File.Delete(FileName);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		// The scene changes at the end of the frame; the last call of a frame wins.
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void OpenURL(string url) { Console.WriteLine("url: " + url); }

		// As in the editor, quitting does nothing; the host ends the run with Engine.Quit.
		public static void Quit() { }
	}
}

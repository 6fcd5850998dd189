// Stand-in for the Unity engine's player loop (no such class in Unity): runs frames in Unity's
// order for the host and the tests, sends the engine's messages and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public long wake;
			public int frame;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public long next;
			public long rate;
			public bool alive = true;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static string pendingScene;
		internal static long now;
		static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<string> drawn = new List<string>();
		static readonly List<string> scenes = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frameCount;
		static long physicsNow;
		const long FixedStep = 20000;

		/// <summary>The host's hook: builds the named scene's objects.</summary>
		public static Action<string> LoadScene;

		/// <summary>The texts drawn by OnGUI in the last frame.</summary>
		public static IReadOnlyList<string> Drawn { get { return drawn; } }

		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Step(0.02f);
		}

		public static void Step(float dt)
		{
			frameCount++;
			now += Ticks(dt);
			Time.deltaTime = dt;
			keysDown.Clear();
			keysDown.UnionWith(keysPressed);
			keysPressed.Clear();

			foreach (MonoBehaviour b in Live())
			{
				if (b.awoken && !b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			// As in Unity, a frame runs as many 0.02 s physics steps as its time covers: none in a
			// short frame, several in a long one.
			for (; physicsNow + FixedStep <= now; physicsNow += FixedStep)
			{
				CallStarted("FixedUpdate");
				Triggers();
			}
			CallStarted("Update");
			foreach (Invocation invocation in invocations.ToList())
			{
				while (invocation.alive && !invocation.owner.IsDead && invocation.next <= now)
				{
					invocation.next += invocation.rate;
					Call(invocation.owner, invocation.name, null);
				}
			}
			invocations.RemoveAll(i => !i.alive || i.owner.IsDead);
			foreach (Routine routine in routines.ToList())
			{
				if (!routine.owner.IsDead && routine.frame < frameCount && routine.wake <= now && !Advance(routine)) routines.Remove(routine);
			}
			routines.RemoveAll(r => r.owner.IsDead);
			drawn.Clear();
			CallStarted("OnGUI");
			if (pendingScene != null) Load();
		}

		/// <summary>Sends OnApplicationQuit, then destroys every object and clears the clock.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Live()) Call(b, "OnApplicationQuit", null);
			foreach (GameObject go in objects.ToList()) Remove(go);
			routines.Clear();
			invocations.Clear();
			touching.Clear();
			drawn.Clear();
			keysPressed.Clear();
			keysDown.Clear();
			pendingScene = null;
			now = 0;
			physicsNow = 0;
			frameCount = 0;
			Application.loadedLevelName = string.Empty;
		}

		static long Ticks(float seconds) { return (long)Math.Round(seconds * 1e6); }

		static List<MonoBehaviour> Live() { return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList(); }

		/// <summary>Sends a frame message to every started behaviour that runs.</summary>
		static void CallStarted(string name)
		{
			foreach (MonoBehaviour b in Live())
			{
				if (b.started && Runs(b)) Call(b, name, null);
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.IsDead && b.enabled && b.gameObject.activeInHierarchy; }

		static void Load()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToList())
			{
				if (!go.kept && go.transform.parent is null) Remove(go);
			}
			Application.loadedLevelName = scene;
			if (!scenes.Contains(scene)) scenes.Add(scene);
			if (LoadScene != null) LoadScene(scene);
			// OnLevelWasLoaded gets the order in which scenes were first loaded here, while Unity
			// passes the scene's index in the build settings.
			foreach (MonoBehaviour b in Live()) Call(b, "OnLevelWasLoaded", scenes.IndexOf(scene));
		}

		internal static void Draw(string text)
		{
			if (!string.IsNullOrEmpty(text)) drawn.Add(text);
		}

		internal static void Remove(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
				go.transform.parent = null;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>Runs Awake, once, on each behaviour of an object and its children once active.</summary>
		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.awoken && !go.IsDead) Awake(b);
			}
			foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake", null);
		}

		internal static void Send(GameObject go, string name, object value, bool requireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.IsDead && Call(b, name, value)) received = true;
			}
			if (!received && requireReceiver) Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Calls a public or private method by name; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = method;
			}
			if (method == null) return false;
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (routine != null) StartCoroutine(b, routine);
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour b, IEnumerator body)
		{
			Routine routine = new Routine { owner = b, body = body };
			if (Advance(routine)) routines.Add(routine);
		}

		static bool Advance(Routine routine)
		{
			routine.frame = frameCount;
			if (!routine.body.MoveNext()) return false;
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wake = now + (wait == null ? 0 : Ticks(wait.seconds));
			return true;
		}

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float repeatRate)
		{
			invocations.Add(new Invocation { owner = b, name = name, next = now + Ticks(time), rate = Ticks(repeatRate) });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (Invocation invocation in invocations)
			{
				if (invocation.owner == b && invocation.name == name) invocation.alive = false;
			}
		}

		static bool Valid(Collider c) { return !c.IsDead && c.enabled && c.gameObject.activeInHierarchy; }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
		}

		/// <summary>
		/// Any two overlapping colliders that are enabled and active exchange trigger messages
		/// here, and no Rigidbody or trigger flag is needed; in Unity, trigger messages need a
		/// trigger collider and a Rigidbody on at least one side.
		/// </summary>
		static void Triggers()
		{
			List<Collider> colliders = objects.SelectMany(o => o.components.OfType<Collider>()).Where(Valid).ToList();
			List<(Collider, Collider)> current = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (Overlap(colliders[i], colliders[j])) current.Add((colliders[i], colliders[j]));
				}
			}
			HashSet<(Collider, Collider)> previous = touching;
			touching = new HashSet<(Collider, Collider)>(current);
			foreach ((Collider a, Collider b) in previous.Where(p => !touching.Contains(p)).ToList())
			{
				Trigger(a, b, "OnTriggerExit");
			}
			foreach ((Collider a, Collider b) in current)
			{
				Trigger(a, b, previous.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			}
		}

		static void Trigger(Collider a, Collider b, string message)
		{
			// A pair whose collider was disabled, hidden or destroyed is dropped without a message.
			if (Valid(a) && Valid(b)) Send(a.gameObject, message, b, false);
			if (Valid(a) && Valid(b)) Send(b.gameObject, message, a, false);
		}
	}
}

// Stand-in for the Unity player loop: the host-facing part that the player program and the tests
// use to register scenes and Resources, run frames, set the touch and keys, and begin and end the
// contacts that the physics engine would report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static bool buildingAsset;
		static bool buildingScene;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Contact> contacts = new List<Contact>();
		static readonly List<Contact> pendingContacts = new List<Contact>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;

		/// <summary>Every line printed since the last Reset.</summary>
		public static readonly List<string> Output = new List<string>();
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }
		public static IReadOnlyDictionary<string, int> Prefs { get { return PlayerPrefs.values; } }
		public static bool Quitted { get; private set; }
		internal static int LevelIndex { get; private set; }
		internal static string LevelName { get; private set; }

		sealed class Contact
		{
			public GameObject a, b;
			public Vector3 normal;
			public bool trigger;
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void RegisterResource(string path, Func<Object> build) { resourceBuilders[path] = build; }

		/// <summary>A device that starts the game afresh: time, prefs, language and output cleared.</summary>
		public static void Reset(SystemLanguage language = SystemLanguage.English)
		{
			unload();
			PlayerPrefs.values.Clear();
			Output.Clear();
			Time.Reset();
			Input.Reset();
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Social.Active = null;
			Application.systemLanguage = language;
			Quitted = false;
		}

		public static void Log(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>Unloads the scene and builds and starts the registered one at once.</summary>
		public static void LoadScene(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("no scene " + name);
			unload();
			LevelIndex = index;
			LevelName = name;
			buildingScene = true;
			try { scenes[index].Value(); }
			finally { buildingScene = false; }
			// The scene is started before the player sees it.
			runStarts();
		}

		internal static void RequestLoad(string name) { pendingScene = name; }
		internal static void RequestLoad(int index) { pendingScene = scenes[index].Key; }
		internal static void RequestQuit() { Quitted = true; }

		internal static Object LoadResource(string path)
		{
			if (resources.TryGetValue(path, out Object found)) return found;
			Object built = null;
			if (resourceBuilders.TryGetValue(path, out Func<Object> build))
			{
				buildingAsset = true;
				try { built = build(); }
				finally { buildingAsset = false; }
			}
			else if (path.StartsWith("Sound/"))
				built = new AudioClip { name = path.Substring(6) };
			if (built != null) resources[path] = built;
			return built;
		}

		static void unload()
		{
			foreach (GameObject o in objects.ToList()) destroyNow(o);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			contacts.Clear();
			pendingContacts.Clear();
			destroyQueue.Clear();
			pendingScene = null;
		}

		internal static void AddObject(GameObject o) { if (!o.isAsset) objects.Add(o); }
		internal static void AddComponent(Component c) { components.Add(c); }

		public static GameObject Find(string nameOrTag)
		{
			return Objects.FirstOrDefault(o => o.name == nameOrTag) ?? Objects.FirstOrDefault(o => o.tag == nameOrTag);
		}

		// One frame: pending Awakes and Starts, Updates, coroutines, OnCollisionStay of live
		// contacts, deferred Destroys, a pending scene load, one-frame input cleared.
		public static void Frame()
		{
			Time.Advance();
			runStarts();
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && mb.started && live(mb)) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed) coroutines.Remove(co);
				else if (Time.elapsed >= co.resumeAt - 1e-6 && !step(co)) coroutines.Remove(co);
			}
			contacts.RemoveAll(c => c.a.destroyed || c.b.destroyed);
			foreach (Contact c in contacts.ToList())
				if (!c.trigger) report(c, "Stay");
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				destroyNow(o);
			}
			if (Quitted)
				foreach (Component c in components.ToList()) Call(c, "OnApplicationQuit");
			if (pendingScene != null) LoadScene(pendingScene);
			Input.EndFrame();
		}

		// Pending Awakes, then pending Starts, in the order the components were added, then the
		// contacts that the scene began while it was built.
		static void runStarts()
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour mb && !mb.awoken && live(mb))
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour mb && !mb.started && live(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (Contact c in pendingContacts.ToList()) begin(c);
			pendingContacts.Clear();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Quitted; i++) Frame();
		}

		public static void Wait(float seconds) { Frames((int)Math.Round(seconds / FrameTime)); }

		static bool live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (step(co)) coroutines.Add(co);
			return co;
		}

		// Runs to the next yield; WaitForSeconds waits on scaled time, anything else a frame.
		static bool step(Coroutine co)
		{
			if (!co.routine.MoveNext()) return false;
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait == null ? 0 : Time.elapsed + wait.seconds;
			return true;
		}

		internal static void Destroy(Object o) { if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o); }

		static void destroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) destroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) destroyNow(c);
				go.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.started) Call(c, "OnDestroy");
				c.destroyed = true;
				components.Remove(c);
			}
		}

		/// <summary>A contact of a with b begins; normal is the contact normal as a sees it.</summary>
		public static void Touch(GameObject a, GameObject b, Vector3 normal)
		{
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			Contact c = new Contact { a = a, b = b, normal = normal, trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger) };
			if (buildingScene) pendingContacts.Add(c);
			else begin(c);
		}

		static void begin(Contact c)
		{
			contacts.Add(c);
			report(c, "Enter");
		}

		public static void Leave(GameObject a, GameObject b)
		{
			Contact c = contacts.FirstOrDefault(x => (x.a == a && x.b == b) || (x.a == b && x.b == a));
			if (c == null) return;
			contacts.Remove(c);
			report(c, "Exit");
		}

		// Both sides hear of the contact: OnTrigger<phase> with the other's Collider, or
		// OnCollision<phase> with the contact normal as each side sees it.
		static void report(Contact c, string phase)
		{
			if (c.trigger)
			{
				send(c.a, "OnTrigger" + phase, c.b.GetComponent<Collider>());
				send(c.b, "OnTrigger" + phase, c.a.GetComponent<Collider>());
			}
			else
			{
				send(c.a, "OnCollision" + phase, new Collision(c.b, c.normal));
				send(c.b, "OnCollision" + phase, new Collision(c.a, -c.normal));
			}
		}

		public static void Press(float x, float y) { Input.Press(x, y); }
		public static void Release() { Input.Release(); }
		public static void Escape() { Input.Escape(); }

		static void send(GameObject o, string message, object arg)
		{
			if (o.destroyed || !o.activeInHierarchy) return;
			foreach (Component c in o.components.ToList()) Call(c, message, arg);
		}

		// Messages are found by name, public or private, the most derived declaration first. An
		// exception is printed and the frame goes on, as in Unity.
		internal static void Call(Component c, string message, params object[] args)
		{
			if (c.destroyed) return;
			MethodInfo m = find(c.GetType(), message, args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Log("Exception: " + e.InnerException); }
		}

		static MethodInfo find(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			return methods[key] = found;
		}
	}
}

// Stand-in for the Unity engine: the host loop that runs frames and scenes, Application and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		internal static int frameCount;
		internal static double now;
		internal static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static bool quitRequested;
		public static List<string> openedUrls = new List<string>();
		public static float frameTime = 1f / 30f;
		public static List<string> log = new List<string>();

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Coroutine r in routines) r.done = true;
			objects.Clear();
			components.Clear();
			routines.Clear();
			destroyQueue.Clear();
			keys.Clear();
			pendingLevel = null;
			pendingOperation = null;
			frameCount = 0;
			now = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			quitRequested = false;
			openedUrls.Clear();
			AudioSource.played.Clear();
			log.Clear();
			Input.touches = new Touch[0];
			Application.loadedLevelName = "";
			PlayerPrefs.Forget();
			Resources.Forget();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void LoadScene(string name) { LoadNow(name); }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPaths(string dataPath, string persistentDataPath, string resourcesPath)
		{
			Application.dataPath = dataPath;
			Application.persistentDataPath = persistentDataPath;
			Host.resourcesPath = resourcesPath;
		}

		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			now += Time.deltaTime;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && m.Live && !m.started)
				{
					m.started = true;
					Call(m, "Start", null);
				}
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && m.Live && m.started) Call(m, "Update", null);
			foreach (Coroutine r in routines.ToArray()) r.Step();
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c.owner.activeInHierarchy) c.Tick(Time.deltaTime);
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && m.Live && m.started) Call(m, "LateUpdate", null);
			for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i]);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				pendingOperation = null;
				LoadNow(level);
				if (op != null) op.isDone = true;
			}
			keys.Clear();
		}

		public static void Run(float seconds)
		{
			for (float passed = 0; passed < seconds - 1e-4f; passed += Time.deltaTime > 0 ? Time.deltaTime : frameTime) Frame();
		}

		public static void Settle()
		{
			Stopwatch watch = Stopwatch.StartNew();
			double last = now;
			while (watch.Elapsed.TotalSeconds < 15)
			{
				Frame();
				if (routines.Exists(r => r.WaitsOnWWW))
				{
					last = now;
					Thread.Sleep(1);
				}
				else if (now - last >= 1) return;
			}
		}

		public static void Click(GameObject target)
		{
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject FindAny(string name)
		{
			foreach (GameObject g in objects)
				if (g.name == name) return g;
			return null;
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingLevel = name;
			return pendingOperation = new AsyncOperation();
		}

		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentTransform is null && !g.keep) DestroyNow(g);
			Application.loadedLevelName = name;
			build();
		}

		internal static bool Call(MonoBehaviour m, string name, object value)
		{
			MethodInfo[] found = Messages.Find(m.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo method = Array.Find(found, f => f.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
			try
			{
				object result = method.Invoke(m, method.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is IEnumerator routine) m.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + m.GetType().Name + ": " + e.Message); }
			return true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the game object instead.");
			else if (o is Component c)
			{
				Retire(c);
				c.owner.components.Remove(c);
			}
			else if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(g, tree);
				foreach (GameObject x in tree) x.destroyed = true;
				foreach (GameObject x in tree)
					foreach (Component k in x.components.ToArray()) Retire(k);
				g.transform.parentTransform?.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.owner, tree);
		}

		static void Retire(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m)
			{
				if (m.enableSent)
				{
					m.enableSent = false;
					Call(m, "OnDisable", null);
				}
				m.StopAllCoroutines();
				if (m.awoken) Call(m, "OnDestroy", null);
			}
			c.destroyed = true;
			components.Remove(c);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Unity points dataPath at the Assets folder in the editor or at the player's data folder.
		/// Here it defaults to the program's base directory.
		/// </summary>
		public static string dataPath { get; internal set; } = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "UnityEngine-persistent");
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		/// <summary>
		/// Unity loads in the background and reports progress. Here the returned operation only
		/// turns done when the next Host.Frame performs the load.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name); }

		/// <summary>
		/// In Unity, Quit closes the player. Here it only saves any loaded PlayerPrefs and sets
		/// Host.quitRequested, and the program keeps running.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.SaveIfLoaded();
			Host.quitRequested = true;
		}

		/// <summary>
		/// Unity hands the URL to the system browser. Here it is only recorded in Host.openedUrls
		/// and logged.
		/// </summary>
		public static void OpenURL(string url)
		{
			Host.openedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	/// <summary>
	/// Unity keeps these values in a platform store. Here they live in PlayerPrefs.json under
	/// persistentDataPath, are read on first access, and any number is read back as an int.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
				return values;
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		internal static void SaveIfLoaded() { if (values != null) Save(); }
		internal static void Forget() { values = null; }
	}
}

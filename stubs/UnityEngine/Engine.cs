// Stand-in for the Unity engine (the host, not available here): the frame loop that the host
// drives, scene loading, time, input, saved preferences, the application and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's entry: loads levels through its scene builder and runs frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static Action<int> SceneBuilder;
		public static int frame;
		internal static int pendingLevel = -1;
		internal static bool building;
		static float fixedTime;

		/// <summary>Forgets every object and all engine state, as a new start of the program.</summary>
		public static void Reset()
		{
			objects.Clear();
			frame = 0; pendingLevel = -1; fixedTime = 0;
			Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Application.loadedLevel = 0;
			Application.openedUrls.Clear();
			Resources.assets.Clear();
		}

		/// <summary>Unloads what is not kept, then builds level n and wakes its objects.</summary>
		public static void LoadLevel(int n)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept) Object.Destroy(go);
			Application.loadedLevel = n;
			int first = objects.Count;
			building = true;
			try { SceneBuilder(n); } finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Wake(c);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal static void Wake(Component c)
		{
			if (building || !(c is MonoBehaviour m) || !c) return;
			if (!m.awoken) { m.awoken = true; m.Send("Awake"); }
			if (m.enabled && c.gameObject.activeInHierarchy) m.Send("OnEnable");
		}

		internal static void Woken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform) Woken(child.gameObject);
		}

		internal static void Activated(GameObject go, bool on)
		{
			if (on) { Woken(go); return; }
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			{
				m.StopAllCoroutines();
				if (m.awoken && m.enabled) m.Send("OnDisable");
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.active) Activated(child.gameObject, false);
		}

		static IEnumerable<MonoBehaviour> Live() =>
			objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
				.Where(m => m && m.awoken && m.gameObject.activeInHierarchy);

		/// <summary>Sends a message to every live script, as Unity does for its own messages.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour m in Live()) if (m.enabled && m.started) m.Send(message, args);
		}

		static void Starts()
		{
			foreach (MonoBehaviour m in Live())
				if (m.enabled && !m.started) { m.started = true; m.Send("Start"); }
		}

		/// <summary>One frame of dt real seconds; the input set before it holds for this frame only.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			frame++;
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Starts();
			fixedTime += scaled;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.time += scaled;
			Time.deltaTime = scaled;
			Starts();
			Broadcast("Update");
			foreach (MonoBehaviour m in Live())
				foreach (Coroutine c in m.routines.ToArray())
				{
					if (c.Ready) c.Step();
					if (c.done) m.routines.Remove(c);
				}
			Broadcast("OnPreRender");
			GUI.labels.Clear();
			Broadcast("OnGUI");
			Input.Clear();
			if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; LoadLevel(n); }
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds; t += dt) Frame(dt);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape, F10 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition = default)
		{
			fingerId = 0; this.phase = phase; this.position = position; this.deltaPosition = deltaPosition;
		}
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		static readonly HashSet<string> keys = new HashSet<string>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
		public static bool GetKeyDown(string key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString().ToLowerInvariant());
		/// <summary>The host presses a key for the next frame ("f10", "escape").</summary>
		public static void PressKey(string key) => keys.Add(key);
		internal static void Clear() { touches = new Touch[0]; keys.Clear(); }
	}

	public enum SystemLanguage { English, Polish }

	public static class Application
	{
		public static int loadedLevel;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> screenshots = new List<string>();
		public static bool quit;
		public static void LoadLevel(int level) => Engine.pendingLevel = level;
		/// <summary>
		/// Only records the link, so tests can read it from openedUrls; nothing is opened, where
		/// Unity hands the link to the system.
		/// </summary>
		public static void OpenURL(string url) => openedUrls.Add(url);
		/// <summary>
		/// Only records the file name; no image is written and superSize is ignored, where Unity
		/// saves a PNG.
		/// </summary>
		public static void CaptureScreenshot(string file, int superSize) => screenshots.Add(file);
		/// <summary>
		/// Sets quit and sends OnApplicationQuit to started, enabled scripts only; the program and
		/// its frames go on, where a Unity player closes.
		/// </summary>
		public static void Quit() { quit = true; Engine.Broadcast("OnApplicationQuit"); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// Only stores the size; fullscreen is ignored and no window changes, as it would in Unity.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory and cleared by Engine.Reset, so nothing outlives the process, where Unity
		/// stores them on disk.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key, int def = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug
	{
		public static readonly List<string> logs = new List<string>();
		/// <summary>
		/// Only appends to logs; nothing reaches a console as in Unity.
		/// </summary>
		public static void Log(object message) => logs.Add(message?.ToString());
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host registers an asset; a GameObject becomes a prefab, outside the scene.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go) Hide(go);
		}

		static void Hide(GameObject go)
		{
			Engine.objects.Remove(go);
			foreach (Transform child in go.transform) Hide(child.gameObject);
		}

		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
	}
}

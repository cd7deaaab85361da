// Stand-in for the Unity engine: the player loop that a host steps frame by frame, and the
// application, input, time, screen, settings and log services the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static int suspended;
		static int pendingLevel = -1, loadAsked;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Stopwatch clock;

		/// <summary>Builds the level with this index; set by the host. The scene's Awake calls wait until it returns.</summary>
		public static Action<int> LevelLoader;
		public static bool QuitRequested { get; internal set; }

		/// <summary>Objects made between BeginLevel and EndLevel get Awake and OnEnable at EndLevel, when their fields are wired, as in a loaded scene.</summary>
		public static void BeginLevel() { suspended++; }
		public static void EndLevel()
		{
			suspended--;
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) RefreshActive(go);
		}

		/// <summary>Takes the object (and its children) out of the scene, to serve as a prefab for Instantiate.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform t in go.transform.children) MakePrefab(t.gameObject);
		}

		/// <summary>Every live object of the scene, in the order made.</summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		internal static List<T> Active<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeCached && !go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (c is T && !c.destroyed) list.Add(c as T);
			return list;
		}

		internal static void RefreshActive(GameObject go)
		{
			if (suspended > 0 || !go.inScene || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.activeCached)
			{
				go.activeCached = now;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (now) Activate(c);
					else if (mb != null && mb.awoken)
					{
						mb.StopAllCoroutines();
						if (mb.enabled) Invoke(mb, "OnDisable", null);
					}
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) RefreshActive(t.gameObject);
		}

		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.inScene) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (mb.enabled && mb.gameObject.activeCached && !mb.destroyed) Invoke(mb, "OnEnable", null);
		}

		/// <summary>Calls the script's method of that name, as Unity sends a message; false when it has none.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			// MemberwiseClone makes a shallow copy, so list, array and other fields not remapped
			// below stay shared between original and clone. Unity's Instantiate gives the clone
			// its own copies of serialized lists and arrays.
			try { m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		static MethodInfo Find(Type t, string name)
		{
			string key = t.FullName + "." + name;
			MethodInfo found;
			lock (methods)
			{
				if (methods.TryGetValue(key, out found)) return found;
				for (Type s = t; found == null && s != typeof(MonoBehaviour) && s != null; s = s.BaseType)
					foreach (MethodInfo m in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				methods[key] = found;
			}
			return found;
		}

		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component k in go.components.ToArray()) if (!(k is Transform)) DestroyNow(k);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				go.transform.destroyed = true;
			}
			else if (c is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				mb.StopAllCoroutines();
				if (mb.awoken && mb.gameObject.activeCached)
				{
					if (mb.enabled) Invoke(mb, "OnDisable", null);
					Invoke(mb, "OnDestroy", null);
				}
			}
			if (c != null && !(c is Transform)) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		static MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Instantiate: clones a whole hierarchy; references inside it point at the clones.</summary>
		internal static Object Clone(Object original)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Any object that is not a GameObject, Component or Material comes back as the same
			// instance here, while Unity's Instantiate returns a new copy of it.
			if (src == null) return original is Material ? new Material((Material)original) : original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			suspended++;
			GameObject copy = CloneTree(src, null, map);
			foreach (Object k in map.Values)
			{
				if (k is GameObject || k is Transform) continue;
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.GetValue(k) as Object;
						Object to;
						if ((object)v != null && map.TryGetValue(v, out to)) f.SetValue(k, to);
					}
			}
			suspended--;
			copy.name = src.name + "(Clone)";
			RefreshActive(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.parent = parent; }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				// Only fields holding engine objects are remapped after this shallow copy, so any
				// other reference field still points at the original's value, unlike Unity's
				// Instantiate.
				Component k = (Component)memberwise.Invoke(c, null);
				k.gameObject = go;
				MonoBehaviour mb = k as MonoBehaviour;
				if (mb != null) { mb.awoken = mb.started = false; mb.coroutines = new List<Coroutine>(); }
				if (k is Renderer) ((Renderer)k).Unshare();
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform t in src.transform.children) CloneTree(t.gameObject, go.transform, map);
			return go;
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Active<MonoBehaviour>()) if (mb.enabled && mb.started) list.Add(mb);
			return list;
		}

		static void Send(string name)
		{
			foreach (MonoBehaviour mb in Running()) if (!mb.destroyed && mb.gameObject.activeCached) Invoke(mb, name, null);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<MonoBehaviour> pending = Active<MonoBehaviour>().FindAll(mb => mb.enabled && mb.awoken && !mb.started);
				if (pending.Count == 0) return;
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.destroyed || mb.started) continue;
					mb.started = true;
					Invoke(mb, "Start", null);
					Invoke(mb, "Main", null);
				}
			}
		}

		static void Resume(bool endOfFrame)
		{
			List<Coroutine> list = new List<Coroutine>();
			foreach (MonoBehaviour mb in Active<MonoBehaviour>()) list.AddRange(mb.coroutines);
			foreach (Coroutine c in list)
				if (!c.done && c.owner.gameObject.activeCached && c.AtEndOfFrame == endOfFrame && (endOfFrame || c.Ready()))
					c.Step();
		}

		/// <summary>One frame in Unity's order; dt is the frame's time in seconds.</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once a frame, with the frame's variable dt in
			// Time.deltaTime. Unity runs it zero or more times a frame on a fixed timestep.
			Send("FixedUpdate");
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			List<Camera> cams = Active<Camera>().FindAll(c => c.enabled);
			cams.Sort((a, b) => a.depth.CompareTo(b.depth));
			// Only these camera callbacks are sent; nothing is culled or rendered between them,
			// and OnRenderImage is not among them.
			foreach (Camera cam in cams)
				foreach (string m in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
					foreach (Component c in cam.gameObject.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && ((MonoBehaviour)c).awoken && !c.destroyed)
							Invoke((MonoBehaviour)c, m, null);
			GUILayout.labels.Clear();
			// OnGUI runs once a frame here, with no event to handle. Unity calls it at least twice
			// a frame, for layout and repaint, and again for each input event.
			Send("OnGUI");
			Resume(true);
			Input.Clear();
			if (pendingLevel >= 0 && Time.frameCount > loadAsked)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.keep && !go.destroyed) DestroyNow(go);
				Application.loadedLevel = level;
				if (LevelLoader != null) LevelLoader(level);
			}
		}

		/// <summary>Runs frames in real time, about 60 a second, for the given seconds (at least one frame) or until Quit.</summary>
		public static void Run(float seconds)
		{
			if (clock == null) clock = Stopwatch.StartNew();
			double end = clock.Elapsed.TotalSeconds + seconds, last = clock.Elapsed.TotalSeconds;
			do
			{
				System.Threading.Thread.Sleep(15);
				double now = clock.Elapsed.TotalSeconds;
				Frame((float)(now - last));
				last = now;
			} while (!QuitRequested && clock.Elapsed.TotalSeconds < end);
		}

		/// <summary>Sends OnApplicationFocus and OnApplicationPause to every script, as a phone does when the app leaves or comes back.</summary>
		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour mb in Active<MonoBehaviour>())
			{
				Invoke(mb, "OnApplicationPause", !focus);
				Invoke(mb, "OnApplicationFocus", focus);
			}
		}

		// The level loads in the background: the present one runs one more frame first.
		internal static void LoadLevel(int level) { pendingLevel = level; loadAsked = Time.frameCount; }
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	/// <summary>
	/// High is 3 here, while Unity's ThreadPriority.High is 4.
	/// </summary>
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum KeyCode { None = 0, Escape = 27, F2 = 283, F3, F4, Menu = 319, Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3 }

	public static class Application
	{
		// Android, the build the app is, unless the setting UNITY_PLATFORM names another.
		public static RuntimePlatform platform = Environment.GetEnvironmentVariable("UNITY_PLATFORM") is string p && p != ""
			? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), p) : RuntimePlatform.Android;
		public static int loadedLevel;
		public static AsyncOperation LoadLevelAsync(int index) { Engine.LoadLevel(index); return new AsyncOperation(); }
		/// <summary>
		/// This only raises QuitRequested, which Run checks after each frame. Unlike Unity, the
		/// process goes on, and Frame can still step the scene.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouseDown;
		public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
		static Vector3 lastMouse = mousePosition, mouseDelta;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only the left button, 0, can be pressed here, through PressMouse; other buttons always
		/// give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		// As in Unity, the mouse axes are the pointer's movement since the last frame times the axis sensitivity (0.1).
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseDelta.x * 0.1f : axisName == "Mouse Y" ? mouseDelta.y * 0.1f : 0; }
		internal static void BeginFrame() { mouseDelta = mousePosition - lastMouse; lastMouse = mousePosition; }

		// The host's input, for the next frame only.
		public static void PressKey(KeyCode key) { down.Add(key); }
		public static void PressMouse(Vector3 position) { mouseDown = true; mousePosition = position; }
		internal static void Clear() { down.Clear(); mouseDown = false; }
	}

	public static class Time
	{
		public static float deltaTime, time;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields, 1920x1080 unless the host sets them. Unity's Screen.width and
		/// height are read-only and follow the display.
		/// </summary>
		public static int width = 1920, height = 1080;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		// Kept in the file the setting PLAYERPREFS names, else in the user's data folder, so that choices outlast a run.
		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cinema", "playerprefs") : p;
			}
		}

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return values;
		}

		public static string GetString(string key, string defaultValue = "") { string v; return Values().TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Every SetString rewrites the whole file. Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Values()[key] = value; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Only the exception's type and message are printed, without the stack trace Unity logs.
		/// </summary>
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message); }
		/// <summary>
		/// The body is empty and nothing is drawn, where Unity draws the line in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}

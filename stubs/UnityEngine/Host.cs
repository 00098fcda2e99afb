// Stand-in for the game engine's (4.x API) player loop, time, screen, settings, GUI buttons, input and
// log. Host is what the console player and the tests call to run frames and reset the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		internal static string clicked;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resumeAt;
			public int frame;
		}

		// Takes every object out of the scene and starts again at time 0 on a 480 x 800 screen.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Screen.SetResolution(480, 800, true);
			PlayerPrefs.values.Clear();
			GUI.clicked = clicked = null;
		}

		// The scene's top objects, in the order they were made.
		internal static List<GameObject> Roots { get { return objects.FindAll(go => go.transform.parent == null); } }

		// The AndroidSim button with this text is pressed in the next frame's OnGUI.
		public static void Click(string label) { clicked = label; }

		public static void Wait(float seconds) {
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time += Time.deltaTime;
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour b in Behaviours()) {
					if (b.started) continue;
					b.started = any = true;
					object result = Call(b, "Start");
					if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
				}
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "Update");
			foreach (Routine r in routines.ToArray()) {
				if (!routines.Contains(r)) continue;
				if (Ended(r)) routines.Remove(r);
				else if (r.frame < Time.frameCount && Time.time + 1e-4 >= r.resumeAt && !Step(r)) routines.Remove(r);
			}
			foreach (GameObject go in objects.ToArray()) {
				Animation a = go.GetComponent<Animation>();
				if (a != null && go.activeInHierarchy) a.Step(Time.deltaTime);
			}
			GUI.clicked = clicked;
			clicked = null;
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "OnGUI");
			GUI.clicked = null;
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Add(GameObject root) {
			root.inScene = true;
			objects.Add(root);
			foreach (Transform child in root.transform.children) Add(child.gameObject);
			foreach (Component c in root.components.ToArray()) Awake(c);
		}

		internal static void Awake(Component c) { if (c is MonoBehaviour) Call(c, "Awake"); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		internal static void StopInactiveCoroutines() { routines.RemoveAll(Ended); }

		// A coroutine ends with its object's deactivation or destruction.
		static bool Ended(Routine r) { return r.owner.destroyed || !r.owner.gameObject.activeInHierarchy; }

		static bool Step(Routine r) {
			try {
				if (!r.body.MoveNext()) return false;
			} catch (Exception e) {
				Log(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			r.frame = Time.frameCount;
			return true;
		}

		// Public or private methods of that name, on the type and the types it derives from.
		static MethodInfo[] Methods(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) list.Add(m);
			return methods[key] = list.ToArray();
		}

		// The method taking the value's type, else the one taking nothing.
		internal static MethodInfo FindReceiver(Type type, string name, object value) {
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name)) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) none = m;
				else if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return none;
		}

		static object Call(Component target, string name) {
			foreach (MethodInfo m in Methods(target.GetType(), name))
				if (m.GetParameters().Length == 0) return Call(target, m, null);
			return null;
		}

		// An exception is logged and the caller goes on, as in the engine.
		internal static object Call(Component target, MethodInfo method, object[] args) {
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
				return null;
			}
		}

		static void Log(Exception e) {
			string trace = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Debug.Log(e.GetType().Name + ": " + e.Message + " " + trace);
		}
	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Screen {
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 800;

		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }

		// Width and height swap where they don't match the orientation.
		public static ScreenOrientation orientation {
			get { return width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
			set { if (value != orientation) SetResolution(height, width, true); }
		}
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void Save() { }
	}

	public static class QualitySettings {
		private static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class GUI {
		internal static string clicked;

		// True in the frame after the host clicked this text.
		public static bool Button(Rect position, string text) { return text == clicked; }
	}

	// There is no mouse here: no button is ever released.
	public static class Input {
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application {
		public static bool isEditor { get { return false; } }
	}
}

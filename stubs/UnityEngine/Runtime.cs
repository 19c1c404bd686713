/*
 * Stand-in for the engine's runtime services: Time, Input, Screen, Application, PlayerPrefs,
 * Debug, Resources, WWW and the Android bridge. Values come from the host (UnityEngine.Host);
 * URLs, requests, quitting and Android calls are recorded for the host to show. No network, no device.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float time, deltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
		public static float timeScale = 1;
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	public static class Input {
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool[] mouseNow = new bool[3], mouseBefore = new bool[3];
		public static bool multiTouchEnabled { get; set; }

		internal static void BeginFrame() {
			before = now; now = new HashSet<KeyCode>(Host.heldKeys);
			mouseBefore = mouseNow; mouseNow = (bool[])Host.mouseButtons.Clone();
		}
		public static bool GetKey(KeyCode k) { return now.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return now.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !now.Contains(k) && before.Contains(k); }
		public static bool GetMouseButton(int b) { return mouseNow[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseNow[b] && !mouseBefore[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseNow[b] && mouseBefore[b]; }

		/// <summary>
		/// Only Vertical and Horizontal are known, read from the arrows and WASD as -1, 0 or 1; any
		/// other name gives 0 in this stub, unlike Unity, which throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxisRaw(string axis) {
			if (axis == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			if (axis == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
			return 0;
		}
		static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1 : 0; }
		/// <summary>
		/// Only Jump and Fire2 are known; any other name gives false here, unlike Unity, which
		/// throws for a button that is not set up.
		/// </summary>
		public static bool GetButton(string button) {
			if (button == "Jump") return GetKey(KeyCode.Space);
			if (button == "Fire2") return mouseNow[1] || GetKey(KeyCode.LeftAlt);
			return false;
		}

		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static Vector3 acceleration { get { return Host.acceleration; } }
		public static Touch[] touches { get { return Host.touches.ToArray(); } }
		public static int touchCount { get { return Host.touches.Count; } }
	}

	public static class Screen {
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class iPhoneSettings { public static bool screenCanDarken { get; set; } }
	public static class RenderSettings { public static bool fog; }

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, French, German, Spanish, Unknown }

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return Host.platform; } }
		/// <summary>
		/// Always true and always English in this stub, unlike Unity, which reports the real play
		/// state and the device language.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void LoadLevelAdditive(int index) { Engine.LoadAdditive(index); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.LoadAdditive(index); }
		/// <summary>
		/// Only records the URL for the host, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.openedURLs.Add(url); }
		public static void Quit() { Host.quitRequested = true; }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();
		/// <summary>The file the host names for saved prefs; null keeps them in memory.</summary>
		public static string filePath;

		static T Get<T>(string key, T def) { object v; return store.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int def = 0) { return Get(key, def); }
		public static float GetFloat(string key, float def = 0) { return Get(key, def); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		public static void SetInt(string key, int v) { store[key] = v; }
		public static void SetFloat(string key, float v) { store[key] = v; }
		public static void SetString(string key, string v) { store[key] = v; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }

		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unesc(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		/// <summary>
		/// Writes nothing when filePath is null, so prefs last only as long as the process, unlike
		/// Unity, which stores them on disk.
		/// </summary>
		public static void Save() {
			if (filePath == null) return;
			var lines = new List<string>();
			foreach (var kv in store) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + "\t" + Esc(kv.Key) + "\t" + Esc(val));
			}
			File.WriteAllLines(filePath, lines);
		}

		public static void Load() {
			store.Clear();
			if (filePath == null || !File.Exists(filePath)) return;
			foreach (string line in File.ReadAllLines(filePath)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unesc(p[1]), val = Unesc(p[2]);
				if (p[0] == "i") store[key] = int.Parse(val, CultureInfo.InvariantCulture);
				else if (p[0] == "f") store[key] = float.Parse(val, CultureInfo.InvariantCulture);
				else store[key] = val;
			}
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		/// <summary>
		/// Only prints a line, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	public static class Resources {
		public static Object Load(string path) { return Engine.LoadPrefab(path); }
		public static Object Load(string path, Type type) {
			GameObject p = Engine.LoadPrefab(path);
			if (p == null || type == typeof(GameObject) || type == typeof(Object)) return p;
			return p.GetComponent(type);
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class WWW {
		/// <summary>
		/// Never fetches anything: error is set and isDone is true at once, unlike Unity, which
		/// downloads the URL.
		/// </summary>
		public string url, error = "no network here", text = "";
		public bool isDone = true;
		public WWW(string url) { this.url = url; Host.requests.Add(url); }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public delegate void AndroidJavaRunnable();

	public static class AndroidJNI { public static int AttachCurrentThread() { return 0; } }

	public class AndroidJavaObject : IDisposable {
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) : this(className, true, args) { }
		protected AndroidJavaObject(string className, bool construct, object[] args) {
			this.className = className;
			if (construct) Host.androidCalls.Add("new " + className + Args(args));
		}
		static string Args(object[] args) {
			var parts = new List<string>();
			foreach (object a in args ?? new object[0]) parts.Add(a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a is Delegate ? "runnable" : a == null ? "null" : a.GetType().IsSubclassOf(typeof(AndroidJavaProxy)) ? "proxy" : a.ToString());
			return "(" + string.Join(", ", parts) + ")";
		}
		static T Result<T>(string name) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, false, null);
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}
		public void Call(string method, params object[] args) {
			Host.androidCalls.Add(className + "." + method + Args(args));
			// No Java runs; a runnable passed to runOnUiThread is invoked at once on the calling
			// thread.
			if (method == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable) ((AndroidJavaRunnable)args[0])();
		}
		public T Call<T>(string method, params object[] args) { Call(method, args); return Result<T>(className + "." + method + "()"); }
		public void CallStatic(string method, params object[] args) { Host.androidCalls.Add(className + "." + method + Args(args)); }
		public T CallStatic<T>(string method, params object[] args) { CallStatic(method, args); return Result<T>(className + "." + method + "()"); }
		public T GetStatic<T>(string field) { Host.androidCalls.Add(className + "." + field); return Result<T>(className + "." + field); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, false, null) { }
	}

	public class AndroidJavaProxy {
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
	}
}

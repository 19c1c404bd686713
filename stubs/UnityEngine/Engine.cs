/*
 * Stand-in for the engine's player loop: the scene's objects, messages called by name, the frame
 * (Start, fixed steps, Update, coroutines, LateUpdate, render callbacks, destroys), scenes and
 * prefabs that the host registers, and Instantiate's cloning. Host is the host program's handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class Engine {
		static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<Action> pendingLoads = new List<Action>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building, prefabBuilding, counter;
		static float fixedAccumulator;

		internal static List<GameObject> SceneObjects() { return all; }

		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size) {
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}

		internal static void Register(GameObject go) {
			go.order = counter++;
			if (prefabBuilding > 0) go.isPrefab = true;
			else all.Add(go);
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go) {
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Subtree(c.gameObject)) yield return g;
		}

		internal static void Created(Component c) {
			if (c.gameObject.isPrefab) return;
			if (building > 0) pendingWake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void Wake(Component c) {
			if (c.awoken || c.destroyed || c.gameObject.isPrefab) return;
			if (building > 0) { pendingWake.Add(c); return; }
			c.awoken = true;
			c.EngineAwake();
			Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed) Send(c, "OnEnable");
		}

		static void BeginBuild() { building++; }
		static void EndBuild() {
			if (--building > 0) return;
			Component[] woken = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (Component c in woken) if (c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void BuildScene(int index) {
			Action build;
			if (!scenes.TryGetValue(index, out build)) { Debug.LogError("No scene " + index); return; }
			BeginBuild();
			try { build(); } finally { EndBuild(); }
		}

		internal static AsyncOperation LoadAdditive(int index) {
			var op = new AsyncOperation();
			pendingLoads.Add(() => { BuildScene(index); op.isDone = true; });
			return op;
		}

		internal static GameObject LoadPrefab(string path) {
			GameObject p;
			if (prefabs.TryGetValue(path, out p)) return p;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			prefabBuilding++;
			try { p = build(); } finally { prefabBuilding--; }
			prefabs[path] = p;
			return p;
		}

		static MethodInfo Find(Type t, string name) {
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType) {
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				if (m != null) break;
			}
			methods[key] = m;
			return m;
		}

		internal static bool Send(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return true;
		}

		/// <summary>
		/// Logs the exception type, message and only the first three stack lines as an error, where
		/// Unity logs an uncaught script exception through Debug.LogException with its full trace.
		/// </summary>
		internal static void Report(Exception e) {
			string[] lines = (e.StackTrace ?? "").Split('\n');
			string where = "";
			for (int i = 0; i < lines.Length && i < 3; i++) where += "\n" + lines[i].TrimEnd();
			Debug.LogError(e.GetType().Name + ": " + e.Message + where);
		}

		internal static bool SendAll(GameObject go, string name, object arg) {
			bool got = false;
			if (go.destroyed || !go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
				if (c.awoken && Find(c.GetType(), name) != null) { Send(c, name, arg); got = true; }
			return got;
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Broadcast(string name) {
			foreach (GameObject go in all.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					var b = c as MonoBehaviour;
					if (b == null || !Alive(b)) continue;
					if (!b.started) { b.started = true; Send(b, "Start"); if (!Alive(b)) continue; }
					if (name != null) Send(b, name);
				}
			}
		}

		internal static void Step(Coroutine c) {
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			// A yielded AsyncOperation or Coroutine holds the routine until it is done; any other
			// yielded value resumes it at the next step. Unity, by contrast, holds a
			// WaitForSeconds for its time and a WaitForFixedUpdate or WaitForEndOfFrame until that
			// point in the frame.
			object wait = c.routine.Current;
			if (wait is AsyncOperation && !((AsyncOperation)wait).isDone) return;
			if (wait is Coroutine && !((Coroutine)wait).done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) c.done = true;
		}

		internal static void Frame() {
			Input.BeginFrame();
			float dt = Host.frameTime * Time.timeScale;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			// The clock advances by exactly Host.frameTime each frame, whatever timeScale is,
			// instead of following real elapsed time as it does in Unity; so it always stays in
			// step with the frame count.
			Time.realtimeSinceStartup += Host.frameTime;
			foreach (Action load in pendingLoads.ToArray()) { pendingLoads.Remove(load); load(); }
			Broadcast(null);
			fixedAccumulator += dt;
			// Runs as many fixed steps as the accumulated time covers, with no upper bound. In
			// Unity, time added per frame is capped by Time.maximumDeltaTime. So here a large
			// Host.frameTime runs many FixedUpdate and physics steps in a row.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Broadcast("Update");
			foreach (Coroutine c in coroutines.ToArray()) { Step(c); if (c.done) coroutines.Remove(c); }
			Broadcast("LateUpdate");
			foreach (GameObject go in all.ToArray()) {
				Camera cam = go.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !go.activeInHierarchy) continue;
				// The two callbacks are sent back to back with nothing drawn between them, whereas
				// Unity renders the camera's view in between.
				SendAll(go, "OnPreRender", null);
				SendAll(go, "OnPostRender", null);
			}
			foreach (Object o in destroyQueue.ToArray())
				if (o.destroyAt <= Time.time || o.destroyed) { destroyQueue.Remove(o); DestroyNow(o); }
		}

		internal static void DestroyNow(Object o) {
			if (ReferenceEquals(o, null) || o.destroyed) return;
			var go = o as GameObject;
			if (go != null) {
				foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.destroyed = true;
				go.transform.SetParentKeepLocal(null);
				go.destroyed = true;
				all.Remove(go);
				return;
			}
			var comp = o as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) {
				// OnDisable is sent here but OnDestroy never is, unlike Unity, which also calls
				// OnDestroy on a destroyed script that had been awoken.
				if (comp is Behaviour && ((Behaviour)comp).enabled && comp.awoken && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable");
				comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}

		// Instantiate: a new instance of each component, serialized fields copied, references into
		// the cloned hierarchy remapped to the clones, "(Clone)" after the name, then Awake.
		internal static Object Clone(Object original) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			BeginBuild();
			GameObject dst;
			try {
				dst = CloneObject(src, null, map, pairs);
				dst.name = src.name + "(Clone)";
				dst.transform.localPosition = src.transform.position;
				dst.transform.localRotation = src.transform.rotation;
				foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			} finally { EndBuild(); }
			return original is GameObject ? (Object)dst : (Object)map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) dst.SetActive(false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.SetParentKeepLocal(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				dst.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform ch in src.transform.children) CloneObject(ch.gameObject, dst.transform, map, pairs);
			foreach (var p in pairs) if (p.Value.gameObject == dst) Created(p.Value);
			return dst;
		}

		static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map) {
			for (Type b = t; b != null && b != typeof(Object) && b != typeof(object); b = b.BaseType) {
				bool engineType = b.Namespace == "UnityEngine" || b.Namespace == "TMPro";
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(src);
					if (engineType || Serializable(f.FieldType)) f.SetValue(dst, CopyValue(v, f.FieldType, map));
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Type t, Dictionary<object, object> map) {
			if (v == null) return null;
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			if (v is Array) {
				var a = (Array)v;
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), null, map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(CopyValue(e, null, map));
				return n;
			}
			if (v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is string) && !(v is Delegate)) {
				object n = Activator.CreateInstance(v.GetType());
				CopyFields(v, n, v.GetType(), map);
				return n;
			}
			return v;
		}
	}

	/// <summary>
	/// Only isDone is kept; Unity's AsyncOperation also has progress, allowSceneActivation and a
	/// completed event.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	/// <summary>The host program's handle on the engine stand-in: scenes, prefabs, frames, input and what the game did.</summary>
	public static class Host {
		public static float frameTime = 1f / 60f;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int screenWidth = 1024, screenHeight = 768;
		public static Vector3 mousePosition, acceleration;
		public static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		internal static readonly bool[] mouseButtons = new bool[3];
		public static List<string> openedURLs = new List<string>(), requests = new List<string>(), soundsPlayed = new List<string>(), androidCalls = new List<string>();
		public static bool quitRequested;

		public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { Engine.prefabBuilders[path] = build; }
		public static void LoadScene(int index) { Engine.BuildScene(index); Application.loadedLevel = index; }
		public static void Frame() { Engine.Frame(); }
		public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Engine.Frame(); }
		public static void SetKey(KeyCode k, bool held) { if (held) heldKeys.Add(k); else heldKeys.Remove(k); }
		public static void SetMouseButton(int button, bool held) { mouseButtons[button] = held; }
		public static GameObject[] AllObjects() { return Engine.SceneObjects().ToArray(); }

		public static List<string>[] TakeRecords() {
			var r = new[] { openedURLs, requests, soundsPlayed, androidCalls };
			openedURLs = new List<string>(); requests = new List<string>(); soundsPlayed = new List<string>(); androidCalls = new List<string>();
			return r;
		}
	}
}

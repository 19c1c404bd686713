/*
 * Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
 * and the attributes the scripts use. A plain replacement of the host engine, not the engine itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string _name = "";
		internal bool destroyed;
		internal float destroyAt = -1;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) {
			if (IsNull(o)) return;
			o.destroyAt = Time.time + t;
			Engine.destroyQueue.Add(o);
		}
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the object alive across scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object[] FindObjectsOfType(Type t) {
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (t.IsInstanceOfType(c)) found.Add(c);
			Array a = Array.CreateInstance(t, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal int order;
		bool _active = true;
		public string tag = "Untagged";
		public int layer;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Engine.Register(this);
			_transform = new Transform();
			Attach(_transform);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy {
			get { return _active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (_active == value) return;
			var before = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject g in Engine.Subtree(this)) before.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
			_active = value;
			foreach (var kv in before) {
				bool now = kv.Key.activeInHierarchy;
				if (now == kv.Value) continue;
				foreach (Component c in kv.Key.components.ToArray()) {
					if (now) Engine.Wake(c);
					else if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Engine.Send(c, "OnDisable");
				}
			}
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type t) {
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class {
			var l = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) l.Add(c as T);
			return l.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string typeName) {
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(typeName) ?? asm.GetType("UnityEngine." + typeName);
				if (t != null) return AddComponent(t);
			}
			Debug.LogError("AddComponent: no type " + typeName);
			return null;
		}
		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(t);
			Attach(c);
			Engine.Created(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options) {
			if (!Engine.SendAll(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>
		/// Compares the whole name, so a slash-separated path matches only an object whose name
		/// contains those slashes, unlike Unity, which walks the hierarchy for such a path.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var l = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object {
		[NonSerialized] internal bool awoken;
		[NonSerialized] GameObject _go;
		internal virtual void EngineAwake() { }
		public GameObject gameObject { get { return _go; } internal set { _go = value; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }

		public T GetComponent<T>() where T : class { return _go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return _go.GetComponents<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool got = false;
			for (Transform t = transform; t != null; t = t.parent) got |= Engine.SendAll(t.gameObject, method, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + method + " has no receiver on " + name);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;
		public MonoBehaviour() { }
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type t) { type = t; }
	}
}

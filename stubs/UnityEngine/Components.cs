/*
 * Stand-in for the engine's built-in components and assets: colliders, rigidbody, renderers,
 * text mesh, camera, audio source, GUI texture, the old particle system, materials, textures,
 * meshes and clips. Plain: they hold state, give world bounds and record sounds for the host.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Plain engine components that mostly hold the state game code sets and reads. Bounds come
	/// from Engine.WorldBox over a local box, Camera maps screen pixels through its viewport rect
	/// by hand, and AudioSource records each played clip's name in Host.soundsPlayed.
	/// </summary>
	public class Collider : Component {
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected virtual Vector3 LocalSize { get { return size; } }
		public Bounds bounds { get { return Engine.WorldBox(transform, center, LocalSize); } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public struct WheelFrictionCurve {
		public float stiffness;
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		internal bool grounded;
		/// <summary>
		/// True only when the host sets grounded and the collider is enabled; Unity works this out
		/// from wheel contact.
		/// </summary>
		public bool isGrounded { get { return grounded && enabled; } }
		protected override Vector3 LocalSize { get { return new Vector3(radius * 2, radius * 2, radius * 2); } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		/// <summary>
		/// Changes velocity at once and ignores constraints, where Unity applies added forces in
		/// the next physics step.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) {
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode) {
			case ForceMode.Force: velocity += f * (dt / mass); break;
			case ForceMode.Acceleration: velocity += f * dt; break;
			case ForceMode.Impulse: velocity += f / mass; break;
			default: velocity += f; break;
			}
		}
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Vector3 size = Vector3.one;
		Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		public Bounds bounds {
			get {
				TextMesh tm = GetComponent<TextMesh>();
				if (tm == null) return Engine.WorldBox(transform, Vector3.zero, size);
				// Text bounds are guessed as half a unit per character of the longest line by one
				// unit per line, not measured from glyphs as in Unity.
				string[] lines = (tm.text ?? "").Split('\n');
				int longest = 0;
				foreach (string l in lines) longest = Math.Max(longest, l.Length);
				return Engine.WorldBox(transform, Vector3.zero, new Vector3(longest * 0.5f, lines.Length, 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer {
		public float lengthScale = 2;
		public Rect[] uvTiles;
	}
	public class MeshFilter : Component { public Mesh sharedMesh; }

	public class TextMesh : Component {
		public string text = "";
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public int pixelWidth { get { return (int)(rect.width * Screen.width); } }
		public int pixelHeight { get { return (int)(rect.height * Screen.height); } }
		float aspect { get { return pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight; } }

		// Screen pixels to -1..1 across this camera's viewport, scaled to the view's half-size at distance 1 (or world units when orthographic).
		Vector2 ViewOffset(Vector3 p) {
			float vx = (p.x - rect.x * Screen.width) / pixelWidth * 2 - 1;
			float vy = (p.y - rect.y * Screen.height) / pixelHeight * 2 - 1;
			float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(vx * half * aspect, vy * half);
		}
		public Ray ScreenPointToRay(Vector3 p) {
			Vector2 o = ViewOffset(p);
			Transform t = transform;
			if (orthographic) return new Ray(t.position + t.right * o.x + t.up * o.y, t.forward);
			return new Ray(t.position, t.forward + t.right * o.x + t.up * o.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector2 o = ViewOffset(p);
			Transform t = transform;
			if (orthographic) return t.position + t.right * o.x + t.up * o.y + t.forward * p.z;
			return t.position + (t.forward + t.right * o.x + t.up * o.y) * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float div = orthographic || l.z == 0 ? 1 : l.z;
			float vx = l.x / div / (half * aspect), vy = l.y / div / half;
			return new Vector3(rect.x * Screen.width + (vx + 1) / 2 * pixelWidth, rect.y * Screen.height + (vy + 1) / 2 * pixelHeight, l.z);
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		internal override void EngineAwake() { if (playOnAwake && clip != null && enabled) Play(); }
		public void Play() {
			// No sound plays, and isPlaying stays true until Stop; in Unity it turns false when a
			// non-looping clip ends.
			isPlaying = clip != null;
			if (clip != null) Host.soundsPlayed.Add(clip.name);
		}
		public void Stop() { isPlaying = false; }
	}

	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement {
		public Rect pixelInset;
		public Texture texture;
		public bool HitTest(Vector3 p) {
			Vector3 pos = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			var r = new Rect(pos.x * w + pixelInset.x - s.x * w / 2, pos.y * h + pixelInset.y - s.y * h / 2, pixelInset.width + s.x * w, pixelInset.height + s.y * h);
			return r.Contains(p);
		}
	}

	public struct Particle {
		public Vector3 position, velocity;
		public float size, energy;
	}

	public class ParticleEmitter : Component {
		public bool enabled = true;
		public float minEmission = 10, maxEmission = 10;
		public Vector3 worldVelocity, localVelocity;
		public Particle[] particles = new Particle[0];
		public void Emit(int count) {
			var l = new List<Particle>(particles);
			for (int i = 0; i < count; i++)
				l.Add(new Particle { position = transform.position, velocity = worldVelocity + transform.rotation * localVelocity, size = 1, energy = 1 });
			particles = l.ToArray();
		}
	}

	public class ParticleAnimator : Component { public float sizeGrow; }

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { name = "Material"; }
		public Material(string name) { this.name = name; }
		public Material(Material m) { name = m.name; color = m.color; mainTexture = m.mainTexture; mainTextureOffset = m.mainTextureOffset; floats = new Dictionary<string, float>(m.floats); }
		public void SetFloat(string n, float v) { floats[n] = v; }
		public float GetFloat(string n) { float v; return floats.TryGetValue(n, out v) ? v : 0; }
	}

	public class Texture : Object {
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}
	public class Mesh : Object { }
	public class AudioClip : Object {
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}
}

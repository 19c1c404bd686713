/*
 * Stand-in for the engine's physics, plain: rigidbodies integrate velocity and gravity, rest on
 * static colliders, wheels know when they touch ground, triggers send enter/exit, and rays hit
 * colliders' world boxes.
 */
using System.Collections.Generic;

namespace UnityEngine {

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<long> ignored = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> touchingPairs = new Dictionary<long, Collider[]>();

		static long Key(Collider a, Collider b) {
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) ^ y : (y << 32) ^ x;
		}
		public static void IgnoreCollision(Collider a, Collider b) { if (a != null && b != null) ignored.Add(Key(a, b)); }

		static List<Collider> Colliders() {
			var l = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) l.Add((Collider)c);
			return l;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
		/// <summary>
		/// Tests each collider's world-space bounding box, not its shape, unlike Unity, which hits
		/// the real collider geometry.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			var ray = new Ray(origin, direction);
			float best = distance;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= best) {
					best = d;
					hit.collider = c; hit.distance = d; hit.point = ray.GetPoint(d);
				}
			}
			return hit.collider != null;
		}

		internal static void Step(float dt) {
			List<Collider> cols = Colliders();
			var statics = new List<Collider>();
			var owned = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in cols) {
				Rigidbody r = c.attachedRigidbody;
				if (r != null) owned[c] = r;
				else if (!c.isTrigger) statics.Add(c);
			}
			foreach (GameObject go in Engine.SceneObjects().ToArray()) {
				Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (rb != null) Move(rb, dt, cols, owned, statics);
			}
			// Only trigger enter and exit messages are sent; no OnCollisionEnter or similar
			// reaches scripts here, unlike Unity.
			Triggers(cols, owned);
		}

		static void Move(Rigidbody rb, float dt, List<Collider> cols, Dictionary<Collider, Rigidbody> owned, List<Collider> statics) {
			RigidbodyConstraints k = rb.constraints;
			if (rb.isKinematic || (k & RigidbodyConstraints.FreezeAll) == RigidbodyConstraints.FreezeAll) return;
			Vector3 v = rb.velocity;
			// Gravity is a fixed 9.81 downward here, unlike Unity, which uses Physics.gravity.
			v.y -= 9.81f * dt;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			Transform t = rb.transform;
			t.position += v * dt;
			Vector3 w = rb.angularVelocity;
			if ((k & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) w = Vector3.zero;
			if (w.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
			rb.angularVelocity = w;
			// Rest on static colliders: push out upward, stop the fall, no bounce.
			float push = 0;
			foreach (Collider c in cols) {
				Rigidbody r;
				if (c.isTrigger || !owned.TryGetValue(c, out r) || r != rb) continue;
				Bounds b = c.bounds;
				bool wheel = c is WheelCollider;
				if (wheel) ((WheelCollider)c).grounded = false;
				// Bodies rest only on colliders that have no rigidbody; contacts between two
				// rigidbodies are not resolved here, unlike Unity.
				foreach (Collider s in statics) {
					if (ignored.Contains(Key(c, s))) continue;
					Bounds sb = s.bounds;
					if (b.max.x < sb.min.x || b.min.x > sb.max.x || b.max.z < sb.min.z || b.min.z > sb.max.z) continue;
					if (b.min.y > sb.max.y + 0.02f || b.max.y < sb.min.y) continue;
					if (wheel) ((WheelCollider)c).grounded = true;
					float pen = sb.max.y - b.min.y;
					if (pen > 0 && pen <= b.size.y + Mathf.Abs(v.y) * dt + 0.05f) push = Mathf.Max(push, pen);
				}
			}
			if (push > 0) {
				t.position += new Vector3(0, push, 0);
				if (v.y < 0) v.y = 0;
			}
			rb.velocity = v;
		}

		static void Triggers(List<Collider> cols, Dictionary<Collider, Rigidbody> owned) {
			var now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < cols.Count; i++) {
				Collider a = cols[i];
				Rigidbody ra; owned.TryGetValue(a, out ra);
				for (int j = i + 1; j < cols.Count; j++) {
					Collider b = cols[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody rb; owned.TryGetValue(b, out rb);
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					if (ignored.Contains(Key(a, b)) || !a.bounds.Intersects(b.bounds)) continue;
					now[Key(a, b)] = new[] { a, b };
				}
			}
			foreach (var kv in now)
				if (!touchingPairs.ContainsKey(kv.Key)) Notify("OnTriggerEnter", kv.Value[0], kv.Value[1]);
			foreach (var kv in touchingPairs)
				if (!now.ContainsKey(kv.Key)) Notify("OnTriggerExit", kv.Value[0], kv.Value[1]);
			touchingPairs.Clear();
			foreach (var kv in now) touchingPairs[kv.Key] = kv.Value;
		}

		static void Notify(string message, Collider a, Collider b) {
			Tell(message, a, b);
			Tell(message, b, a);
		}
		static void Tell(string message, Collider self, Collider other) {
			if (self.destroyed || other.destroyed) return;
			Engine.SendAll(self.gameObject, message, other);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != self.gameObject) Engine.SendAll(r.gameObject, message, other);
		}
	}
}

// Plain stand-in for Unity's physics (UnityEngine): no solver. Every enabled collider is an axis-aligned box
// from its transform; casts, triggers, CharacterController.Move and falling bodies are tested against those boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 Size {
			get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
		}
		internal Vector3 Min(float grow) { Vector3 h = Size * 0.5f; return Center - h - new Vector3(grow, grow, grow); }
		internal Vector3 Max(float grow) { Vector3 h = Size * 0.5f; return Center + h + new Vector3(grow, grow, grow); }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		public Vector3 ClosestPointOnBounds(Vector3 p) {
			Vector3 a = Min(0), b = Max(0);
			return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
		}
		internal bool Overlaps(Collider o) {
			Vector3 a = Min(0), b = Max(0), c = o.Min(0), d = o.Max(0);
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class CapsuleCollider : Collider { }
	public class MeshCollider : Collider { public bool convex { get; set; } }

	public class CharacterController : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float slopeLimit { get; set; } = 45f;
		public bool isGrounded { get; private set; }
		internal override Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

		// Moves by the vector, but not down into a non-trigger collider below: it stands on its top. A move (not a
		// standstill) into another collider is a hit.
		public CollisionFlags Move(Vector3 motion) {
			float oldBottom = Center.y - height / 2;
			transform.position = transform.position + motion;
			isGrounded = false;
			foreach (Collider c in Physics.Solid().Where(c => c.transform.root != transform.root)) {
				if (!Overlaps(c)) continue;
				float top = c.Max(0).y;
				if (motion.y <= 0 && oldBottom >= top - 0.05f) {
					transform.position = transform.position + new Vector3(0, top - (Center.y - height / 2), 0);
					isGrounded = true;
				}
				else if (motion != Vector3.zero) {
					Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit(c, motion.normalized, c.ClosestPointOnBounds(Center)));
				}
			}
			// Always no flags, where Unity reports whether the move touched something below, above
			// or at the sides.
			return default(CollisionFlags);
		}
	}

	// What a move touched: the scripts never read it.
	public enum CollisionFlags { }

	public class ControllerColliderHit {
		internal ControllerColliderHit(Collider c, Vector3 dir, Vector3 p) { collider = c; moveDirection = dir; point = p; }
		public Collider collider { get; private set; }
		public Vector3 moveDirection { get; private set; }
		public Vector3 point { get; private set; }
	}

	public class Rigidbody : Component {
		internal bool resting;
		Vector3 v;
		public Vector3 velocity { get { return v; } set { v = value; resting = false; } }
		public float mass { get; set; } = 1f;
		bool kinematic;
		// A body that stops being kinematic wakes, as Unity's does.
		public bool isKinematic { get { return kinematic; } set { if (kinematic && !value) resting = false; kinematic = value; } }
		public bool useGravity { get; set; } = true;
		public Vector3 position { get { return transform.position; } }
		/// <summary>
		/// Adds force divided by mass straight to velocity, like an impulse. Unity's default force
		/// mode spreads the force over the physics step, so the same call moves a body far less
		/// there.
		/// </summary>
		public void AddForce(Vector3 force) { velocity = v + force * (1f / mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Ignores position and adds no spin, unlike Unity, which also adds torque.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
		public void AddExplosionForce(float force, Vector3 position, float radius) {
			Vector3 d = transform.position - position;
			if (d.magnitude <= radius) AddForce(d.normalized * force * (1 - d.magnitude / radius));
		}
		/// <summary>
		/// Does nothing; Unity turns the body.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
		public void Sleep() { v = Vector3.zero; resting = true; }
	}

	public class FixedJoint : Component { }

	public struct ContactPoint {
		internal ContactPoint(Vector3 p) { point = p; }
		public Vector3 point { get; private set; }
	}

	public class Collision {
		internal Collision(Collider c, Vector3 p) { collider = c; contacts = new[] { new ContactPoint(p) }; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint[] contacts { get; private set; }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask {
		int mask;
		public int value { get { return mask; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }
	}

	public static class Physics {
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		// The project's layer collision matrix: the pairs of layers that don't meet (set by the host).
		static readonly HashSet<(int, int)> apart = new HashSet<(int, int)>();
		internal static void Apart(int a, int b) { apart.Add((a, b)); apart.Add((b, a)); }

		internal static IEnumerable<Collider> All() { return Engine.Components<Collider>().Where(c => c.Live); }
		internal static IEnumerable<Collider> Solid() { return All().Where(c => !c.isTrigger); }
		internal static void Clear() { touching.Clear(); }

		// The nearest box hit by a ray from origin along dir, each box grown by the given half extents.
		static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 dir, Vector3 grow, float distance, int mask) {
			dir = dir.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in All()) {
				if ((mask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 a = c.Min(0) - grow, b = c.Max(0) + grow;
				float near = 0, far = distance;
				int axis = -1;
				bool miss = false, inside = true;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
					float lo = i == 0 ? a.x : i == 1 ? a.y : a.z, hi = i == 0 ? b.x : i == 1 ? b.y : b.z;
					if (o < lo || o > hi) inside = false;
					if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					if (t2 < far) far = t2;
					if (near > far) miss = true;
				}
				if (miss || inside || axis < 0) continue;
				Vector3 n = axis == 0 ? new Vector3(-Mathf.Sign(dir.x), 0, 0) : axis == 1 ? new Vector3(0, -Mathf.Sign(dir.y), 0) : new Vector3(0, 0, -Mathf.Sign(dir.z));
				hits.Add(new RaycastHit { collider = c, distance = near, point = c.ClosestPointOnBounds(origin + dir * near), normal = n });
			}
			return hits.OrderBy(h => h.distance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = Cast(origin, direction, Vector3.zero, distance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = Cast(origin, direction, new Vector3(radius, radius, radius), distance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}
		static Vector3 CapsuleGrow(Vector3 p1, Vector3 p2, float r) {
			Vector3 h = (p1 - p2) * 0.5f;
			return new Vector3(Mathf.Abs(h.x) + r, Mathf.Abs(h.y) + r, Mathf.Abs(h.z) + r);
		}
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = Cast((point1 + point2) * 0.5f, direction, CapsuleGrow(point1, point2, radius), distance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask) {
			return Cast((point1 + point2) * 0.5f, direction, CapsuleGrow(point1, point2, radius), distance, layerMask).ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
		}

		// As in Unity, a trigger pair needs a body or a character controller on one side.
		static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }
		// Nor does it report a pair of one body, or of layers kept apart.
		static bool Meet(Collider a, Collider b) {
			if (apart.Contains((a.gameObject.layer, b.gameObject.layer))) return false;
			Rigidbody body = a.attachedRigidbody;
			return body == null || body != b.attachedRigidbody;
		}

		// Falling bodies and trigger messages, once a frame.
		internal static void Step(float dt) {
			foreach (Rigidbody body in Engine.Components<Rigidbody>()) {
				if (body.isKinematic || body.resting) continue;
				if (body.useGravity) body.velocity = body.velocity + new Vector3(0, -9.81f * dt, 0);
				body.transform.position = body.transform.position + body.velocity * dt;
				Collider own = body.gameObject.GetComponentInChildren<Collider>();
				if (own == null) continue;
				Collider hit = Solid().FirstOrDefault(c => c.transform.root != body.transform.root && own.Overlaps(c));
				if (hit == null) continue;
				// The body stops dead where it overlaps, with no bounce, slide or push-out;
				// Unity's solver separates the two and resolves the contact.
				body.Sleep();
				Vector3 p = hit.ClosestPointOnBounds(own.Center);
				Engine.Send(body.gameObject, "OnCollisionEnter", new Collision(hit, p));
				Engine.Send(hit.gameObject, "OnCollisionEnter", new Collision(own, p));
			}
			var all = All().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider c in all)
					if (c != t && c.gameObject != t.gameObject && (Moves(c) || Moves(t)) && t.Overlaps(c) && Meet(c, t) && !now.Contains((c, t))) now.Add((t, c));
			foreach (var pair in now) {
				string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Engine.Send(pair.Item1.gameObject, message, pair.Item2);
				Engine.Send(pair.Item2.gameObject, message, pair.Item1);
			}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray()) {
				if (!pair.Item1.Live || !pair.Item2.Live) continue;
				Engine.Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
				Engine.Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}

	public class NavMeshPath {
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public class NavMeshAgent : Behaviour {
		public NavMeshPath path { get; private set; } = new NavMeshPath();
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) {
			// Always a straight two-corner line and always true, with no navigation mesh
			// consulted; Unity routes the path around obstacles and can fail.
			path.corners = new[] { transform.position, targetPosition };
			return true;
		}
	}
}

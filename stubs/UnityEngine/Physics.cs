// Stand-in of the engine's physics, written from the callers in src/ and the stubs: bodies fall and fly,
// joints hold bodies until a force past breakForce breaks them, contacts are reported; no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints {
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotation = 112
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public float mass = 1;
		public float drag;
		internal float load; // largest force (as a force) put on the body since the last step

		public void AddForce(Vector3 f, ForceMode mode) {
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime, m = mass > 0 ? mass : 1;
			Vector3 dv = mode == ForceMode.Force ? f * (dt / m) : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / m : f;
			velocity += dv;
			load = Math.Max(load, dv.magnitude * m / dt);
		}
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity, where a force off the
		/// centre of mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 pos, ForceMode mode) { AddForce(f, mode); }
		public void AddExplosionForce(float force, Vector3 pos, float radius) { AddExplosionForce(force, pos, radius, 0, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards) { AddExplosionForce(force, pos, radius, upwards, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards, ForceMode mode) {
			Vector3 d = transform.position - pos;
			float dist = d.magnitude;
			if (radius > 0 && dist > radius) return;
			Vector3 dir = (d + Vector3.up * upwards).normalized;
			AddForce(dir * (force * (radius > 0 ? 1 - dist / radius : 1)), mode);
		}
	}

	public struct JointLimits {
		public float min, max, minBounce, maxBounce;
	}

	public class HingeJoint : Component {
		public Vector3 axis = Vector3.right;
		public Rigidbody connectedBody;
		public bool useLimits;
		public JointLimits limits;
		public float breakForce = Mathf.Infinity;
		/// <summary>
		/// Unity also breaks the joint when torque passes this limit; Simulate compares only
		/// breakForce.
		/// </summary>
		public float breakTorque = Mathf.Infinity;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = -1;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignored[a, b] = ignored[b, a] = ignore; }

		internal static List<Collider> Live() {
			List<Collider> l = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = (Collider)o;
				if (c.enabled) l.Add(c);
			}
			return l;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, distance, layerMask))
				if (!any || h.distance < hit.distance) { hit = h; any = true; }
			return any;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) {
			return RaycastAll(new Ray(origin, direction), distance, DefaultRaycastLayers);
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> l = new List<RaycastHit>();
			if (ray.direction == Vector3.zero) return l.ToArray();
			foreach (Collider c in Live()) {
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, distance, out h)) l.Add(h);
			}
			return l.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 pos, float radius) { return OverlapSphere(pos, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 pos, float radius, int layerMask) {
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.TouchesSphere(pos, radius)) l.Add(c);
			return l.ToArray();
		}

		static bool Holds(HingeJoint j, Rigidbody b) { return j.connectedBody == b || j.gameObject.rigidbody == b; }

		internal static void Simulate(float dt) {
			List<HingeJoint> joints = new List<HingeJoint>();
			foreach (Object o in Object.FindObjectsOfType(typeof(HingeJoint))) joints.Add((HingeJoint)o);
			Object[] bodies = Object.FindObjectsOfType(typeof(Rigidbody));

			// joints under too much force break
			foreach (HingeJoint j in joints.ToArray()) {
				Rigidbody a = j.gameObject.rigidbody, b = j.connectedBody;
				float f = Math.Max(a != null ? a.load : 0, b != null ? b.load : 0);
				if (f > j.breakForce) {
					joints.Remove(j);
					j.gameObject.SendMessage("OnJointBreak", f);
					if (j != null) Object.DestroyImmediate(j);
				}
			}
			foreach (Object o in bodies) {
				Rigidbody b = (Rigidbody)o;
				if (b == null) continue;
				b.load = 0;
				if (b.isKinematic) continue;
				bool held = false;
				foreach (HingeJoint j in joints) if (j != null && Holds(j, b)) { held = true; break; }
				RigidbodyConstraints k = b.constraints;
				// A hinged body is pinned with zero velocity, regardless of axis and limits,
				// whereas Unity lets it swing about the hinge axis.
				if (held || (k & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) {
					b.velocity = Vector3.zero;
					continue;
				}
				Vector3 v = b.velocity;
				if (b.useGravity) v += gravity * dt;
				if (b.drag > 0) v *= Mathf.Clamp01(1 - b.drag * dt);
				if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				b.velocity = v;
				b.transform.position += v * dt;
			}
			Contacts(joints);
		}

		static void Contacts(List<HingeJoint> joints) {
			List<Collider> cs = Live();
			List<(Collider, Bounds, Rigidbody)> items = new List<(Collider, Bounds, Rigidbody)>();
			foreach (Collider c in cs) items.Add((c, c.bounds, c.attachedRigidbody));
			items.Sort((p, q) => p.Item2.min.x.CompareTo(q.Item2.min.x));
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Collider, Collider, Rigidbody, Rigidbody)> enter = new List<(Collider, Collider, Rigidbody, Rigidbody)>();
			for (int i = 0; i < items.Count; i++) {
				var (a, ba, ra) = items[i];
				for (int n = i + 1; n < items.Count && items[n].Item2.min.x <= ba.max.x; n++) {
					var (b, bb, rb) = items[n];
					if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
					if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (ignored[a.gameObject.layer, b.gameObject.layer] || !ba.Intersects(bb)) continue;
					bool joined = false;
					if (ra != null && rb != null)
						foreach (HingeJoint j in joints) if (j != null && Holds(j, ra) && Holds(j, rb)) { joined = true; break; }
					if (joined || !Collider.Overlap(a, b)) continue;
					var key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
					now.Add(key);
					if (!touching.Contains(key)) enter.Add((a, b, ra, rb));
				}
			}
			touching = now;
			// Only the first frame of a contact sends a message here; Unity also sends Stay and
			// Exit messages for collisions and triggers.
			foreach (var (a, b, ra, rb) in enter) {
				if (a == null || b == null) continue;
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.SendMessage("OnTriggerEnter", b);
					if (a != null && b != null) b.gameObject.SendMessage("OnTriggerEnter", a);
					continue;
				}
				a.Shape(); b.Shape();
				Vector3 p = (a.Closest(b.c) + b.Closest(a.c)) * 0.5f;
				Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
				float ma = ra != null && !ra.isKinematic ? ra.mass : 0, mb = rb != null && !rb.isKinematic ? rb.mass : 0;
				float m = ma > 0 && mb > 0 ? ma * mb / (ma + mb) : ma + mb;
				a.gameObject.SendMessage("OnCollisionEnter", Make(b, va - vb, m, p));
				if (a != null && b != null) b.gameObject.SendMessage("OnCollisionEnter", Make(a, vb - va, m, p));
			}
		}

		static Collision Make(Collider other, Vector3 rel, float m, Vector3 p) {
			Collision c = new Collision();
			c.collider = other;
			c.impactForceSum = rel * m;
			c.contacts = new ContactPoint[] { new ContactPoint { point = p } };
			return c;
		}
	}
}

// Stand-in of the engine's colliders, written from the callers in src/ and the stubs: boxes are oriented boxes
// (mesh colliders use their mesh's bounds as one), spheres take the largest scale of their transform.
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// world shape: an oriented box (c, axes a0..a2, half sizes h) or a sphere (c, r)
		internal bool sphere;
		internal Vector3 c, h, a0, a1, a2;
		internal float r;

		internal virtual void Shape() { }

		internal Vector3 Axis(int i) { return i == 0 ? a0 : i == 1 ? a1 : a2; }

		internal void SetBox(Vector3 localCenter, Vector3 localSize) {
			Transform t = transform;
			Quaternion q = t.rotation;
			Vector3 s = t.lossyScale;
			sphere = false;
			c = t.TransformPoint(localCenter);
			a0 = q * Vector3.right; a1 = q * Vector3.up; a2 = q * Vector3.forward;
			h = new Vector3(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y), Math.Abs(localSize.z * s.z)) * 0.5f;
		}

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody b = t.GetComponent<Rigidbody>();
					if (b != null) return b;
				}
				return null;
			}
		}

		public Bounds bounds {
			get {
				Shape();
				if (sphere) return new Bounds(c, Vector3.one * (2 * r));
				Vector3 e = new Vector3(
					Math.Abs(a0.x) * h.x + Math.Abs(a1.x) * h.y + Math.Abs(a2.x) * h.z,
					Math.Abs(a0.y) * h.x + Math.Abs(a1.y) * h.y + Math.Abs(a2.y) * h.z,
					Math.Abs(a0.z) * h.x + Math.Abs(a1.z) * h.y + Math.Abs(a2.z) * h.z);
				return new Bounds(c, e * 2);
			}
		}

		// nearest point of the shape (Shape() already called)
		internal Vector3 Closest(Vector3 p) {
			if (sphere) {
				Vector3 d = p - c;
				return d.magnitude <= r ? p : c + d.normalized * r;
			}
			Vector3 v = p - c, q = c;
			for (int i = 0; i < 3; i++) {
				Vector3 ax = Axis(i);
				q += ax * Mathf.Clamp(Vector3.Dot(v, ax), -h[i], h[i]);
			}
			return q;
		}

		internal bool Hit(Ray ray, float maxDist, out RaycastHit hit) {
			Shape();
			hit = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction;
			float t;
			if (sphere) {
				Vector3 m = o - c;
				float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
				if (cc <= 0) return false;
				float disc = b * b - cc;
				if (b > 0 || disc < 0) return false;
				t = -b - (float)Math.Sqrt(disc);
			} else {
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				Vector3 p = c - o;
				for (int i = 0; i < 3; i++) {
					Vector3 ax = Axis(i);
					float e = Vector3.Dot(ax, p), f = Vector3.Dot(ax, d);
					if (Math.Abs(f) > 1e-9f) {
						float t1 = (e + h[i]) / f, t2 = (e - h[i]) / f;
						if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
						if (t1 > tmin) tmin = t1;
						if (t2 < tmax) tmax = t2;
						if (tmin > tmax) return false;
					} else if (-e - h[i] > 0 || -e + h[i] < 0) return false;
				}
				if (tmin < 0) return false;
				t = tmin;
			}
			if (t > maxDist) return false;
			hit.distance = t;
			hit.point = o + d * t;
			hit.collider = this;
			return true;
		}

		public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			return enabled && Hit(ray, distance, out hit);
		}

		internal bool TouchesSphere(Vector3 p, float rad) {
			Shape();
			return (Closest(p) - p).sqrMagnitude <= rad * rad;
		}

		// both shapes already computed
		internal static bool Overlap(Collider a, Collider b) {
			if (a.sphere) return (b.Closest(a.c) - a.c).sqrMagnitude <= a.r * a.r;
			if (b.sphere) return (a.Closest(b.c) - b.c).sqrMagnitude <= b.r * b.r;
			Vector3 d = b.c - a.c;
			for (int i = 0; i < 15; i++) {
				Vector3 l = i < 3 ? a.Axis(i) : i < 6 ? b.Axis(i - 3) : Vector3.Cross(a.Axis((i - 6) / 3), b.Axis((i - 6) % 3));
				if (l.sqrMagnitude < 1e-8f) continue;
				float ra = 0, rb = 0;
				for (int k = 0; k < 3; k++) {
					ra += a.h[k] * Math.Abs(Vector3.Dot(a.Axis(k), l));
					rb += b.h[k] * Math.Abs(Vector3.Dot(b.Axis(k), l));
				}
				if (Math.Abs(Vector3.Dot(d, l)) > ra + rb + 1e-5f) return false;
			}
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Shape() { SetBox(center, size); }
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Shape() {
			Vector3 s = transform.lossyScale;
			sphere = true;
			c = transform.TransformPoint(center);
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
		/// <summary>
		/// Unlike Unity, which tests a mesh collider against the mesh's triangles (or its convex
		/// hull), this stub uses the mesh's local bounding box, oriented by the transform, as the
		/// shape. With no mesh it is a zero-size box at the object's origin, so rays and overlaps
		/// near a curved or hollow mesh can hit where Unity would miss.
		/// </summary>
		internal override void Shape() {
			if (sharedMesh == null) {
				MeshFilter f = GetComponent<MeshFilter>();
				if (f != null) sharedMesh = f.sharedMesh;
			}
			Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds();
			SetBox(b.center, b.size);
		}
	}
}

// Stand-in of the engine's meshes, renderers and materials, written from the callers in src/ and the stubs.
// Nothing is drawn.
using System;

namespace UnityEngine {
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; triangles = new int[0]; bounds = new Bounds(); }
		public void Optimize() { }
		public void RecalculateBounds() {
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) bounds.Encapsulate(v);
		}
		public void RecalculateNormals() {
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Material : Object {
		public Color color = Color.white;
		internal Renderer owner;
		public Material() { }
		public Material(Material m) { color = m.color; name = m.name; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		// the engine gives each renderer its own copy on first use
		public Material material {
			get {
				if (sharedMaterial == null) sharedMaterial = new Material();
				if (sharedMaterial.owner != this) {
					sharedMaterial = new Material(sharedMaterial);
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds m = f.sharedMesh.bounds, w = new Bounds(transform.TransformPoint(m.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? m.max.x : m.min.x, (i & 2) != 0 ? m.max.y : m.min.y, (i & 4) != 0 ? m.max.z : m.min.z)));
				return w;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	internal static class Primitives {
		internal static void Build(GameObject go, PrimitiveType t) {
			Mesh m = new Mesh();
			m.name = t.ToString();
			m.vertices = new Vector3[8];
			for (int i = 0; i < 8; i++) m.vertices[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
			m.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			m.RecalculateBounds();
			((MeshFilter)go.AddComponent(typeof(MeshFilter))).sharedMesh = m;
			((MeshRenderer)go.AddComponent(typeof(MeshRenderer))).sharedMaterial = new Material();
			if (t == PrimitiveType.Sphere) go.AddComponent(typeof(SphereCollider));
			else go.AddComponent(typeof(BoxCollider));
		}
	}
}

// Stand-in of the engine's meshes, renderers and materials, written from the callers in src/ and the stubs.
// Nothing is drawn.

namespace UnityEngine {
	public enum PrimitiveType { Sphere }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Optimize() { }
		public void RecalculateBounds() {
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) bounds.Encapsulate(v);
		}
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself, unlike Unity, whose mesh getter duplicates the shared
		/// mesh for this filter on first access.
		/// </summary>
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
	}

	public class MeshRenderer : Renderer { }

	internal static class Primitives {
		internal static void Build(GameObject go, PrimitiveType t) {
			Mesh m = new Mesh();
			m.name = t.ToString();
			// Each primitive, the sphere included, gets an eight-corner cube from -0.5 to 0.5
			// here, unlike Unity, which builds a sphere mesh.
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

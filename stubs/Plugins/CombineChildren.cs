// Stand-in of the CombineChildren script, written from its caller in src/ (MeshTest).
using System.Collections.Generic;
using UnityEngine;

// Execute merges the children's meshes, in this object's space, into one mesh on this object and
// switches the children's renderers off.
public class CombineChildren : MonoBehaviour {
	public void Execute() {
		List<Vector3> verts = new List<Vector3>();
		List<int> tris = new List<int>();
		Material mat = null;
		foreach (MeshFilter mf in GetComponentsInChildren<MeshFilter>()) {
			if (mf.transform == transform || mf.mesh == null) continue;
			int offset = verts.Count;
			foreach (Vector3 p in mf.mesh.vertices) verts.Add(ToLocal(mf.transform, p));
			foreach (int i in mf.mesh.triangles) tris.Add(offset + i);
			Renderer r = mf.renderer;
			if (r != null) {
				if (mat == null) mat = r.material;
				r.enabled = false;
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = verts.ToArray();
		mesh.triangles = tris.ToArray();
		mesh.RecalculateBounds();
		MeshFilter own = GetComponent<MeshFilter>();
		if (own == null) own = gameObject.AddComponent<MeshFilter>();
		own.mesh = mesh;
		MeshRenderer mr = GetComponent<MeshRenderer>();
		if (mr == null) mr = gameObject.AddComponent<MeshRenderer>();
		if (mat != null) mr.material = mat;
	}

	// Walks the local transforms up from t to this object.
	Vector3 ToLocal(Transform t, Vector3 p) {
		for (; t != null && t != transform; t = t.parent) {
			Vector3 s = t.localScale;
			p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
		}
		return p;
	}
}

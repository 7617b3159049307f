// Stand-in of the MeshExtrusion script, written from its caller in src/ (MeshTest).
using System.Collections.Generic;
using UnityEngine;

public static class MeshExtrusion {
	// Sweeps the outline of src (the triangle edges used once) through each section matrix, and caps
	// the first and last section with src's triangles. invertFaces flips every triangle.
	public static void ExtrudeMesh(Mesh src, Mesh dst, Matrix4x4[] sections, bool invertFaces) {
		Vector3[] v = src.vertices;
		int[] tri = src.triangles;
		int n = v.Length, s = sections.Length;

		Dictionary<long, int> edgeUse = new Dictionary<long, int>();
		List<int[]> edges = new List<int[]>();
		for (int i = 0; i < tri.Length; i += 3) {
			for (int e = 0; e < 3; e++) {
				int a = tri[i + e], b = tri[i + (e + 1) % 3];
				long key = (long)System.Math.Min(a, b) * n + System.Math.Max(a, b);
				int c;
				edgeUse.TryGetValue(key, out c);
				edgeUse[key] = c + 1;
				edges.Add(new int[] { a, b });
			}
		}
		edges.RemoveAll(ed => edgeUse[(long)System.Math.Min(ed[0], ed[1]) * n + System.Math.Max(ed[0], ed[1])] > 1);

		Vector3[] verts = new Vector3[n * s];
		for (int k = 0; k < s; k++) {
			for (int i = 0; i < n; i++) verts[k * n + i] = sections[k].MultiplyPoint(v[i]);
		}

		List<int> t = new List<int>();
		int last = (s - 1) * n;
		for (int i = 0; i < tri.Length; i += 3) {
			t.Add(tri[i + 2]); t.Add(tri[i + 1]); t.Add(tri[i]);
			t.Add(last + tri[i]); t.Add(last + tri[i + 1]); t.Add(last + tri[i + 2]);
		}
		for (int k = 0; k + 1 < s; k++) {
			foreach (int[] ed in edges) {
				int a0 = k * n + ed[0], b0 = k * n + ed[1], a1 = a0 + n, b1 = b0 + n;
				t.Add(a0); t.Add(b0); t.Add(b1);
				t.Add(a0); t.Add(b1); t.Add(a1);
			}
		}
		if (invertFaces) {
			for (int i = 0; i < t.Count; i += 3) { int x = t[i]; t[i] = t[i + 2]; t[i + 2] = x; }
		}
		dst.vertices = verts;
		dst.triangles = t.ToArray();
		dst.RecalculateBounds();
	}
}

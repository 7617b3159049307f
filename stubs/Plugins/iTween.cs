// Stand-in of the iTween library (scale tweens only), written from the callers in src/.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween {
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject go, Vector3 scale, float time) {
		Runner(go).Add(go.transform.localScale, scale, time, 0f, false);
	}

	public static void ScaleTo(GameObject go, Hashtable args) {
		float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		float delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		Vector3 scale = args.ContainsKey("scale") ? (Vector3)args["scale"] : go.transform.localScale;
		Runner(go).Add(go.transform.localScale, scale, time, delay, false);
	}

	// Jumps to scale at once and tweens back to the current scale.
	public static void ScaleFrom(GameObject go, Vector3 scale, float time) {
		Vector3 to = go.transform.localScale;
		go.transform.localScale = scale;
		Runner(go).Add(scale, to, time, 0f, true);
	}

	public static void Stop(GameObject go) {
		iTweenRunner r = go.GetComponent<iTweenRunner>();
		if (r != null) r.tweens.Clear();
	}

	static iTweenRunner Runner(GameObject go) {
		iTweenRunner r = go.GetComponent<iTweenRunner>();
		return r != null ? r : go.AddComponent<iTweenRunner>();
	}
}

// Runs an object's scale tweens over game time. A tween starts after its delay (taking the scale
// it finds then, unless it is a ScaleFrom) and ends the tweens that were already running.
public class iTweenRunner : MonoBehaviour {
	internal class Tween { public Vector3 from, to; public float time, delay, age; public bool started, fixedFrom; }
	internal List<Tween> tweens = new List<Tween>();

	internal void Add(Vector3 from, Vector3 to, float time, float delay, bool fixedFrom) {
		tweens.Add(new Tween { from = from, to = to, time = time, delay = delay, fixedFrom = fixedFrom });
	}

	void Update() {
		for (int i = 0; i < tweens.Count; i++) {
			Tween t = tweens[i];
			t.age += Time.deltaTime;
			if (t.age < t.delay) continue;
			if (!t.started) {
				t.started = true;
				if (!t.fixedFrom) t.from = transform.localScale;
				for (int j = i - 1; j >= 0; j--) {
					if (tweens[j].started) { tweens.RemoveAt(j); i--; }
				}
			}
			float k = t.time > 0f ? System.Math.Min(1f, (t.age - t.delay) / t.time) : 1f;
			transform.localScale = t.from + (t.to - t.from) * k;
			if (k >= 1f) { tweens.RemoveAt(i); i--; }
		}
	}
}

// Stand-in of the NGUI library's widgets and helpers, written from the callers in src/ and the start.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour {
}

public class UIAnchor : MonoBehaviour {
}

// Moves its camera against a held pointer's drag; the camera's place stays within the boxes under rootForBounds.
public class UIDraggableCamera : MonoBehaviour {
	public Transform rootForBounds;
	Vector3 last;

	void Update() {
		Vector3 m = Input.mousePosition;
		if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && rootForBounds != null) {
			Camera c = GetComponent<Camera>();
			Vector3 p = transform.position - (c.ScreenPointToRay(m).origin - c.ScreenPointToRay(last).origin);
			Collider[] boxes = rootForBounds.GetComponentsInChildren<Collider>();
			if (boxes.Length > 0) {
				Bounds b = boxes[0].bounds;
				foreach (Collider x in boxes) { b.Encapsulate(x.bounds.min); b.Encapsulate(x.bounds.max); }
				p.x = Mathf.Clamp(p.x, b.min.x, b.max.x);
				p.y = Mathf.Clamp(p.y, b.min.y, b.max.y);
			}
			transform.position = p;
		}
		last = m;
	}
}

// Lays out the active children in a row, cellWidth apart, in child order.
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;

	public void Reposition() {
		int i = 0;
		foreach (Transform t in transform) {
			if (!t.gameObject.active) continue;
			t.localPosition = new Vector3(i * cellWidth, 0f, t.localPosition.z);
			i++;
		}
	}
}

// A click sends functionName to target (or this object) with this object as argument.
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName = "";

	void OnClick() {
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject);
	}
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActiveRecursively(state);
	}

	// Detaches a GameObject first so that a grid laid out in the same frame no longer counts it.
	public static void Destroy(Object obj) {
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		if (obj != null) Object.Destroy(obj);
	}

	public static void PlaySound(AudioClip clip) {
		PlaySound(clip, 1f);
	}

	public static void PlaySound(AudioClip clip, float volume) {
		if (clip != null) Engine.Print("sound: " + clip.name);
	}

	// Both bounds included.
	public static int RandomRange(int min, int max) {
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}

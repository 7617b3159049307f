/*
 * Works in edit mode as well as play. Setting createInEditor builds a row of source copies once
 * and clears the flag. In every other frame the object follows target's position with its rotation
 * reset to identity.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class IndDistance : MonoBehaviour {
	public GameObject source;
	public GameObject circle;
	public Transform target;
	public bool createInEditor;
	public int NrOfPoints = 18; // how many points to draw the circle with
	public float radius = 9f;
	public float rotateSpeed = 1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	private void CreateDots() {
		// Example: radius 9 and 18 points give deltaX 1. Dots sit at x = -9 through 8, all at y =
		// 0 and z = -1, so the last one is one step short of +radius.
		float xPos = -radius;
		float deltaX = (radius * 2) / NrOfPoints;
		
		if (circle != null) {
			// DestroyImmediate is used because this can run in the editor, outside play mode.
			DestroyImmediate(circle);
		}
		circle = new GameObject("Distance Indicator");

		
		for (int i = 0; i < NrOfPoints; i++) {
			float sx = xPos;
			float sy = 0;
			xPos += deltaX;
			Vector3 nextPos = new Vector3(sx, sy, -1);
			GameObject g = Instantiate(source) as GameObject;
			g.transform.parent = circle.transform;
			g.transform.localPosition = nextPos;
		}
		circle.transform.localPosition = new Vector3(0, 0, 0);
		circle.transform.parent = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(createInEditor) {
			createInEditor = false;
			CreateDots();
		}
		else {
			transform.position = target.position;
			
			transform.rotation = Quaternion.identity;
		}
	}
}

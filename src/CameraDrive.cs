/*
 * Stops any animation on the camera tagged MainCamera for as long as the primary mouse button is
 * held, letting the player interrupt a camera move.
 */
using UnityEngine;

public class CameraDrive : MonoBehaviour {
	
	Camera cam;
	
	// Use this for initialization
	void Start () {
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0)) {
			if(cam != null && cam.animation != null) StopAnim();
		}
	}
	
	void StopAnim() {
		cam.animation.Stop();
	}
}

using UnityEngine;

public class Follow2Dcam : MonoBehaviour {
	public Camera worldCam; // main cam
	public Camera UICam;
	public Transform worldPosition;
	public Vector3 worldCamWorldToScreen,screenToWorldPt;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		worldCamWorldToScreen = worldCam.WorldToViewportPoint(worldPosition.position);
		screenToWorldPt = UICam.ViewportToWorldPoint(worldCamWorldToScreen);
		screenToWorldPt.z = 0;
		
		transform.position = screenToWorldPt;
		
	}
}

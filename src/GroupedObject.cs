using UnityEngine;

public class GroupedObject : DraggedObject {
	public Transform[] stickPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

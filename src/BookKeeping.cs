/*
 * Registers with the NotificationCenter default center for OnNodesConnected at start.
 */
using UnityEngine;

public class BookKeeping : MonoBehaviour {

	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnNodesConnected");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

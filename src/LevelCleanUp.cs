/*
 * Editor-time rebuild of stick and node links from the scene: setting doCleanUp runs CleanUp once
 * on the next Update, even outside play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelCleanUp : MonoBehaviour {
	public GameManager manager;
	public bool doCleanUp;
	// Use this for initialization
	void Start () {
	
	}
	
	public void CleanUp() {
		Object[] sticks = FindSceneObjectsOfType(typeof(Stick));
		Debug.Log (sticks.Length + " sticks");

		Object[] nodes = FindSceneObjectsOfType(typeof(Node));
		Debug.Log (nodes.Length + " nodes");
		
		// Links are rebuilt only from sticks. A node on no stick ends with no sticks and is left
		// out of the manager's node list, and a node on several sticks is added once per stick.
		foreach(Object node in nodes) {
			(node as Node).connectedSticks.Clear();
		}
		
		manager.sticks.Clear();
		manager.nodes.Clear();
		
		foreach(Object stick in sticks) {
			Stick stickObject = stick as Stick;
			stickObject.node1.AddConnectedStick(stickObject);
			stickObject.node2.AddConnectedStick(stickObject);
			
			manager.sticks.Add(stickObject);
			manager.nodes.Add(stickObject.node1);
			manager.nodes.Add(stickObject.node2);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		if(doCleanUp) {
			doCleanUp = false;
			CleanUp();
		}
	}
}

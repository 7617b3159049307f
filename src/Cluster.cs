/*
 * A fragment that starts hidden and kinematic; each collision attaches a BombTimed set to its rad
 * and power with a time of 0.
 */
using UnityEngine;

public class Cluster : MonoBehaviour {
	
	public float rad = 2.0f;
	public float power = 10.0f;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActiveRecursively(false);
		rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision c) {
		var bomb = gameObject.AddComponent(typeof(BombTimed)) as BombTimed;
		bomb.radius = rad;
		bomb.force = power;
		bomb.time = 0;
	}
}

/*
 * Moves the object each frame along a direction picked at random once in Start.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	
	public bool gravity;
	public float speed = 30.0f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	private Vector3 dir;
	
	// Use this for initialization
	void Start () {
		// All three components are non-negative, and scaling by axis masks them, so the default
		// forward axis keeps only z before baseDir is added.
		dir = new Vector3(Random.Range(0f,360f),Random.Range(0f,360f), Random.Range(0f,360f)).normalized;
		dir.Scale(axis);
		dir+=baseDir;
	}
	
	void Update () {
		transform.Translate(dir * speed * Time.deltaTime);
		if(gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}

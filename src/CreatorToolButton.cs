using UnityEngine;

public class CreatorToolButton : MonoBehaviour {

	public GameObject Target;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

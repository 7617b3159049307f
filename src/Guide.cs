using UnityEngine;

public class Guide : MonoBehaviour {
	public UILabel label;
	public UIPanel panel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Runs the cannon edit panel: Initialize binds it to a StateEditCannon and its count control, and
 * the delete and move handlers forward to that state.
 */
using UnityEngine;

public class CannonUI : MonoBehaviour {
	
	public StateEditCannon s;
	
	public CountControl cc;
	

	
	// Use this for initialization
	public void Initialize(StateEditCannon s) {
		this.s = s; 
		
		cc.Initialize(s.o);
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void DeleteClick() {
		s.Delete();
	}
	
	void MovePress() {
		s.StartMoving();
	}
}

/*
 * Shows the cannon's power as a row of indicator objects: SetPower stores p and enables exactly
 * the first p of ind, so 0 hides them all and p must not exceed ind.Length.
 */
using UnityEngine;

public class CannonAim : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	public GameObject[] ind;
	
	public float power;
	
	public void SetPower(int p) {
		power = p;
		for(var i = 0; i < ind.Length; i++) {
			ind[i].SetActiveRecursively(false);
		}
		for(var i = 0; i < p; i++) {
			ind[i].SetActiveRecursively(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

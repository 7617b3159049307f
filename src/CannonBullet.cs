/*
 * A base for fired bullets that holds the cannon that shot it and a tap test for subclasses to
 * poll.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour {
	
	public float nearLimit = 15f;
	public Cannon parentCannon;
	public GameObject sprite;
	
	private bool touched;
	private float dragThreshold = 50.0f;
	
	private Vector3 mouseDownPos = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		touched = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Must be polled every frame because it reads press and release edges. It returns true only on
	/// the release frame, when the screen movement from press to release is under 50 pixels and the
	/// release point in world space is within nearLimit of the bullet.
	/// </summary>
	public bool IsTouchedNear() {
		if(Input.GetMouseButtonDown(0)) {
			touched = true;
			Vector3 pos = Input.mousePosition;
			mouseDownPos = pos;
		}
		if(Input.GetMouseButtonUp(0) && touched) {
			Vector3 pos = Input.mousePosition;
			float dragDist = Vector3.Distance(pos, mouseDownPos);
			Debug.Log("Dragdist " + dragDist);
			if(Vector3.Distance(parentCannon.gameManager.GetMousePoint(Input.mousePosition), transform.position) < nearLimit
				&& dragDist < dragThreshold) {
				return true;
			}
		}
		return false;
	}
}

/*
 * A cannon bullet that explodes when the player taps near it. Each frame it polls the inherited
 * tap test, and the first hit does three things: it deactivates the bullet, frees every stick in
 * range from its hinge joints, then pushes all rigidbodies in range outward and posts
 * OnBulletExplode.
 */
using UnityEngine;

public class BulletTriggered : CannonBullet, ITriggered {
	
	public bool isUsed;
	public float radius;
	public float force;

	// Use this for initialization
	void Start () {
		isUsed = false;
	}
	
	// Update is called once per frame
	void Update () {
		// isUsed latches after the first successful tap, so later taps do nothing.
		if(!isUsed && IsTouchedNear()) {
			isUsed = true;
			Explode();
		}
	}
	
	public void Trigger(Vector3 pos) {
		
	}
	
	public void Explode() {
		gameObject.SetActiveRecursively(false);
		Collider[] objects = FireNode.ObjectsInRange(transform.position, radius);
		foreach(Collider dude in objects)
		{
			// Alert stick if it is there
			var s = dude.gameObject.GetComponent(typeof(Stick)) as Stick;
			if(s != null) {
				s.isInvalid = true;
				// Remove hingejoints too
				var hjs = dude.gameObject.GetComponents(typeof(HingeJoint));
				for(int i=0;i < hjs.Length;i++) {
					Destroy(hjs[i]);
				}
			}
		}
		// This is a second pass, so every joint in range is already gone before any force is
		// applied and pushed pieces are no longer held together.
		foreach(Collider dude in objects)
		{
			if(dude.rigidbody != null)
				dude.rigidbody.AddExplosionForce(force, transform.position, radius);
		} 
		NotificationCenter.DefaultCenter.PostNotification(this,"OnBulletExplode");
	}
}

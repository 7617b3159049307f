/*
 * A node that explodes on its first collision. It hides itself, frees sticks within radius that
 * have a clear line to it, and pushes nearby rigidbodies. It then posts OnFireNodeExplode with
 * itself and the collision.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireNode : Node {
	public float radius;
	public float force;
	public float time;
	
	private bool isUsed;
	
	void Start () {
		isUsed = false;
	}
	
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision c) {
		// isUsed makes the explosion run only once, even if more collisions arrive.
		if(!isUsed) {
			isUsed = true;
			Explode ();
			NotificationCenter.DefaultCenter.PostNotification(this, "OnFireNodeExplode", iTween.Hash("node", this, "collision", c));
		}
	}

	public static Collider[] ObjectsInRange(Vector3 pos, float radius) {
		List<Collider> list = new List<Collider>();
		Collider[] cs = Physics.OverlapSphere(pos, radius);
		foreach(Collider c in cs) {
			// check if direct line of sight is possible
			Vector3 cpos = c.transform.position;
			Vector3 diff = pos - cpos;
			Debug.DrawRay(cpos, diff);
			// Casts from each overlapped collider toward pos over exactly their distance. Any hit
			// tagged "ground" on the way drops that collider from the result.
			RaycastHit[] res = Physics.RaycastAll(c.transform.position, pos - c.transform.position, Vector3.Distance(pos, c.transform.position));
			bool inSight = true;
			foreach(RaycastHit rhit in res) {
				if(rhit.collider.CompareTag("ground")) {
					inSight = false;
					break;
				}
			}
			
			if(inSight) {
				list.Add(c);
			}
		}
		return list.ToArray();
	}
	
	public void Explode() {
		gameObject.SetActiveRecursively(false);
		Collider[] cs = FireNode.ObjectsInRange(transform.position, radius);
		foreach(Collider c in cs) {
			Stick s = (c.gameObject.GetComponent(typeof(Stick))) as Stick;
			if(s != null) {
				// Flagged sticks are later removed from the level lists by
				// GameManager.CleanUpNodesAndSticks. Here they are detached by destroying every
				// HingeJoint on their object.
				s.isInvalid = true;
				Component[] cols = c.gameObject.GetComponents(typeof(HingeJoint));
				for(int i = 0; i < cols.Length; i++) {
					Destroy(cols[i]);
				}
			}
		}

		// Force is applied in a second pass, after all joints in range are gone.
		foreach(Collider c in cs) {
			if(c.rigidbody != null) {
				c.rigidbody.AddExplosionForce(force, transform.position, radius);
			}
		}
	}
}

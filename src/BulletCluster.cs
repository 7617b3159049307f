/*
 * When IsTouchedNear reports true, hides the bullet and releases its cluster pieces. Each piece
 * carries the bullet's velocity plus an outward explosion burst from the bullet's position. Four
 * seconds later the pieces are hidden and made kinematic again.
 */
using UnityEngine;

public class BulletCluster : CannonBullet {
	public bool isUsed = false;
	public float radius = 0;
	public float force = 0;
	
	public Cluster[] clusters = null;
	

	// Use this for initialization
	void Start () {
		isUsed = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isUsed)
		{
			if(IsTouchedNear())
			{
				isUsed = true;
				Explode();
			}
	  	}
	}
	
	public void Explode()
	{
		int clusterCount = 4;
		// Position and velocity are read before deactivation so the clusters inherit them.
		Vector3 pos = transform.position;
		Vector3 vel = rigidbody.velocity;
	  	
		gameObject.SetActiveRecursively(false);
		
		for(int i = 0; i < clusters.Length; i++)
		{
			clusters[i].gameObject.SetActiveRecursively(true);
			clusters[i].rigidbody.isKinematic = false;
			clusters[i].rigidbody.AddForce(vel, ForceMode.VelocityChange);
			clusters[i].rigidbody.AddExplosionForce(force, pos, radius, 0.2f);
		}
		
		Invoke("DestroyClusters", 4.0f);
	}
	
	void DestroyClusters()
	{
		for(int i = 0; i < clusters.Length; i++)
		{
			clusters[i].gameObject.SetActiveRecursively(false);
			clusters[i].rigidbody.isKinematic = true;
		}
	}
}

/*
 * Counts down a fuse, then explodes. Every stick inside the radius is marked invalid and loses its
 * hinges, and every rigidbody in range gets an explosion force. Initialize re-arms the bomb
 * without resetting the remaining time.
 */
using UnityEngine;

public class BombTimed : Bomb {
	public float radius = 0;
	public float force = 0;
	public float time = 0;
	
	public GameObject sprite;
	public GameObject radiusIndicator;
	public GameObject timeIndicator;
	
	bool isUsed = false;
	

	// Use this for initialization
	void Start () {
		
	}
	
	public override void Initialize(GameManager gameManager)
	{
		base.Initialize(gameManager);
		this.isUsed = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isUsed)
		{
			time -= Time.deltaTime;
			if(time <= 0)
			{
				// Setting isUsed first means the countdown and explosion happen only once.
				isUsed = true;
				Explode();
			}
	  	}
	  	
	  	if(time == 0)
	  	{
	  		radiusIndicator.SetActiveRecursively(false);
	  	}
	}
	
	public void Explode()
	{
		gameObject.SetActiveRecursively(false);
	  	
		// The overlap test still works after deactivation, because the bomb's transform position
		// is kept.
		Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
		foreach(Collider c in colliders)
   		{
   			Stick stick = c.gameObject.GetComponent(typeof(Stick)) as Stick;
			if(stick != null)
			{
				stick.isInvalid = true;
				Component[] hingeJoints = c.gameObject.GetComponents(typeof(HingeJoint));
				foreach (HingeJoint hingeJoint in hingeJoints)
				{
				 	Destroy(hingeJoint);
				}
			}
   		}
   		
   		//blow sticks
   		foreach(Collider c in colliders)
   		{
   			if(c.rigidbody != null)
   			{
			    c.rigidbody.AddExplosionForce (force, transform.position, radius);
    		}
   		}
   		
   		//notification
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBombExplode", iTween.Hash("bomb", this));
	}
}

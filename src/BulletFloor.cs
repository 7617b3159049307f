/*
 * On near contact, turns the bullet into a remote bomb by attaching a BombRemote with this reach
 * and detonating it at once, then notifies listeners and hides the sprite.
 */
using UnityEngine;

public class BulletFloor : CannonBullet {
	public bool isUsed = false;	
	public float reach = 15;
	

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
		BombRemote b = gameObject.AddComponent(typeof(BombRemote)) as BombRemote;
		b.reach = reach;
		b.Detonate();

   		//notification
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBulletExplode");
		sprite.SetActiveRecursively(false);
	}
}

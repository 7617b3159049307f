/*
 * Turns gameplay notifications into pooled visual effects and sounds. Start subscribes this
 * component to nine notification names with the default notification center. Each handler reads
 * its payload from n.data, or from n.sender for bullets, takes an effect instance from
 * CFX_SpawnSystem.GetNextObject and moves it to the event's position. Most handlers also play a
 * clip through NGUITools.PlaySound. The handlers keep no state between calls, so events can arrive
 * in any order.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	public GameObject stickStickCollide;
	public GameObject splashEffect;
	
	public AudioClip[] metalNodeCollisions;
    public AudioClip[] woodCollisions;
    public AudioClip[] stoneCollisions;
    public AudioClip[] explosionSounds;
	public AudioClip bombCutWoodStickSound;
	public AudioClip cannonShoot;
	
	public CFX_SpawnSystem spawnSystem;
	
	public GameObject bombTimedExplosion;
	public GameObject bombRemoteExplosion;
	public GameObject fireNodeExplosionGroundEffect;
	public GameObject fireNodeExplosionEffect;
	public GameObject weakNodeDestructEffect;
	public GameObject bombCutStickEffect;
	
	void Start ()
	{
		// Each name matches a handler method below. Notifications posted before Start runs are
		// never seen by this component.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStickCollision");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHitWater");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFireNodeExplode");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnWeakNodeDestroyed");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBombExplode");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBombCutStick");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStickJointBreak");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCannonShot");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBulletExplode");
	}
	
	void OnCannonShot(NotificationCenter.Notification n) {
		NGUITools.PlaySound(cannonShoot, 1.0f);
	}
	
	void OnStickJointBreak(NotificationCenter.Notification n) {
		// The joint-break payload must carry the Stick under "stick"; the effect is placed at the
		// stick's own position, without the z override used elsewhere.
		Stick s = n.data["stick"] as Stick;
		GameObject g = CFX_SpawnSystem.GetNextObject(weakNodeDestructEffect, true);
		g.transform.position = s.transform.position;
	}
	
	void OnBombCutStick(NotificationCenter.Notification n) {
		// The (Vector3) unbox throws if the payload holds no Vector3 under "cutposition". The z
		// value is then forced to -1, as in most handlers here.
		Vector3 pos = (Vector3)n.data["cutposition"];
		pos.z = -1;
		GameObject g = CFX_SpawnSystem.GetNextObject(bombCutStickEffect, true);
		g.transform.position = pos;
	}
	
	void  OnWeakNodeDestroyed(NotificationCenter.Notification n) {
		Node nd = n.data["node"] as Node;
		Vector3 pos = nd.transform.position;
		pos.z = -1;
		GameObject g = CFX_SpawnSystem.GetNextObject(weakNodeDestructEffect, true);
		g.transform.position = pos;
	}
	
	void OnBulletExplode(NotificationCenter.Notification n) {
		CannonBullet b = n.sender as CannonBullet;
		GameObject go = null;
		Debug.Log("Bomb " + b.ToString());
		
		// Only BulletTriggered bullets get the timed-explosion effect and the first explosion
		// sound. Any other bullet leaves go null, so nothing spawns.
		if(b is BulletTriggered) {
			go = bombTimedExplosion;
			NGUITools.PlaySound(explosionSounds[0]);
		}

		if(go != null) {
			Vector3 pos = b.transform.position;
			pos.z = -1;
			GameObject g = CFX_SpawnSystem.GetNextObject(go, true);
			g.transform.position = pos;
		}
	}
	
	void  OnBombExplode(NotificationCenter.Notification n) {
		Bomb b = n.data["bomb"] as Bomb;
		GameObject go = null;
		Debug.Log("Bomb " + b.ToString());
		
			go = bombTimedExplosion;
			NGUITools.PlaySound(explosionSounds[0]);
		if(go != null) {
			Vector3 pos = b.transform.position;
			pos.z = -1;
			GameObject g = CFX_SpawnSystem.GetNextObject(go, true);
			g.transform.position = pos;
		}
	}
	
	void OnFireNodeExplode(NotificationCenter.Notification n) {
		Collision c = n.data["collision"] as Collision;
		
		// The effect is placed at the first contact point, raised 0.5 on y.
		Vector3 pos = c.contacts[0].point;
		pos.z = -1;
		pos.y += 0.5f;
		
		// The ground effect spawns only when the other collider is tagged "ground". The second
		// explosion sound plays in every case, so explosionSounds needs at least two clips.
		if(c.collider.CompareTag("ground")) {
			GameObject go = CFX_SpawnSystem.GetNextObject(fireNodeExplosionGroundEffect, true);
			go.transform.position = pos;
		}
		NGUITools.PlaySound(explosionSounds[1]);
	}
	
	void OnStickCollision(NotificationCenter.Notification n) {
		Collision c = n.data["collision"] as Collision;
		Stick s = n.data["stick"] as Stick;
		
		// Impact strength drives two thresholds: above 15 a burst effect appears at the first
		// contact, and above 8 a material sound plays. Example: f = 10 gives sound only; f = 16
		// gives both, at volume min(16/20, 1) × 0.4 = 0.32. Any f of 20 or more plays at the 0.4
		// cap.
		float f = c.impactForceSum.magnitude;
		if(f > 15) {
			Vector3 pos = c.contacts[0].point;
			GameObject g = CFX_SpawnSystem.GetNextObject(weakNodeDestructEffect, true);
			g.transform.position = pos;
		}
		
		if(f > 8) {
			AudioClip[] ca = null;
			
			if(s.stickMaterial == StickMaterial.Wood) {
				ca = woodCollisions;
			}
			else if(s.stickMaterial == StickMaterial.Iron) {
				ca = metalNodeCollisions;
			}
			else if(s.stickMaterial == StickMaterial.Stone) {
				ca = stoneCollisions;
			}
			// Random.Range with int arguments excludes the upper bound, so r indexes 0 to Length −
			// 1.
			int r = Random.Range(0, ca.Length);
			float volume = Mathf.Min(f / 20.0f, 1.0f);
			NGUITools.PlaySound(ca[r], volume * 0.4f);
		}
	}
	
	void OnHitWater(NotificationCenter.Notification n) {
		Collider collider = n.data["collider"] as Collider;
		// The splash uses the collider's transform position, not a contact point.
		Vector3 pos = collider.transform.position;
		GameObject go = CFX_SpawnSystem.GetNextObject(splashEffect, true);
		go.transform.position = pos;
	}
	
	void Update () {
	
	}
}

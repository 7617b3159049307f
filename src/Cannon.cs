/*
 * A drag-to-aim cannon. After StartAim, each Update turns the pointer position into a power level
 * from 1 to 4 and a rotation that points the barrel away from the pointer. Shoot launches a bullet
 * opposite the drag with the speed from GetAimForce, links the bullet back to this cannon and
 * announces OnCannonShot. It then resets the power indicator and shrinks the cannon away once
 * availBullets reaches zero.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	
	public GameObject bulletPrefab;
	
	private GameManager _gameManager;
	public CannonAim cannonAim;
	
	public int availBullets = 3;
	
	public bool isAiming;
	
	private Vector3 aimVec;
	
	public float factor = 15;
	
	/// <summary>
	/// Looked up on first use and cached.
	/// </summary>
	public GameManager gameManager
	{
		get {
			if(_gameManager == null)  {
				_gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;				
			}
			return _gameManager;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(cannonAim != null) {
			cannonAim.SetPower(0);
		}
	}
	
	public void StartAim() {
		isAiming = true;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCannonStartAim");
		transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
	}
	
	public Vector3 GetAimForce() {
		// Negated so the shot travels away from the pointer, like pulling back a slingshot. Power
		// levels 1 to 4 scale factor 15 to 15, 19.95, 24.9 or 39.9.
		Vector3 pres = -aimVec.normalized;
		float f = factor;
		if(cannonAim.power == 2) f = f * 1.33f;
		if(cannonAim.power == 3) f = f * 1.66f;
		if(cannonAim.power == 4) f = f * 2.66f;
		pres *= f;
		return pres;
	}
	
	public void Shoot() {
		// Counted even when no bulletPrefab is set.
		availBullets--;
		transform.localScale = new Vector3(1.75f, 1.75f, 1.75f);
		iTween.ScaleTo(gameObject, new Vector3(1,1,1), 2.0f);
		if(bulletPrefab != null) {
			Vector3 pres = GetAimForce();
			GameObject bulletObj = (GameObject) Instantiate(bulletPrefab, transform.position, Quaternion.identity);
			// VelocityChange sets the launch speed directly, whatever the bullet's mass.
			bulletObj.rigidbody.AddForce(pres, ForceMode.VelocityChange);
			CannonBullet bu = bulletObj.GetComponent(typeof(CannonBullet)) as CannonBullet;
			bu.parentCannon = this;
			bulletObj.transform.parent = transform.parent;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnCannonShot", iTween.Hash("cannon", this, "bullet", bu));
		}
		cannonAim.SetPower(0);
		if(availBullets == 0) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 2, "delay", 0.5f));
		}
	}
	
	private float snap(float f) {
		// Rounds to the nearest 0.1, so 3.14 becomes 3.1 and small pointer jitter does not change
		// the aim.
		var pres = Mathf.Round(f * 10.0f) / 10.0f; 
		return pres; 
	}
	
	// Update is called once per frame
	void Update () {
		if(isAiming) {
			Vector3 pos = gameManager.GetMousePoint(Input.mousePosition);
			pos.x = snap(pos.x);
			pos.y = snap(pos.y);
			pos.z = 0;
			Vector3 pos2 = transform.position;
			pos2.z = 0;
			// Determine strength of aim (power)
			float dist = Vector3.Distance(pos, pos2);
			// Distance up to 4 gives power 1, over 4 gives 2, over 8 gives 3 and over 12 gives 4;
			// for example, 10 units gives 3.
			int i = 1;
			if(dist > 4) i++;
			if(dist > 8) i++;
			if(dist > 12) i++;
			cannonAim.SetPower(i);
			// Rotate the cannon around
			aimVec = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, 0);
			transform.localRotation = Quaternion.identity;
			// Adding 180 turns the barrel opposite the pointer: a pointer straight to the right
			// (atan2 = 0) gives 180 degrees, facing left.
			float angle = 180 + (Mathf.Atan2 (aimVec.y, aimVec.x) * Mathf.Rad2Deg);
			transform.localEulerAngles = new Vector3(0,0,angle);
		}
	}
}

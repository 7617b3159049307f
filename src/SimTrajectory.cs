/*
 * Draws a dotted trajectory preview while the cannon is aimed. SimTrajectory listens for
 * OnCannonStartAim and creates a BulletTrail for the sending cannon. On each frame where the aim
 * force differs from the last one it tells the trail to restart, and OnCannonShot clears the trail
 * and stops tracking. BulletTrail launches a hidden copy of the bullet prefab with the current aim
 * force and drops a dot at its position every interval seconds of physics time, up to maxPos dots.
 */
using UnityEngine;

public class SimTrajectory : MonoBehaviour {
	
	public Cannon c;
	public GameObject dotSource;
	
	private BulletTrail activeBulletTrail;
	
	private Vector3 aimVec;
	
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCannonStartAim");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCannonShot");
	}
	
	void OnCannonStartAim(NotificationCenter.Notification n) {
		c = n.sender as Cannon;
		// The trail lives on its own new object, a sibling of this one under the same parent.
		var go = new GameObject();
		activeBulletTrail = go.AddComponent<BulletTrail>() as BulletTrail;
		activeBulletTrail.dotSource = dotSource;
		activeBulletTrail.cannon = this.c;
		go.transform.parent = transform.parent;
	}
	
	void OnCannonShot() {
		activeBulletTrail.OnCannonShoot();
		Destroy(activeBulletTrail.gameObject);
		activeBulletTrail = null;
		c = null;
	}
	
	void StartNew() {
		activeBulletTrail.ResetAim();
	}
	
	// Update is called once per frame
	void Update () {
		if(c != null) {
			// Rebuilding only when the force changes keeps the mock bullet flying undisturbed
			// while the aim holds still.
			if(aimVec != c.GetAimForce()) {
				aimVec = c.GetAimForce();
				StartNew();
			}
		}
	}
}

public class BulletTrail : MonoBehaviour {
	
	public int maxPos = 250;
	private Vector3[] positions;
	public Cannon cannon;
	private float timer;
	public float interval = 0.15f;
	public GameObject dotSource;
	public GameObject dots;
	public int i;
	private GameObject bullet;
	
	public void OnCannonShoot() {
		Clear();
	}
	
	public void Clear() {
		if(bullet != null) {
			DestroyObject(bullet);
			bullet = null;
		}
		if(dots != null) {
			// All dots are children of this one container, so destroying it removes the whole
			// preview at once.
			DestroyObject(dots);
			dots = null;
		}
	}
	
	public void ResetAim() {
		Clear();
		dots = new GameObject();
		// Luo "mock-bullet"
		bullet = (GameObject) Instantiate(cannon.bulletPrefab, cannon.transform.position, Quaternion.identity);
		// Destroy takes effect at the end of the frame, so the component fetched on the next line
		// is still present for hiding the sprite.
		Destroy(bullet.GetComponent(typeof(CannonBullet)));
		var b = bullet.GetComponent<CannonBullet>();
		b.sprite.SetActiveRecursively(false);
		Vector3 pres = cannon.GetAimForce();
		bullet.layer = 25;
		bullet.rigidbody.AddForce(pres, ForceMode.Impulse);
		i = 0;
		timer = interval;
	}
	
	// Use this for initialization
	void Start () {
		positions = new Vector3[maxPos];
	}
	
	void FixedUpdate () {
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so a dot lands every 0.15 s of
		// simulated flight; 250 dots cover about 37.5 s.
		if(bullet != null && i < maxPos) {
			timer -= Time.deltaTime;
			if(timer < 0) {
				timer = interval;
				// Tallenna position
				positions[i] = bullet.transform.position;
				// Luo dotti positioon
				var g = (GameObject) GameObject.Instantiate(dotSource, positions[i], Quaternion.identity);
				g.transform.parent = dots.transform;
				iTween.ScaleFrom(g.GetComponentInChildren<UISprite>().gameObject, new Vector3(0,0,0), 2.0f); 
				i++;
			}
		}
	}
}

/*
 * Detonate lays a horizontal cut line through the bomb and records where it crosses each valid
 * stick. Update then advances a cut front outward at speed units per second. Once the front passes
 * a crossing's distance from the bomb, that stick is replaced by two pushed halves. When every
 * crossing is cut, the bomb deactivates and strips the original sticks' hinges. Detonate must run
 * before Update acts, since it creates the list of crossings.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombRemote : Bomb {
	bool isDetonated = false;
	public float speed = 50;
	public float cutDist = 0;
	public float reach = 0;
	
	List<CutStickInfo> sticksToCutLeft;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(isDetonated)
		{
			cutDist += speed*Time.deltaTime;
			// With no crossings recorded, allCut stays true and the bomb shuts down on the first
			// detonated frame.
			bool allCut = true;
			foreach(CutStickInfo info in sticksToCutLeft)
			{
				if(!info.isCut)
				{
					allCut = false;
					float d = Vector3.Distance(info.cutPosition, info.explosionPosition);
					// With speed 50, a crossing 10 units from the bomb is reached after 0.2
					// seconds.
					if(cutDist > d)
					{
						SplitAndBlow(info);
					}
				}
			}
			
			if(allCut)
			{
				gameObject.SetActiveRecursively(false);
				foreach(CutStickInfo info in sticksToCutLeft)
				{
					Stick s = info.stick;
					s.isInvalid = true;
					Component[] hingeJoints = s.gameObject.GetComponents(typeof(HingeJoint));
					foreach (HingeJoint hingeJoint in hingeJoints)
					{
					 	Destroy(hingeJoint);
					}
				}
				sticksToCutLeft.Clear();
			}
		}
	}
	
	/// <summary>
	/// Clones the stick's object so it spans p1 to p2, centred at their midpoint and rotated along
	/// the segment. Stick and hinge components are removed so the clone is a loose piece; distances
	/// use only x and y.
	/// </summary>
	public static GameObject CreateStick(Stick s, Vector3 p1, Vector3 p2)
	{
		float length = Vector2.Distance(p1, p2);
		Vector2 posDelta = p2 - p1;
		// The 90 degree offset suits an object whose length lies along local y; a segment from
		// (0,0) to (2,0) gives atan2 0 plus 90, so 90.
		float angle = 90 + (Mathf.Atan2(posDelta.y, posDelta.x) * 180 / Mathf.PI);
		Vector2 position = p1 + (p2 - p1) / 2;
		
		
		//create new stick
		GameObject obj = Instantiate(s.gameObject, new Vector3(position.x, position.y, 0), Quaternion.identity) as GameObject;
		Destroy(obj.GetComponent(typeof(Stick)));
		Component[] hingeJoints = obj.gameObject.GetComponents(typeof(HingeJoint));
		foreach (HingeJoint hingeJoint in hingeJoints)
		{
		 	Destroy(hingeJoint);
		}
		//set scale stick
		obj.transform.localScale = new Vector3(1, length/6, 1);

		//set rotation stick
		obj.transform.eulerAngles = new Vector3(0, 0, angle);
			
			
		obj.gameObject.name = "HALF";
		obj.gameObject.transform.parent = s.transform.parent;
		
		return obj;
	}
	
	void SplitAndBlow(CutStickInfo s)
	{
		//disconnect a stick from 2 sides
		if(s.stick.node1 == null || s.stick.node2 == null)
			return;
		
		// Halves are pushed away from the bomb along x; a crossing left of the bomb gets factor -1
		// and so an impulse of (-4,0,0) at the cut point.
		int factor = 1;
		if(s.cutPosition.x < s.explosionPosition.x)
			factor = -1;
		
		s.isCut = true;
		Stick stick = s.stick;
		Vector3 cutPosition = s.cutPosition;
		
		float xdist = -50/(transform.position.x - cutPosition.x);
		Debug.Log("xdist : " + xdist);
		Vector3 force = new Vector3(xdist, 0, 0);
		Vector3 p1 = stick.node1.transform.position;
		Vector3 p2 = stick.node2.transform.position;
		
		GameObject half1 = CreateStick(stick, p1, cutPosition);
		GameObject half2 = CreateStick(stick, cutPosition, p2);
		
		force = new Vector3(4*factor, 0, 0);
		
		// The original stick is only hidden here, and its hinges are removed later, once all
		// crossings are cut.
		stick.gameObject.SetActiveRecursively(false);
		
		half1.rigidbody.AddForceAtPosition(force, cutPosition, ForceMode.Impulse);
		half2.rigidbody.AddForceAtPosition(force, cutPosition, ForceMode.Impulse);
		
		if(gameManager.deactivateInvalidObjects)
		{
			half1.gameObject.SetActiveRecursively(false);
			half2.gameObject.SetActiveRecursively(false);
		}
		
		//notification
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBombCutStick", iTween.Hash("stick", stick, "cutposition", cutPosition));
	}
	
	public void Detonate()
	{
		isDetonated = true;
        sticksToCutLeft = new List<CutStickInfo>();
		
		//bombposition
		Vector3 bp = transform.position;
		bp.z = 0.25f;
		
		if(gameManager == null)
		{
			// Finds the game manager when Initialize was never called, as when BulletFloor adds
			// this component at runtime.
			gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		
		//cut line equations
		float px1 = transform.position.x;
		float py = transform.position.y;
		// The cut line runs from x minus reach to x plus reach at the bomb's height.
		Vector3 lp1 = new Vector3(px1-reach, py, 0);
		Vector3 lp2 = new Vector3(px1+reach, py, 0);
		
		foreach(Stick st in gameManager.sticks)
		{
			if(st.isInvalid)
				continue;
			
			Vector3 p1 = st.node1.transform.position;
			Vector3 p2 = st.node2.transform.position;
			
			float ix = 0;
			float iy = 0;
			if(Cutter.LinesIntersect(p1.x, p1.y, p2.x, p2.y, lp1.x, lp1.y, lp2.x, lp2.y, ref ix, ref iy))
			{
				// Each crossing keeps the bomb position so Update can time its cut by distance.
				sticksToCutLeft.Add(new CutStickInfo() { cutPosition = new Vector3(ix, iy, 0), explosionPosition = transform.position, stick = st});
			}
		}
		
		//notification
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBombExplode", iTween.Hash("bomb", this));
	}
}

public class CutStickInfo
{
	public bool isCut = false;
	public Stick stick;
	public Vector3 explosionPosition;
	public Vector3 cutPosition;
}

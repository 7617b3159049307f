/*
 * A cutting tool that follows the held pointer and splits any stick it passes over. Each frame
 * UpdateCutter moves the cutter to the touch point and, while cutterToolInfo has charges, measures
 * the distance from the cutter to every valid stick's segment between its two nodes. A distance
 * under 0.5 spends a charge, and CutStick replaces the stick with two new ones that meet at the
 * cut point. Releasing the button deactivates the cutter. Points are passed as three-element
 * arrays with slot 0 unused, x in slot 1 and y in slot 2.
 */
using UnityEngine;

public class Cutter : MonoBehaviour {
	
	public GameManager gameManager;
	public ToolInfo cutterToolInfo;
	public int fingerId;
	
	
	// Use this for initialization
	void Start () {
	}
	
	public void SetPosition(Vector3 pos) {
		transform.position = pos;
	}
	
	
	public void UpdateCutter() {
		// isMouse is false while the button is held, which is the branch that moves and cuts; with
		// the button released the else branch hides the cutter.
		bool isMouse = true;
		Vector3 touchPos = Vector3.zero;
		if(Input.GetMouseButton(0)) {
			isMouse = false;
			gameManager.GetTouchPosition(ref touchPos, Input.mousePosition);
		}
		if(!isMouse) {
			transform.position = touchPos;
			
			if(cutterToolInfo.count > 0) {			
				foreach(var s in gameManager.sticks) {
					if(s.isInvalid) continue;
					// Kato onko tässä
					float[] a = new float[3] { 0, s.node1.transform.position.x, s.node1.transform.position.y };
					float[] b = new float[3] { 0, s.node2.transform.position.x, s.node2.transform.position.y };
					
					float[] p = new float[3] { 0, transform.position.x, transform.position.y };
					// This is segment distance, not line distance, so the cutter must be within
					// 0.5 of the stick itself, not of its extension past a node.
					if(cutterToolInfo.count > 0 && LineToPointDistance2D(a, b, p, true) < 0.5f) {
						// Cut
						cutterToolInfo.count -= 1;
						CutStick(s, transform.position);
					}
				}
			}
		} else {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void Update() {
		UpdateCutter();
	}
	
	void CutStick(Stick stick, Vector3 pos) {
		// Marking the stick invalid makes the loop in UpdateCutter skip it from then on, and
		// removing its hinge joints detaches it from its nodes.
		stick.isInvalid = true;
		// Remove hingejoints too
		var hjs = stick.gameObject.GetComponents(typeof(HingeJoint));
		for(int i=0;i < hjs.Length;i++) {
			Destroy(hjs[i]);
		}
		// Luo uudet stickit
		Vector3 np1 = stick.node1.transform.position;
		Vector3 np2 = stick.node2.transform.position;
		GameObject go = BombRemote.CreateStick(stick, np1, pos);
		GameObject go2 = BombRemote.CreateStick(stick, pos, np2);
		
		// Both halves get the same upward impulse of 2 applied at the cut point, so they kick
		// apart from the break.
		Vector3 impulser = new Vector3(0,2,0);
		go.rigidbody.AddForceAtPosition(impulser, pos, ForceMode.Impulse);
		go2.rigidbody.AddForceAtPosition(impulser, pos, ForceMode.Impulse);
		
		stick.gameObject.SetActiveRecursively(false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCutterCutStick", 
			iTween.Hash("cutter", this, "stick", stick)
		);
	}
	
	/// <summary>
	/// Returns AB·BC, the vector A→B dotted with B→C; a positive result means C lies beyond B along
	/// the AB direction.
	/// </summary>
	float DotProduct(float[] pointA, float[] pointB, float[] pointC)
	{
	    float[] AB = new float[3];
	    float[] BC = new float[3];
	             
			AB[1] = pointB[1] - pointA[1];
	        AB[2] = pointB[2] - pointA[2];            
	        BC[1] = pointC[1] - pointB[1];
	        BC[2] = pointC[2] - pointB[2];
	             
		float dot = AB[1] * BC[1] + AB[2] * BC[2];
	       
	        return dot;
	}
	
	/// <summary>
	/// Returns the z part of AB × AC, a signed value whose magnitude is twice the area of triangle
	/// ABC.
	/// </summary>
	float CrossProduct(float[] pointA, float[] pointB, float[] pointC)
	{
	    float[] AB = new float[3];
	    float[] AC = new float[3];
	    
		AB[1] = pointB[1] - pointA[1];
	    AB[2] = pointB[2] - pointA[2];
	        
		AC[1] = pointC[1] - pointA[1];
	    AC[2] = pointC[2] - pointA[2];
	    
		float cross = AB[1] * AC[2] - AB[2] * AC[1];
	   
	    return cross;
	}
	
	float Distance(float[] pointA, float[] pointB)
	{
	    float d1 = pointA[1] - pointB[1];
	    float d2 = pointA[2] - pointB[2];
	    
		return Mathf. Sqrt(d1 * d1 + d2 * d2);
	}
	
	/// <summary>
	/// Perpendicular distance is |cross| / |AB|; with isSegment, a point beyond either end is
	/// measured to that endpoint instead. With A(0,0) and B(4,0), C(2,1) gives cross 4, divided by
	/// 4 is 1, and both dot tests are negative, so the result is 1; C(6,0) gives AB·BC = 8 &gt; 0,
	/// so the result is the distance to B, 2.
	/// </summary>
	float LineToPointDistance2D(float[] pointA, float[] pointB, float[] pointC, bool isSegment)
	{
	    float dist = CrossProduct(pointA, pointB, pointC) / Distance(pointA, pointB);
	   
	    if(isSegment)
	    {
	        float dot1 = DotProduct(pointA, pointB, pointC);
	        if(dot1 > 0)return Distance(pointB, pointC);
	 
	        float dot2 = DotProduct(pointB, pointA, pointC);
	        if(dot2 > 0)return Distance(pointA, pointC);
	    }
	   
	    return Mathf.Abs(dist);
	}
	
	
	/// <summary>
    /// determines the intersection point of the line segment defined by points A and B
    /// with the line segment defined by points C and D.
    ///
    /// Returns true if the intersection point was found, and stores that point in intersectionX,intersectionY.
    /// Returns false if there is no determinable intersection point, in which case they will
    /// be unmodified.
    /// </summary>
    public static bool LinesIntersect(float Ax, float Ay, float Bx, float By, float Cx, float Cy, float Dx, float Dy, ref float intersectionX, ref float intersectionY)
    {
        // Example: A(0,0), B(2,0), C(1,-1), D(1,1) gives distAB 2, cos 1, sin 0; Cy and Dy differ
        // in sign and ABpos = 1, so the intersection is (1,0). Parallel segments end up with equal
        // Cy and Dy, which the sign test rejects, so step 3 never divides by zero.
        float distAB, theCos, theSin, newX, ABpos;
 
        //  Fail if either line is undefined.
        if (Ax == Bx && Ay == By || Cx == Dx && Cy == Dy) return false;
 
        //  Fail if the segments share an end-point.
        if (Ax == Cx && Ay == Cy || Bx == Cx && By == Cy
            || Ax == Dx && Ay == Dy || Bx == Dx && By == Dy) return false;
 
        //  (1) Translate the system so that point A is on the origin.
        Bx -= Ax; By -= Ay;
        Cx -= Ax; Cy -= Ay;
        Dx -= Ax; Dy -= Ay;
 
        //  Discover the length of segment A-B.
        distAB = Mathf.Sqrt(Bx*Bx + By*By);
 
        //  (2) Rotate the system so that point B is on the positive X axis.
        theCos = Bx / distAB;
        theSin = By / distAB;
        newX = Cx * theCos + Cy * theSin;
        Cy  = Cy * theCos - Cx * theSin; Cx = newX;
        newX = Dx * theCos + Dy * theSin;
        Dy  = Dy * theCos - Dx * theSin; Dx = newX;
 
        //  Fail if segment C-D doesn't cross line A-B.
        if (Cy < 0 && Dy < 0 || Cy >= 0 && Dy >= 0) return false;
 
        //  (3) Discover the position of the intersection point along line A-B.
        ABpos = Dx + (Cx - Dx) * Dy / (Dy - Cy);
 
        //  Fail if segment C-D crosses line A-B outside of segment A-B.
        if (ABpos < 0 || ABpos > distAB) return false;
 
        //  (4) Apply the discovered position to line A-B in the original coordinate system.
        intersectionX = Ax + ABpos * theCos;
        intersectionY = Ay + ABpos * theSin;
        return true;
    }
}

/*
 * Previews a stick being dragged out of a node. Set places a dummy stick and node copied from
 * buildManager templates, looks for an existing node within 1 unit of the end point, and records
 * whether joining to it is allowed. All preview objects live under the shit container, which
 * OnDisable destroys.
 */
using UnityEngine;

public class AimCylinder : MonoBehaviour {

	public Vector3 newNodePos;
	public Transform targetPosition;
	public Node targetNode;
	public GameObject nodeSource;
	public GameObject stickSource;
	public float maxLength;
	public GameObject shit;
	public GameObject dummyNode;
	public GameObject dummyStick;
	public GameObject indicator;
	private GameObject marker;
	public bool validTarget;
	public GameManagerGrid gameManager;
	
	
    void Start () {
       
    }
	
	void Update () {
	
	}
	
	void LateUpdate() {
	
	}
	
	/// <summary>
	/// Destroying the container also removes the dummy node, the dummy stick and any marker
	/// spheres, and clearing the references makes the next Set rebuild them.
	/// </summary>
	void OnDisable() {
		if(shit != null)
			Destroy(shit);
		shit = null;
		dummyNode = null;
		dummyStick = null;
	}
	
	public void Set(Vector2 fromPos, Vector2 toPos, float angle, Node fromNode) {	
		// The dummies are built only on the first call. Selecting Wood beforehand makes NodeSource
		// and StickSource come from the wood construct.
		if(shit == null) {
			shit = new GameObject("Dummystuff");
			gameManager.buildManager.selectedMaterial = StickMaterial.Wood;
			
			dummyNode = (GameObject)Instantiate(gameManager.buildManager.NodeSource);
			dummyStick = (GameObject)Instantiate(gameManager.buildManager.StickSource);
			
			dummyNode.transform.parent = shit.transform;
			dummyStick.transform.parent = shit.transform;
		}
			
		float distance = Vector2.Distance(fromPos, toPos);
		Vector2 dir = toPos - fromPos;
		// Adding 90 degrees lines the sprite's y axis up with the drag; for example, dir (1,0)
		// gives atan2 0 and an angle of 90.
		float ang =  90.0f + Mathf.Atan2(dir.y, dir.x) * 180.0f / Mathf.PI;
		
		newNodePos = fromPos + dir;
		transform.position = fromPos;
		
		dummyStick.transform.position = fromPos + dir / 2.0f;
		// The y scale grows with length and is 1 at a distance of 6, as in BuildStickSprite.
		dummyStick.transform.localScale = new Vector3(1, distance / 6.0f, 1);
		dummyNode.transform.position = newNodePos;
		targetPosition.position = newNodePos;
		dummyStick.transform.eulerAngles = new Vector3(0, 0, ang);
		
		targetNode = null;
		validTarget = true;
		
		// The loop keeps the last nearby node, but stops at the first one that is fromNode itself
		// or already directly connected to it, and marks the target invalid.
		foreach(Node node in gameManager.nodes) {		
			if(Vector3.Distance(node.transform.position,newNodePos) < 1) {
				targetNode = node;
				if(node == fromNode || NodeUtils.IsDirectlyConnected(node,fromNode)) {
					validTarget = false;
					break;
				}
			}
		}
			
		// Create representation, sphere, lurking at target position
		if(marker != null)
			Destroy(marker);
		if(targetNode != null) {
			// Each call that finds a target replaces the marker sphere under the container, and an
			// invalid target gets a sphere twice as large.
			GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			sphere.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
			// Removing the collider keeps the marker out of physics.
			Destroy(sphere.collider);
			sphere.transform.position = targetNode.transform.position;
			sphere.transform.parent = shit.transform;
			marker = sphere;
			if(!validTarget)
				sphere.transform.localScale = new Vector3(4.0f,4.0f,4.0f);
		}
	}
}

/*
 * Builds node and stick objects from prefab templates. The selected material chooses one of three
 * construct objects, and the Source properties look up named children of that active construct.
 * Because of this, BuildNode changes selectedMaterial as a side effect, and BuildStickSprite uses
 * the stick template of whichever material is currently active.
 */
using UnityEngine;
using System;


public class BuildManager : MonoBehaviour {
	
	private StickMaterial _selectedMaterial;
	public StickMaterial selectedMaterial {
		get {
			
			return _selectedMaterial;
		}
		// Any value other than Wood, Iron or Stone leaves activeConstruct unchanged.
		set {
			_selectedMaterial = value;
			
			if(_selectedMaterial == StickMaterial.Wood)
				activeConstruct = woodConstruct;
			
			if(_selectedMaterial == StickMaterial.Iron)
				activeConstruct = ironConstruct;
			
			if(_selectedMaterial == StickMaterial.Stone) 
				activeConstruct = stoneConstruct;
			
		}
	}
	
	public GameObject woodConstruct;
	public GameObject ironConstruct;
	public GameObject stoneConstruct;
		
	public GameObject activeConstruct;
	
	void Start () {
	}
	
	/// <summary>
	/// Places the stick at the midpoint, rotates it along the line and scales it by length; for
	/// example, (0,0) to (0,6) gives position (0,3), angle 180 and a y scale of 1.
	/// </summary>
	public GameObject BuildStickSprite(StickInfo stickInfo, Vector3 fromPos, Vector3 toPos) {		
		float distance = Vector2.Distance(fromPos, toPos);
		Vector2 dir = toPos - fromPos;
		float angle =  90.0f + Mathf.Atan2(dir.y, dir.x) * 180.0f / Mathf.PI;
		Vector2 pos = fromPos + (toPos - fromPos) / 2.0f;
		
		GameObject stickSource = Instantiate(StickSource, new Vector3(pos.x, pos.y, 0), Quaternion.identity) as GameObject;
		Stick stick = (Stick)stickSource.GetComponent(typeof(Stick));
		// Each stick gets a new GUID as its ID.
		stick._ID = Guid.NewGuid().ToString();
		
		stickSource.transform.localScale = new Vector3(1, distance / 6.0f, 1);
		stickSource.transform.eulerAngles = new Vector3(0, 0, angle);
		return stickSource;
	}
	
	/// <summary>
	/// Searches only the direct children of activeConstruct by exact name, so a construct without
	/// that template makes the Source properties return null.
	/// </summary>
	public GameObject GetChildByName(string name) {
		foreach (Transform child in activeConstruct.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		return null;	
	}
	
	public GameObject StickSource {
		get {
			return GetChildByName("_Stick");
		}
	}
	public GameObject NodeSource {
		get {
			return GetChildByName("_Node");
		}
	}
	public GameObject NodeFireSource {
		get {
			return GetChildByName("_FireNode");
		}	
	}
	public GameObject NodeWeakSource {
		get {
			return GetChildByName("_WeakNode");
		}
	}
	public GameObject NodeStrongSource {
		get {
			return GetChildByName("_StrongNode");
		}
	}
	
	public Node BuildNode(NodeInfo nodeInfo) {
		
		selectedMaterial = nodeInfo.stickMaterial;
		
		GameObject nodeSource = NodeSource;
		// The types fire, weak and strong choose special templates, and every other type, static
		// included, uses the plain node template.
		if(nodeInfo.type == "fire") {
			nodeSource = NodeFireSource;
		}
		
		if(nodeInfo.type == "weak") {
			nodeSource = NodeWeakSource;
		}
		
		if(nodeInfo.type == "strong") {
			nodeSource = NodeStrongSource;
		}
		
		nodeInfo.nodeObj = Instantiate(nodeSource, new Vector3(nodeInfo.pos.x, nodeInfo.pos.y, 0), Quaternion.identity) as GameObject;
		// Static nodes are pinned by freezing every position axis, while rotation stays free.
		if(nodeInfo.type == "static") {
			nodeInfo.nodeObj.rigidbody.constraints = RigidbodyConstraints.FreezePositionX
							| RigidbodyConstraints.FreezePositionY
							| RigidbodyConstraints.FreezePositionZ;
		}
		
		// The node takes its ID from nodeInfo.id and links back to nodeInfo, which in turn holds
		// nodeObj, so the two refer to each other.
		Node node = (Node)nodeInfo.nodeObj.GetComponent(typeof(Node));
		node._ID = nodeInfo.id.ToString();
		node.info = nodeInfo;
		
		return node;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

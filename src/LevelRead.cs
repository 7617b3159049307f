/*
 * Level setup component that also runs in edit mode. loadLevel and loadTools are one-shot flags
 * polled in Update, so setting either in the inspector triggers the matching load once.
 * CreateJoint adds a hinge from a node to a stick's rigidbody using the configured break
 * thresholds. Clear destroys the loaded level root and empties the tool panel.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public partial class LevelRead : MonoBehaviour {
	public GameObject CannonSource;
	public GameObject CannonFloorSource;
	public GameObject CannonClusterSource;
	public bool changeWeakToNormal;
	
	public bool changeStrongToNormal;
	public GameManager gameManager;
	public ToolPanel toolPanel;
	public List<int> skipIds;
	public bool normalizeNode = true;
	public bool reverse = true;
	
	public TextAsset xmlFile;
	public float breaktorque;
	public float breakforce;
	public float factor;
	public string levelFilename = string.Empty;
	
	public bool loadFromFile;
	public bool loadFromWebService = true;
	public string levelId;
	
	private Dictionary<int, NodeInfo> nodeInfos;
	private List<StickInfo> stickInfos;
	public bool loadLevel;
	public bool loadTools;
	
	public bool allStrong;
	
	public bool noRotate;
	
	public float ZAdd = 0.1f;
	
	public List<ToolInfo> toolInfos;
	
	public GameObject loadedLevelObjects;
	
	public ToolSelection toolSelection;
	
	public bool loadAsEditable;
	
	public BuildManager buildManager;
	
	public GameManagerGrid levelEditorManager;
	public bool hideWalls;
	
	public float currentZ;
	
	public GameObject wallPrefab;
	
	public LevelCreator creator;
	
	public bool nodrag;
	
	public void Clear() {
		if(loadedLevelObjects != null) {
			Destroy(loadedLevelObjects);
			loadedLevelObjects = null;
		}
		toolPanel.Clear();
	}
	
	private void LoadTools() {
	}
	
	
	
	void Start () {
		
	}
	
	/// <summary>
	/// The hinge lives on the node and turns about the z axis, so rotation stays in the XY plane.
	/// The zero limits are assigned but not applied while useLimits is false. The joint breaks past
	/// breakforce or breaktorque.
	/// </summary>
	public HingeJoint CreateJoint(GameObject node, GameObject stick) {
		HingeJoint j = node.AddComponent(typeof(HingeJoint)) as HingeJoint;
		j.axis = new Vector3(0,0,1);
		j.useLimits = false;
		j.breakTorque = breaktorque;
		j.breakForce = breakforce;
		JointLimits limits = new JointLimits();
		limits.max = 0;
		limits.min = 0;
		limits.maxBounce = 0;
		limits.minBounce = 0;

		j.limits = limits;
		j.connectedBody = stick.rigidbody;
		return j;
	}
	
	public void CreateStick(float x, float y) {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(loadLevel) {
			// The flag is reset before loading so the load runs once per request.
			loadLevel = false;
			LoadLevel();
			if(gameManager != null) {
				// GameManager.Update does nothing until levelLoaded is true.
				gameManager.levelLoaded = true;
			}
		}
		if(loadTools) {
			loadTools = false;
			LoadTools();
		}
	}
}

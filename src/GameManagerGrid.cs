/*
 * Central controller of the grid level editor. Each frame it reads mouse or single touch input and
 * ignores it over UI. It routes presses by toolMode to wall building, node selection or object
 * editing, and a drag from a selected node aims a stick that is committed on release. Editing
 * tools run as state objects copied from templates and held in activeState. Node and stick changes
 * are wrapped in Cmd objects, executed here and stored in the attached CommandHistory for undo;
 * nodes and sticks are the shared lists those commands edit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManagerGrid : MonoBehaviour {
	public Node selectedNode;
	
	public Camera cam;
	public GameObject nodePrefab, stickPrefab;
	
	private GameObject hlNodes; // Highlighted nodes
	
	public AimCylinder aimCylinder;
	
	public Collider touchCollider;
	public StateEditObject stateEditObject;
	
	public GameObject playModeObjects;
	public StatePanZoom statePanZoom;
	
	public BuildManager buildManager;

	// State management
	private StateBase _activeState;
	public StateGroupObject stateGroupObject;
	public StateEditCannon stateEditCannon;

	public StateBuildWall stateBuildWall;


public Camera UICamera;
public GameObject aimCyl;


	public GameObject settingsUI;
	
	/// <summary>
	/// Assigning a state first ends and destroys the previous state's GameObject, so only one state
	/// is alive at a time; assigning null just tears the current one down.
	/// </summary>
	public StateBase activeState {
		get { return _activeState; }
		set {
			if(_activeState != null) {
				// Finalize state
				_activeState.EndState();
				GameObject.Destroy(_activeState.gameObject);
				_activeState = null;
			}
			_activeState = value;
		}
		
	}

public GameObject editorObjects;

void Start () {
}
	
	public List<Stick> sticks;
	public List<Node> nodes;

	public GameObject trash;
	
	private Vector3 mousePos;
	
	private GameObject draggedObject;
	
	/// <summary>
	/// Checks if mouse is hovering over UI.
	/// </summary>
	/// <returns><c>true</c>, if mouse is hovering UI, <c>false</c> otherwise. If using touch devices
	/// this will function the same way, currently no multi-touch supported in editor.</returns>
	public bool UICheck() {
		Ray mr = UICamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		
		// Only colliders on layer 9 (mask 1 << 9) count as UI hits.
		if(Physics.Raycast(mr, out raycastHit, Mathf.Infinity, 1 << 9))
			return true;
		else
			return false;
	}
	
	public LevelCreatorToolMode toolMode;

	public void RestoreStuff() {
		// Without a stored mode nothing changes, including any running state.
		if(PlayerPrefs.HasKey("lastEditorMode")) {
			int mode = PlayerPrefs.GetInt("lastEditorMode");
			
			if(activeState != null) {
				activeState.EndState();
				activeState = null;
			}
			
			// The stored int is cast back unchecked, so it must be a LevelCreatorToolMode value as
			// written by StoreStuff.
			toolMode = (LevelCreatorToolMode)mode;
		}
	}

	public void StoreStuff() {
		PlayerPrefs.SetInt("lastEditorMode", (int) toolMode);
	}

	/// <summary>
	/// Opens settings UI
	/// </summary>
	public void SettingsClicked() {
		settingsUI.SetActiveRecursively(true);
	}

	/// <summary>
	/// Creates new level
	/// </summary>
	public void NewLevelClicked() {
		// Both keys are cleared before the current scene reloads, so neither value survives into
		// the reloaded editor.
		PlayerPrefs.DeleteKey("lastEditorMode");
		PlayerPrefs.DeleteKey("levelToLoadInEditor");
		Application.LoadLevel(Application.loadedLevel);
	}
	
	// Snap aim point to a grid of 3 units
	public void Aim(Vector3 pos) {
		pos.z = 0;
		// The int cast truncates toward zero: x = 4 snaps to 3 and x = -4 snaps to -3, so points
		// on either side of 0 snap inward.
		pos.x = ((int)(pos.x / 3.0f)) * 3;
		pos.y = ((int)(pos.y / 3.0f)) * 3;

		Vector2 selectedPos = new Vector2(selectedNode.transform.position.x, selectedNode.transform.position.y);
		Vector2 mousePos = new Vector2(pos.x, pos.y);

		aimCylinder.Set(selectedPos, mousePos, 0, selectedNode);
	}


	public void SelectNode(Node n) {
		selectedNode = n;
		aimCylinder.transform.rotation = Quaternion.identity;
		aimCylinder.gameObject.SetActiveRecursively(true);
	}

	public Node BuildNode(Vector3 pos) {
		// Create node
		GameObject nodeObj = Instantiate(nodePrefab, pos, Quaternion.identity) as GameObject;
		// The rigidbody is removed so the node takes no part in physics. The node is not added to
		// nodes here; CmdBuildAndConnectNode does that on Execute.
		Destroy(nodeObj.rigidbody);

		nodeObj.layer = 30;

		nodeObj.transform.parent = editorObjects.transform;
		Node n = nodeObj.GetComponent(typeof(Node)) as Node;
		return n;
	}
	
	public Vector3 GetMousePoint(Vector3 pt) {
		Vector3 mousePoint = Vector3.zero;
		
		Ray mr = cam.ScreenPointToRay(pt);
		RaycastHit raycastHit = new RaycastHit();
		
		float maxDist = float.MaxValue;

		// If the ray misses touchCollider, the result stays Vector3.zero.
		if(touchCollider.Raycast(mr, out raycastHit, maxDist)) {
			mousePoint = raycastHit.point;
			mousePoint.z = 0;
		}
		return mousePoint;
	}

	public void StoreCommand(Cmd cmd) {
		GetComponent<CommandHistory>().StoreCommand(cmd);
	}

	public void UndoClicked() {
		CommandHistory ch = GetComponent<CommandHistory>();
		// Undo is skipped while the history's UndoDescription is "N/A".
		if(ch.UndoDescription != "N/A") {
			ch.Undo();
		}
	}
	
	private StateBase CreateState(GameObject go) {
		// Each state is a fresh copy of the given object, so the template is never touched, and
		// the activeState setter can destroy the copy.
		GameObject stateObj = Instantiate(go) as GameObject;
		return stateObj.GetComponent<StateBase>();
	}

	void ToolButtonDown(GameObject btn) {
		GameObject controlledObject = btn.GetComponent<CreatorToolButton>().Target;
		// The button's target becomes the pending drag item; Update inserts it once the mouse is
		// held away from UI with no node selected.
		draggedObject = controlledObject;
	}
	
	void InsertByDrag(GameObject o) {
		DraggedObject dO = o.GetComponent<DraggedObject>();
		// Each matching branch clears draggedObject, so one drag inserts one object.
		if(dO is GroupedObject) {
			// Stacked setup
			StateGroupObject ss = CreateState (stateGroupObject.gameObject) as StateGroupObject;
			GameObject iObject = Instantiate(o) as GameObject;
			ss.Initialize (this, iObject.GetComponent<GroupedObject>());
			activeState = ss;
			
			draggedObject = null;
		}
		
		if(dO is CannonObject) {
			StateEditCannon ss = CreateState (stateEditCannon.gameObject) as StateEditCannon;
			GameObject iObject = Instantiate(o) as GameObject;

			CannonObject cannonObject = iObject.GetComponent<CannonObject>();

			ss.Initialize (this, cannonObject);
			ss.StartMoving();
			
			// A cannon is recorded as an executed add command so its placement can be undone;
			// grouped objects store no command here.
			CmdAddLevelObject cmd = new CmdAddLevelObject(this, cannonObject, "Add Cannon");
			cmd.Execute();
			
			StoreCommand(cmd);
			
			activeState = ss;
			
			draggedObject = null;
		}
	}

	public void EndActiveState() {
		activeState = null;
	}
	
	public Cmd ConnectNodes(Node n1, Node n2) {
		GameObject stick = CreateStick();
		CmdConnectNodes connectCmd = new CmdConnectNodes(this, n1, n2, stick);
		// The command is executed right away and returned for the caller to store in the history.
		connectCmd.Execute ();
		stick.transform.parent = editorObjects.transform;
		
		return connectCmd;
	}
	
	public GameObject CreateStick() {
		GameObject stick = Instantiate(stickPrefab) as GameObject;
		 
		// Destroy joint (no physics for this)
		Component[] joints = stick.GetComponents(typeof(HingeJoint));
		// Hinge joints and the rigidbody are removed so editor sticks stay static.
		for(int i = 0; i < joints.Length; i++)
			Destroy(joints[i]);
		
		Destroy(stick.rigidbody);

		return stick;
	}
	
	public Cmd CreateAndConnectNodes(Node selectedNode, Vector3 newNodePos) {
		Node toNode = BuildNode(newNodePos);
		
		toNode.transform.parent = editorObjects.transform;

		GameObject stick = CreateStick();
		CmdBuildAndConnectNode buildCmd = new CmdBuildAndConnectNode(this, selectedNode, toNode, stick);
		buildCmd.Execute ();

		stick.transform.parent = editorObjects.transform;
	
		return buildCmd;


	}


	public void CreateAndConnectNodes(Vector3 f, Vector3 t) {
	}
	
	/// <summary>
	/// Returns the first node in list order within 1.5 units of pos, or null.
	/// </summary>
	public Node FindNodeAt(Vector3 pos) {
		foreach(Node n in nodes) {
			if(Vector3.Distance(n.gameObject.transform.position, pos) < 1.5f) {
				return n;
			}
		}
		
		return null;
	}

	public void ToolSelectClicked() {
		// Each tool button ends any running state before switching toolMode.
		if(activeState != null) {
			activeState.EndState();
			activeState = null;
		}

		toolMode = LevelCreatorToolMode.Select;
	}
	public void ToolWallClicked() {
		if(activeState != null) {
			activeState.EndState();
			activeState = null;
		}

		toolMode = LevelCreatorToolMode.BuildWall;

	}
	public void ToolNodeClicked() {
		if(activeState != null) {
			activeState.EndState();
			activeState = null;
		}

		toolMode = LevelCreatorToolMode.BuildNode;
	}

	void Update() {
		// mr is reused by the held-button branch below to aim at the current pointer.
		Ray mr = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		
		
		// Input
		if(!UICheck() && Input.GetMouseButtonDown(0)) {
			mousePos = GetMousePoint(Input.mousePosition);
			
			mr = cam.ScreenPointToRay(Input.mousePosition);
			
			if(toolMode == LevelCreatorToolMode.BuildWall) {
				StateBuildWall ss = CreateState (stateBuildWall.gameObject) as StateBuildWall;
				ss.wallMode = WallMode.Click;
				ss.manager = this;
				
				activeState = ss;
			} else 
			if(toolMode == LevelCreatorToolMode.BuildNode)
			{
				// In node mode a press only selects a node hit by the ray; dragging then aims from
				// it.
				if(Physics.Raycast(mr, out raycastHit, Mathf.Infinity)) {
					Node n = raycastHit.collider.GetComponent(typeof(Node)) as Node;
					if(n != null)
						SelectNode(n);
				}
			} else
			if(toolMode == LevelCreatorToolMode.Select) {
				if(Physics.Raycast(mr, out raycastHit, Mathf.Infinity)) {
					CannonObject cObj = raycastHit.collider.GetComponent(typeof(CannonObject)) as CannonObject;
					if(cObj != null) {
						StateEditCannon ss = CreateState (stateEditCannon.gameObject) as StateEditCannon;
						activeState = ss;
						ss.Initialize(this, cObj);
					} else
					if (raycastHit.collider.GetComponent(typeof(Stick)) != null || raycastHit.collider.GetComponent(typeof(WallBlock)) != null) {
						GameObject editObj = raycastHit.collider.gameObject;
						StateEditObject seO = CreateState(stateEditObject.gameObject) as StateEditObject;
						activeState = seO;
						seO.Initialize(this, editObj);
					}
				}
			}
		}
		
		if(!UICheck() && Input.GetMouseButton(0)) {
			if(selectedNode != null) {
				if(touchCollider.Raycast(mr, out raycastHit, Mathf.Infinity)) {
					Aim (raycastHit.point);
				}
			}
		}
		
		// Holding with no node selected starts pan/zoom only when no state is running and the aim
		// cylinder is hidden.
		if(!UICheck() && Input.GetMouseButton(0) && selectedNode == null) {
			if(draggedObject != null) {
				InsertByDrag(draggedObject);
			}
			if(activeState == null && !aimCylinder.gameObject.active) {
				StatePanZoom sPZ = CreateState(statePanZoom.gameObject) as StatePanZoom;
				activeState = sPZ;
			}
		}
		
		// Release commits the aim. A valid target node is joined to the selected one, no target
		// node builds a new node at the aim position, and an invalid target does nothing. The
		// cylinder is hidden and the selection cleared in every case.
		if(Input.GetMouseButtonUp(0)) {
			if(selectedNode != null) {
				if(aimCylinder.targetNode != null) {
					if(aimCylinder.validTarget) {
						Cmd cmd = ConnectNodes(selectedNode, aimCylinder.targetNode);
						StoreCommand(cmd);
					}
				} else {
					Cmd cmd = CreateAndConnectNodes(selectedNode, aimCylinder.targetPosition.position);
					StoreCommand(cmd);
				}
			}
			
			aimCylinder.gameObject.SetActiveRecursively(false);
			selectedNode = null;
		}

		// A state can end itself by deactivating its GameObject; it is cleaned up here in the same
		// frame.
		if(activeState != null && !activeState.gameObject.active) {
			Destroy (activeState.gameObject);
			activeState = null;
		}
	}

	void PausePressed() {
		// Any nonzero time scale pauses to 0; only 0 resumes to 1.
		if(Time.timeScale == 0) {
			Time.timeScale = 1;
		} else {
			Time.timeScale = 0;
		}
	}


}

/*
 * Runs one level. Each frame it times play and turns a held mouse button into a cannon, tool or
 * pan-zoom state. It then prunes invalid sticks and orphaned nodes and scores the share of sticks
 * removed. It also records improved scores and posts level-start, completion and perfect-score
 * events. States are cloned from prefab StateBase objects and live until their GameObject is
 * deactivated; Update then destroys them and clears activeTool. The GetTouchPosition overloads and
 * GetMousePoint project screen points onto touchCollider to get world positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public float time;
	
	public StateInsertBomb stateInsertBomb;
	public StatePanZoom statePanZoom;
	public StateCutter stateCutter;
	public StateInsertBallbreaker stateInsertBallbreaker;
	public StateShootCannon stateShootCannon;
	
	public bool panDisabled;
	
	public float star2limit = 80f;
	public float star3limit = 100f;
	public float dragThreshold = 10f;
	
	public bool levelCompleted;
	public List<Stick> sticks;
	public List<Node> nodes;
	public string levelName;
	public bool levelLoaded = true;
	public float limit;
	public GameObject buttonNext;
	public GameObject buttonReplay;
	public GameObject buttonMenu;
	/// <summary>
	/// The score is computed relative to this value, so it must hold the stick total at level
	/// start.
	/// </summary>
	public float originalStickCount;
	public float currentStickCount;
	public Collider touchCollider;
	public Camera cam;
	public Guide guide;
	public ToolPanel toolPanel;
	private bool mouseDown;
	private Vector3 mousePos;
	public UILabel scoreView;
	public UILabel perfectLabel;
	public bool isDragging;
	public Camera UICamera;
	public GameObject buttonsPanel;
	public Vector3 mouseDownPos;
	public List<ITriggered> activeTriggeredObjects;
	public Cutter activeCutter;
	public StateBase activeState;
	public GameObject activeStates;
	private PlayInfoStored playInfoStored;
	public float score;
	public Cannon activeCannon;
	public UILabel levelnameLabel;
	public bool deactivateInvalidObjects;

	public ToolInfo activeTool;
	
	void  Start () {
		// Time.timeScale persists across scene loads, so it is reset here.
		Time.timeScale = 1f;

		// Outside the level editor scene, build indices above 9 need EntryPoint.fullversion.
		// Without it another scene is loaded and the rest of setup is skipped.
		if(Application.loadedLevelName != "LevelCreator" && Application.loadedLevel > 9 && !EntryPoint.fullversion) {
			Application.LoadLevel("InAppGooglePlay");
			return;
		}
		
		levelCompleted = false;
		
		// Labels start at zero scale and iTween animates them. The level name grows to 64 after
		// 0.75 s over 0.5 s and shrinks again at 2.5 s, while the score view grows at 2.5 s.
		scoreView.transform.localScale = new Vector3(0, 0, 0);
		levelnameLabel.text = levelName;
		levelnameLabel.transform.localScale = new Vector3(0, 0, 0);
		perfectLabel.transform.localScale = new Vector3(0, 0, 0);
		perfectLabel.enabled = false;
		iTween.ScaleTo(levelnameLabel.gameObject, iTween.Hash("scale", new Vector3(64.0f, 64.0f, 1.0f), "time", 0.5f, "delay", 0.75f));
		iTween.ScaleTo(levelnameLabel.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "delay", 2.5f));
		iTween.ScaleTo(scoreView.gameObject, iTween.Hash("scale", new Vector3(64.0f, 64.0f, 1.0f), "time", 0.5f, "delay", 2.5f));
		
		NotificationCenter.DefaultCenter.PostNotification(this, GameEvents.OnLevelStarted);
		
		FindStates();
	
	}
	
	void FindStates() {
	}
	
	/// <summary>
	/// Finds the touch with the given fingerId and projects it onto touchCollider. Returns false,
	/// leaving pos unchanged, if that finger is absent or the ray misses.
	/// </summary>
	public bool GetTouchPosition (ref Vector3 pos, int fingerId)
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch t = Input.touches[i];
			
			if(fingerId != t.fingerId) {
				continue;
			}
			
			Ray ray = cam.ScreenPointToRay(t.position);
			RaycastHit rhit;
			
			if (touchCollider.Raycast(ray, out rhit, Mathf.Infinity)) {
				pos.x = rhit.point.x;
				pos.y = rhit.point.y;
				pos.z = rhit.point.z;
				return true;
			}
		}
		return false;
	}

	public bool GetTouchPosition (ref Vector3 pos, Vector3 screenPt)
	{
		Ray ray = cam.ScreenPointToRay(screenPt);
		RaycastHit rhit;
		
		if (touchCollider.Raycast(ray, out rhit, Mathf.Infinity)) {
			pos.x = rhit.point.x;
			pos.y = rhit.point.y;
			pos.z = rhit.point.z;
			return true;
		}
		return false;
	}

	public bool GetTouchPosition (ref Vector3 pos)
	{
		Ray ray = cam.ScreenPointToRay (Input.mousePosition);
		RaycastHit rhit;
		
		if (touchCollider.Raycast(ray, out rhit, Mathf.Infinity)) {
			pos.x = rhit.point.x;
			pos.y = rhit.point.y;
			pos.z = rhit.point.z;
			return true;
		}
		return false;
	}

	public bool UICheck() {

		Ray ray = UICamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit rhit;
		
		// Only physics layer 9 is tested, seen through UICamera, so a true result means the
		// pointer is over something on that layer.
		if (Physics.Raycast(ray, out rhit, Mathf.Infinity, 1 << 9)) {
			return true;
		}
		return false;
	}

	public void AddTriggeredObject(ITriggered t) {
		if(activeTriggeredObjects == null) {
			activeTriggeredObjects = new List<ITriggered>();
		}
	}
	
	/// <summary>
	/// The returned component belongs to the clone, not the prefab. Initialize is not called here;
	/// every caller does it. The "Active States" holder is created lazily under this object.
	/// </summary>
	private StateBase CreateState(StateBase state) {
		GameObject go = GameObject.Instantiate(state.gameObject) as GameObject;
		
		if(activeStates == null) {
			activeStates = new GameObject("Active States");
			activeStates.transform.parent = transform;
		}
		go.transform.parent = activeStates.transform;
		
		StateBase t = go.GetComponent<StateBase>();
		
		return t;
	}

	public void EndActiveState() {
		if(activeState != null) {
			// EndState runs before the object is destroyed so the state can react first.
			activeState.EndState();
			Destroy(activeState.gameObject);
			activeState = null;
		}
	}
	
	public void EndState(StateBase s) {
	}
	
	void Update () {
		if(!levelLoaded) {
			return;
		}
		
		if(!levelCompleted) {
			// The timer stops accumulating once the level is completed.
			time += Time.deltaTime;
		}
			
		// A new state starts only while the button is held, the pointer is not over layer 9 and no
		// state is active. A cannon under the pointer takes priority. Otherwise the tool type is
		// matched case-insensitively through ToUpper. With no tool or a zero count, pan-zoom
		// starts unless panDisabled.
		if(Input.GetMouseButton(0) && !UICheck() && activeState == null ) {
			Cannon cannon = CheckCannon(Input.mousePosition);
			if(cannon != null) {
				StateShootCannon shootCannonState = CreateState(stateShootCannon) as StateShootCannon;
				shootCannonState.Initialize(this, null);
				activeState = shootCannonState;
			}
			if(activeState == null) {
				if(activeTool != null && activeTool.count > 0) {
					StateBase state = null;
					if(activeTool.tooltype.ToUpper() == "BOMBTOOL") {
						state = CreateState(stateInsertBomb);
					}
					if(activeTool.tooltype.ToUpper() == "CUTTERTOOL") {
						state = CreateState(stateCutter);
					}
					if(activeTool.tooltype.ToUpper() == "BALLBREAKERTOOL") {
						state = CreateState(stateInsertBallbreaker);
					}
					if(state != null) {
						state.Initialize(this, activeTool);
						activeState = state;
					}
				}
				else if(!panDisabled) {
					activeState = CreateState(statePanZoom);
					activeState.Initialize(this, null);
				}
			}
		}

		// States signal completion by deactivating their own GameObject. activeTool is cleared, so
		// a tool must be reselected for the next action.
		if(activeState != null && !activeState.gameObject.active) {
			Destroy(activeState.gameObject);
			activeTool = null;
			activeState = null;
		}
				
		CleanUpNodesAndSticks();
		
		currentStickCount = sticks.Count;
		// Example: with 40 original sticks and 30 left, 30 × 100 / 40 = 75, so the score is 25.
		// With 33 left, 82.5 truncates to 82, so the score is 18.
		score = 100.0f - (int)(currentStickCount * 100.0f / originalStickCount);
		
		if(score >= limit) {
			// The stored play info is fetched lazily once. The record is written only when the
			// current score beats it.
			if(playInfoStored == null) {
				playInfoStored = PlayInfos.Instance.GetOrCreatePlayInfo(levelName);
			}
			
			if(score > playInfoStored.score) {
				PlayInfos.Instance.SetPlayInfo(this);
			}

			// levelCompleted makes OnLevelCompleted post only once.
			if(!levelCompleted) {
				levelCompleted = true;
				NotificationCenter.DefaultCenter.PostNotification(this, GameEvents.OnLevelCompleted);
			}
		}
		UpdateScoreView();
	}
	
	public Cannon CheckCannon(Vector3 screenPos) {
		Ray ray = cam.ScreenPointToRay (screenPos);
		RaycastHit rhit = new RaycastHit();
		float maxInsertDist = float.MaxValue;
		
		// Physics.Raycast reports the nearest hit. A cannon counts only if that nearest collider
		// is tagged "cannon", and it is also kept in activeCannon.
		if (Physics.Raycast(ray, out rhit, maxInsertDist)) {
			if(rhit.collider.CompareTag("cannon")) { 
				activeCannon = rhit.collider.GetComponent(typeof(Cannon)) as Cannon;
				return activeCannon;
			}
		}
		return null;
	}	
	
	private void UpdateScoreView() {
		scoreView.text = (int)score + "%";
		// perfectLabel.enabled doubles as a once-only flag, so OnPerfectScore is posted a single
		// time.
		if((int)score == 100 && perfectLabel.enabled == false) {
			perfectLabel.enabled = true;
			iTween.ScaleTo(perfectLabel.gameObject, new Vector3(64.0f, 64.0f, 1.0f), 0.5f);
			NotificationCenter.DefaultCenter.PostNotification(this, GameEvents.OnPerfectScore);
		}
	}
	
	public Vector3 GetMousePoint(Vector3 pt) {
		Vector3 mousePos = Vector3.zero;
		
		Ray ray = cam.ScreenPointToRay (pt);
		RaycastHit rhit = new RaycastHit();
		float maxInsertDist = float.MaxValue;

		// On a miss the result stays Vector3.zero; on a hit z is flattened to 0.
		if (touchCollider.Raycast(ray, out rhit, maxInsertDist)) {
			mousePos = rhit.point;
			mousePos.z = 0;
		}
		return mousePos;
	}

	public void CleanUpNodesAndSticks() {
		ArrayList invalidSticks = null;
		ArrayList invalidNodes = null;
		// Invalid sticks are collected first and removed afterwards, because removing from sticks
		// inside its own foreach would throw.
		foreach(Stick s in sticks) {
			if(s.isInvalid) {
				if(invalidSticks == null) {
					invalidSticks = new ArrayList();
				}
				invalidSticks.Add(s);
			}
		}
		
		if(invalidSticks != null) {
			
			foreach(Stick s in invalidSticks) {
				sticks.Remove(s);
				if(deactivateInvalidObjects) {
					s.gameObject.SetActiveRecursively(false);
				}
				// Each removed stick is also detached from both end nodes, so those nodes may
				// reach zero connections below.
				if(s.node1 != null) {
					s.node1.RemoveConnectedStick(s);
				}
				if(s.node2 != null) {
					s.node2.RemoveConnectedStick(s);
				}
			}
			invalidSticks.Clear();
			invalidSticks = null;
		}

		// This pass runs after stick removal, so nodes orphaned in the same frame are caught.
		foreach(Node n in nodes) {
			if(n.connectedSticks.Count == 0) {
				if(invalidNodes == null) {
					invalidNodes = new ArrayList();
				}
				invalidNodes.Add(n);
			}
		}
		
		if(invalidNodes != null) {
			foreach(Node n in invalidNodes) {
				nodes.Remove(n);
				// The assignment replaces all previous constraints with only X and Y rotation
				// frozen; removed nodes stay in the scene.
				n.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			}
		}
		
	}
	
	public void SetTool(ToolInfo ti) {
		activeTool = ti;
		Debug.Log("TOOL SELECTED " + ti.feature);
		// The chosen ToolInfo is sent in the payload under "ToolInfo".
		NotificationCenter.DefaultCenter.PostNotification(this, GameEvents.OnToolSelect, iTween.Hash("ToolInfo", ti));
	}

	public void ToolSelected(GameObject go) {
		ToolButton tt = go.GetComponent(typeof(ToolButton)) as ToolButton;
		Debug.Log ("go name " + go.name);
		
		Debug.Log ("tb " + tt.name);
		
		SetTool(tt.toolInfo);
	}
	
	void  ReplayPressed() {
		Application.LoadLevel(Application.loadedLevel);
	}

	void  NextPressed() {
		// Loads the scene with the next build index.
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	void  MenuPressed() {
		Application.LoadLevel("mainmenu");
	}
}

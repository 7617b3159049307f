/*
 * Builds the tool bar for a level. Clear reactivates the panel and destroys any existing tool
 * buttons. InitializeTools instantiates one button per ToolInfo, adds an extra detonate button for
 * each remote bomb tool and has the UIGrid lay them all out.
 */
using UnityEngine;

public class ToolPanel : MonoBehaviour {
	
	public GameObject toolBtnTemplate;
	public GameObject detonateBtnTemplate;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Clear() {
		gameObject.SetActiveRecursively(true);
		var buttons = GetComponentsInChildren(typeof(ToolButton));
		for(int i=0;i < buttons.Length;i++) {
			NGUITools.Destroy(buttons[i].gameObject);
		}
	}
	
	public void InitializeTools(LevelRead levelManager) {
		foreach(ToolInfo ti in levelManager.toolInfos) {
			Debug.Log(ti.tooltype + " " + "TOOL");
			GameObject go = GameObject.Instantiate(toolBtnTemplate) as GameObject;
			go.transform.parent = transform;
			go.transform.position = Vector3.zero;
			go.transform.localScale = new Vector3(1,1,1);
			var tb = (go.GetComponent(typeof(ToolButton)) as ToolButton);
			tb.SetToolInfo(ti);
			
			// The detonate button goes under the same parent as the tool button, so the grid
			// positions it alongside the tool buttons.
			if(ti.tooltype.ToUpper() == "BOMBTOOL" && ti.feature.ToUpper() == "REMOTE") {
				var go2 = GameObject.Instantiate(detonateBtnTemplate) as GameObject;
				go2.transform.parent = tb.transform.parent;
				go2.transform.localPosition = new Vector3(0,0,0);
			}
		}
		(GetComponent(typeof(UIGrid)) as UIGrid).Reposition();
	}
}

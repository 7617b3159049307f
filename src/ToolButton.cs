/*
 * One tool slot in the tool panel: SetToolInfo binds a ToolInfo and picks its icon, and Update
 * keeps the count label in sync and shrinks the button away once the count is used up.
 */
using UnityEngine;

public class ToolButton : MonoBehaviour {
	
	public ToolInfo toolInfo;
	public UISprite sprite;
	public UILabel countLabel;
	public GameManager gameManager;
	public bool highlighted;
	
	public bool isAvailable = true;
	
	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	// Update is called once per frame
	void Update () {
		countLabel.text = toolInfo.count.ToString();
		
		// isAvailable latches so the shrink tween starts only once, not on every frame the count
		// stays at or below zero.
		if(toolInfo.count <= 0 && isAvailable) {
			isAvailable = false;
			iTween.ScaleTo(gameObject, new Vector3(0,0,0), 1.0f);
		}
	}
	
	public void SetToolInfo(ToolInfo ti) {
		toolInfo = ti;
		Debug.Log("MIT?? VITTUA " + ti.tooltype + " ja " + ti.feature);
		// Type and feature are matched without regard to case by upper-casing them; combinations
		// that match nothing leave the sprite as it was.
		if(ti.tooltype.ToUpper() == "BOMBTOOL") {
			if(ti.feature.ToUpper() == "TIMED")
				sprite.spriteName = "iconBomb_timed";
			if(ti.feature.ToUpper() == "INSTANT")
				sprite.spriteName = "iconBomb_instant";
			if(ti.feature.ToUpper() == "REMOTE")
				sprite.spriteName = "iconBomb_remote";
		}
		if(ti.tooltype.ToUpper() == "BALLBREAKERTOOL") {
			sprite.spriteName = "iconBallbreaker_normal";
		}
		if(ti.tooltype.ToUpper() == "CUTTERTOOL") {
			sprite.spriteName = "iconCutter";
		}
	}
}

/*
 * Fills a level-select button from stored play info. It shows the name and, if the level has a
 * record, its score percentage and up to three stars. In the full version it hides lock sprites.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public string levelName;
	public int levelNo;

	public UISprite[] stars;
	public UILabel scoreLabel, nameLabel;

	PlayInfoStored playInfo;

	public UISprite lockSprite;

	public bool locked = true;

	void Start () {
		nameLabel.text = levelName;
		for(int i = 0; i < stars.Length; i++) {
			stars[i].enabled = false;
		}
		scoreLabel.enabled = false;

		playInfo = PlayInfos.Instance.GetPlayInfo(levelName);
		
		if(playInfo != null) {
			scoreLabel.text = playInfo.score + "%";
			scoreLabel.enabled = true;

			Debug.Log ("ONPLAYINFO "+ playInfo.score);

			int starCount = playInfo.GetStarCount();
			// The first star shows whenever a record exists; the second needs a star count above 1
			// and the third above 2.
			stars[0].enabled = true;
			if(starCount > 1) {
				stars[1].enabled = true;
			}

			if(starCount > 2) {
				stars[2].enabled = true;
			}
		}
	
		Component[] components = gameObject.GetComponentsInChildren(typeof(UISprite));
		foreach(Component c in components) {
			// Lock sprites are found by sprite name among all child UISprites.
			if((c as UISprite) is UISprite && ((c as UISprite).spriteName == "tex_lock")
			   && EntryPoint.fullversion == true) {
				((c as UISprite)).enabled = false;
			}
		}
	}
	
	
	void Update () {
	
	}
}

using UnityEngine;

public class CreatorState : MonoBehaviour {
	LevelCreator c;
	public LevelCreator creator {
		get {
			if(c == null) {
				c = FindObjectOfType(typeof(LevelCreator)) as LevelCreator;
			}
			return c;
		}
	}


	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

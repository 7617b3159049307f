/*
 * Uploads the current level on start by posting its id, name, data and author to the submit
 * service. It logs the error or the response text, then removes this component, so each attachment
 * uploads once.
 */
using UnityEngine;
using System.Collections;

public class LevelClient : MonoBehaviour {
	public LevelCreator levelCreator;
	public string levelData;

	public string serverUrl= "http://levels.example/levels/";

	public string submitService = "submitLevel.php";
	public string queryService = "queryLevel.php";

	IEnumerator Start() {

		WWWForm wwf = new WWWForm();
		wwf.AddField("id", levelCreator.LevelID);
		wwf.AddField("name", levelCreator.levelName);
		wwf.AddField("data", levelData);
		wwf.AddField("creator", levelCreator.authorName);

		WWW www = new WWW(serverUrl+submitService, wwf);

		Debug.Log ("alkaa");
		yield return www;

		Debug.Log (www.error ?? www.text);

		Destroy (this);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Fetches one level by id from the server on start, saves the response as <id>.xml under the
 * persistent data path, and hands that file to the level reader by setting its flags.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CustomLevel : MonoBehaviour {
	public LevelRead levelRead;
	public GameManager gameManager;

	public string levelId;

	public string serverUrl= "http://levels.example/levels/queryLevel.php";

	IEnumerator Start() {
	
		WWWForm wwf = new WWWForm();
		wwf.AddField("id", levelId);

		WWW www = new WWW(serverUrl, wwf);

		Debug.Log ("alkaa");
		yield return www;

		// On a request error the level is neither saved nor loaded.
		if(www.error != null) {
			Debug.Log(www.error);
			yield break;
		}

		string localFilePath = Application.persistentDataPath+"/"+levelId+".xml";

		using(StreamWriter sw = new StreamWriter(localFilePath)) {
			// WriteLine adds a trailing newline after the response text.
			sw.WriteLine(www.text);
		}

		Debug.Log(www.text);

		levelRead.loadFromFile = true;
		levelRead.levelFilename = localFilePath;
		levelRead.loadLevel = true;
	}
	// Update is called once per frame
	void Update () {
	
	}
}

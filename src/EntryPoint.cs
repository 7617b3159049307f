/*
 * Keeps one instance alive across scene loads. The full version is reported purely by whether the
 * fullversion preference key exists, whatever its value.
 */
using UnityEngine;

public class EntryPoint : MonoBehaviour {
	public static bool fullversion {
		get {
			bool full = false;
			if(PlayerPrefs.HasKey("fullversion")) {
				full = true;
			}

			return full;
		}
	}


	public static EntryPoint _instance;

	void Start () {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

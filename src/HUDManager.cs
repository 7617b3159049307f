/*
 * Reveals the Next button the first time the truncated score rises strictly above
 * GameManager.limit, scaling it up over 0.75 s.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {
	public GameManager gameManager;
	public GameObject btnNext;
	public GameObject btnReplay;
	public GameObject btnMenu;
	
	/// <summary>
	/// showNext keeps the reveal from repeating every frame.
	/// </summary>
	private bool showNext;
	
	// Use this for initialization
	void Start () {
		showNext = false;
		btnNext.SetActiveRecursively(false);
	
	}
	
	// Update is called once per frame
	void Update () {
		if((int)gameManager.score > gameManager.limit && !showNext) {
			showNext = true;
			btnNext.SetActiveRecursively(true);
			iTween.ScaleTo(btnNext.gameObject, new Vector3(1f, 1f, 1f), 0.75f);
		}
	}
}

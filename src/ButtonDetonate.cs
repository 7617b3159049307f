/*
 * Collects the remote bombs announced by OnBombPlanted notifications and pops a detonate button
 * into view when one arrives. Detonate hands the whole batch to Update, which fires the bombs one
 * by one, oldest first, spaced timeBetweenBombs apart.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonDetonate : MonoBehaviour {
	
	public List<BombRemote> bombsToDetonate;
	public GameObject btn;
	private List<BombRemote> bombs;
	private float bombTimer;
	public float timeBetweenBombs = 0.5f;
	
	// Use this for initialization
	void Start () {
		btn.transform.localScale = new Vector3(0,0,0);
		btn.SetActiveRecursively(false);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBombPlanted");
		bombs = new List<BombRemote>();
	}
	
	public void Detonate() {
		// Ignored while a previous batch is still going off, so a second press cannot restart or
		// duplicate the sequence.
		if(bombsToDetonate != null && bombsToDetonate.Count > 0) return;
		bombTimer = 0;
		bombsToDetonate = new List<BombRemote>();
		if(bombs.Count > 0) {
			foreach(BombRemote b in bombs) {
				bombsToDetonate.Add(b);	
			}
		}
		bombs.Clear();
		iTween.Stop(btn.gameObject);
		iTween.ScaleTo(btn.gameObject, new Vector3(0,0,0), 0.5f);
	}
	
	void OnBombPlanted(NotificationCenter.Notification n) {
		var bomb = n.data["bomb"] as BombRemote;
		if(bomb != null) {
			bombs.Add(bomb);
			btn.SetActiveRecursively(true);
			iTween.ScaleTo(btn.gameObject, new Vector3(1,1,1), 0.5f);
		}
	}
	
	void Update() {
		// The timer starts at zero, so the first bomb goes off on the next frame; with three bombs
		// and 0.5 s spacing they fire at about 0, 0.5 and 1.0 s.
		bombTimer -= Time.deltaTime;
		if(bombsToDetonate != null && bombsToDetonate.Count > 0 && bombTimer < 0) {
			bombTimer = timeBetweenBombs;
			// Detonate a bomb from the list
			var bomb = bombsToDetonate[0];
			bomb.Detonate();
			bombsToDetonate.Remove(bomb);
		}
	}
}

/*
 * Animates the helper sprite in response to notifications. Explosions queue random cheer clips,
 * level completion queues two jumps, and a perfect score queues four cheers. When no clip is
 * playing, Update queues a random idle clip. lastGroup remembers which array was played last so an
 * idle can be cut short when something else starts.
 */
using UnityEngine;
using System.Collections;
using System;

public class HelperGuy : MonoBehaviour {
	public SpeechBubble speechBubble;
	public GameObject sprite;
	public bool animationDisabled;
	
	public string nextAnimation = string.Empty;
	
	private string[] cheers;
	private string[] idles;
	private string[] lastGroup;
	
	// Use this for initialization
	void Start () {
		nextAnimation = "idle_03";
		
		// With animationDisabled set, no events are observed and only the idle loop in Update
		// runs.
		if(!animationDisabled) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnFireNodeExplode");
			NotificationCenter.DefaultCenter.AddObserver(this, GameEvents.OnBulletExplode);
			NotificationCenter.DefaultCenter.AddObserver(this, GameEvents.OnBallBreakerUsed);
			NotificationCenter.DefaultCenter.AddObserver(this, GameEvents.OnBombExplode);
			NotificationCenter.DefaultCenter.AddObserver(this, GameEvents.OnLevelCompleted);
			NotificationCenter.DefaultCenter.AddObserver(this, GameEvents.OnPerfectScore);
		}
		
		cheers = new string[]{"emo_08", "jump_01", "jump_02", "jump_03"};
		idles = new string[]{"idle_03", "idle_05", "idle_01", "idle_04"};	
	}
	
	private void OnBombExplode() {
		PlayRandomAnim(cheers);
	}
	
	private void StopIfIdle() {
		// This compares array references, so it is true only when the last group played was the
		// idles array itself.
		if(lastGroup == idles) {
			sprite.animation.Stop();
		}
	}
	
	public void PlayRandomAnim(string[] anims) {
		PlayRandomAnim(anims, true);
	}

	
	/// <summary>
	/// Picks an index from 0 to Length − 1 and queues the clip behind whatever is playing. When
	/// stop is true, a running idle is stopped first.
	/// </summary>
	public void PlayRandomAnim(string[] anims, bool stop) {
		int r = UnityEngine.Random.Range(0, anims.Length);
		
		string next = anims[r];
		
		if(stop) {
			StopIfIdle();
		}
		lastGroup = anims;
		
		sprite.animation.Play(next, AnimationPlayMode.Queue);
	}

	private void OnBulletExplode() {
		PlayRandomAnim(cheers);
	}
	
	private void OnLevelCompleted() {
		Jump();	
	}
	
	private void OnPerfectScore() {
		Cheer(100);
	}
	
	public void Jump() {
		sprite.animation.Stop();
		sprite.animation.Play("jump_01", AnimationPlayMode.Queue);
		sprite.animation.Play("jump_02", AnimationPlayMode.Queue);
	}
	
	/// <summary>
	/// Scores of 100 or more stop the current clip and queue four random cheers. The other tiers
	/// only set nextAnimation: 70 to 99 gives "emo_09", lower gives "emo_08".
	/// </summary>
	public void Cheer(int score) {
		sprite.animation.Stop();
		if(score >= 100) {
			StopIfIdle();
			PlayRandomAnim(cheers, false);
			PlayRandomAnim(cheers, false);
			PlayRandomAnim(cheers, false);
			PlayRandomAnim(cheers, false);
			nextAnimation = "emo_03";
		}
		else if(score >= 70) {
			nextAnimation = "emo_09";
		}
		else {
			nextAnimation = "emo_08";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the sprite busy by queuing a random idle whenever nothing is playing.
		if(!sprite.animation.isPlaying) {
			PlayRandomAnim(idles);
		}
	}
}

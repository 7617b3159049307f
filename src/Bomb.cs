/*
 * Base for bombs: Initialize stores the game manager that subclasses use to reach the stick list
 * and settings.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	protected GameManager gameManager;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void Initialize(GameManager gameManager)
	{
		this.gameManager = gameManager;
	}
}

/*
 * Represents an editor cannon whose bullet count is exposed through ICountable with limits of 1 to
 * 50.
 */
using UnityEngine;

public class CannonObject : DraggedObject, ICountable {
	
	public Cannon cannon;
	public int bullets;
	public string type = "NORMAL";
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public int GetCount() {
		return bullets;
	}
	
	/// <summary>
	/// Add and Dec do not clamp, so keeping the count within those limits is left to callers.
	/// </summary>
	public void Add(int a) {
		bullets += a;
	}
	
	public void Dec(int a) {
		bullets -= a;
	}
	
	public int GetMinCount() {
		return 1;
	}
	
	public int GetMaxCount() {
		return 50;
	}
	
	
}

/*
 * Fades and then disables the wrecking ball when its lifetime runs out, and on contact frees the
 * sticks it hits by removing their hinge joints. Hitting a node frees every stick connected to it;
 * hitting a stick frees only that stick.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ballbreaker : MonoBehaviour {
	public GameObject chain;
	MeshRenderer r;
	public Transform pivot;
	public float timeToLive = 4f;
	
	void Start () {
		r = GetComponent<MeshRenderer>() as MeshRenderer;
	}
	
	void Update () {
		timeToLive -= Time.deltaTime;
		if(timeToLive < 1)
		{
			Color c = renderer.material.color;
			// Alpha follows the remaining time over the final second, so 0.5 seconds left gives
			// half opacity.
			c.a = timeToLive;
			Debug.Log(c.a+" alpha");
			renderer.material.color = c;
			if(timeToLive <= 0)
			{
				timeToLive = 0;
				transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
		List<Stick> sticksToRemove = new List<Stick>();
		Stick stick = c.collider.gameObject.GetComponent(typeof(Stick)) as Stick;
		if(stick == null)
		{
			Node n = c.collider.gameObject.GetComponent(typeof(Node)) as Node;
			if(n != null)
			{
				sticksToRemove.AddRange(n.connectedSticks);
			}
		}
		else
		{
			sticksToRemove.Add(stick);
		}
		
		foreach(Stick s in sticksToRemove)
		{
			// Flagging the stick invalid makes the remote bomb's Detonate skip it.
			s.isInvalid = true;
			Component[] hingeJoints = s.gameObject.GetComponents(typeof(HingeJoint));
			foreach (HingeJoint hingeJoint in hingeJoints)
			{
			 	Destroy(hingeJoint);
			}
		}
	}
}

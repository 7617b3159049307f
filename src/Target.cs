/*
 * Holds a nodePosition transform reference; Start and Update are empty.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
	public Transform nodePosition;

	private void Start()
	{
	}

	private void Update()
	{
	}
}

/*
 * Holds two inspector-set vectors, min and max; Start and Update do nothing.
 */
using UnityEngine;

public class CameraLimits : MonoBehaviour
{
	public Vector3 min;

	public Vector3 max;

	private void Start()
	{
	}

	private void Update()
	{
	}
}

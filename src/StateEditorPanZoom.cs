/*
 * Each time it is enabled, records the pointer's hit point from the creator's GetMousePosition;
 * Update does nothing.
 */
using UnityEngine;

public class StateEditorPanZoom : CreatorState
{
	private Vector3 mousePos;

	private void Start()
	{
	}

	private void OnEnable()
	{
		this.mousePos = this.creator.GetMousePosition(Input.mousePosition);
	}

	private void Update()
	{
	}
}

/*
 * Editor state opened on a cannon. It places cannonui over the cannon every frame and can drag the
 * cannon along grid points. It ends itself when the user clicks outside both the UI and the
 * cannon. Initialize must supply the manager and the cannon before Update runs, while Start only
 * needs cannonui.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateEditCannon : StateBase
{
	public CannonUI cannonui;

	public _EditMode editMode;

	private GameManagerGrid manager;

	public CannonObject o;

	private void Start()
	{
		this.cannonui.Initialize(this);
		NGUITools.SetActive(this.cannonui.gameObject, true);
	}

	public void StartMoving()
	{
		this.editMode = _EditMode.Moving;
	}

	/// <summary>
	/// Casts a uiCam ray from the screen point against every BoxCollider under cannonui plus the
	/// cannon's own collider. It returns true on the first hit, so a click on either keeps the
	/// state open.
	/// </summary>
	public bool LocalUICheck(Vector3 pos)
	{
		Ray ray = this.uiCam.ScreenPointToRay(pos);
		List<Collider> list = new List<Collider>();
		foreach (Collider collider in this.cannonui.gameObject.GetComponentsInChildren(typeof(BoxCollider)))
		{
			list.Add(collider);
		}
		list.Add(this.o.gameObject.collider);
		foreach (Collider collider in list)
		{
			RaycastHit raycastHit;
			if (collider.Raycast(ray, out raycastHit, float.PositiveInfinity))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The delete command is executed and then stored, so undo can reverse a change that has
	/// already happened.
	/// </summary>
	public void Delete()
	{
		CmdDeleteLevelObject cmd = new CmdDeleteLevelObject(this.manager, this.o.gameObject, "Delete Cannon");
		cmd.Execute();
		this.manager.StoreCommand(cmd);
		this.EndState();
	}

	public override void EndState()
	{
		NGUITools.SetActive(this.cannonui.gameObject, false);
		base.EndState();
	}

	/// <summary>
	/// The UI is placed by converting the cannon's world position to a viewport point on cam and
	/// back to a world point on uiCam, with z forced to -1.5. This keeps the panel over the cannon
	/// while the main camera moves.
	/// </summary>
	private void Update()
	{
		if (this.editMode == _EditMode.Moving)
		{
			Vector3 point = this.GetMousePoint(Input.mousePosition);
			this.SnapToGrid(point, ref point);
			this.o.transform.position = point;
		}
		Vector3 mousePoint = this.GetMousePoint(Vector3.zero);
		Vector3 viewportPoint = this.cam.WorldToViewportPoint(this.o.transform.position);
		Vector3 uiPoint = this.uiCam.ViewportToWorldPoint(viewportPoint);
		uiPoint.z = -1.5f;
		this.cannonui.transform.position = uiPoint;
		// A press ends the state only when the user is not dragging the cannon and the press
		// missed both the UI and the cannon.
		if (Input.GetMouseButtonDown(0) && this.editMode == _EditMode.None && !this.LocalUICheck(Input.mousePosition))
		{
			this.EndState();
		}
		// Releasing the mouse ends a drag and shows the UI again.
		if (Input.GetMouseButtonUp(0) && this.editMode == _EditMode.Moving)
		{
			this.editMode = _EditMode.None;
			NGUITools.SetActive(this.cannonui.gameObject, true);
		}
	}

	private void OnDisable()
	{
	}

	public void Initialize(GameManagerGrid manager, CannonObject o)
	{
		this.manager = manager;
		this.o = o;
	}
}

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

	public bool LocalUICheck(Vector3 pos)
	{
		Ray ray = this.uiCam.ScreenPointToRay(pos);
		Component[] componentsInChildren = this.cannonui.gameObject.GetComponentsInChildren(typeof(BoxCollider));
		List<Collider> list = new List<Collider>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Collider collider = componentsInChildren[i] as Collider;
			list.Add(collider);
		}
		list.Add(this.o.gameObject.collider);
		foreach (Collider collider2 in list)
		{
			RaycastHit raycastHit;
			if (collider2.Raycast(ray, out raycastHit, float.PositiveInfinity))
			{
				return true;
			}
		}
		return false;
	}

	public void Delete()
	{
		CmdDeleteLevelObject cmdDeleteLevelObject = new CmdDeleteLevelObject(this.manager, this.o.gameObject, "Delete Cannon");
		cmdDeleteLevelObject.Execute();
		this.manager.StoreCommand(cmdDeleteLevelObject);
		this.EndState();
	}

	public override void EndState()
	{
		NGUITools.SetActive(this.cannonui.gameObject, false);
		base.EndState();
	}

	private void Update()
	{
		if (this.editMode == _EditMode.Moving)
		{
			Vector3 vector = this.GetMousePoint(Input.mousePosition);
			this.SnapToGrid(vector, ref vector);
			this.o.transform.position = vector;
		}
		Vector3 mousePoint = this.GetMousePoint(Vector3.zero);
		Vector3 vector2 = this.cam.WorldToViewportPoint(this.o.transform.position);
		Vector3 vector3 = this.uiCam.ViewportToWorldPoint(vector2);
		vector3.z = -1.5f;
		this.cannonui.transform.position = vector3;
		if (Input.GetMouseButtonDown(0) && this.editMode == _EditMode.None && !this.LocalUICheck(Input.mousePosition))
		{
			this.EndState();
		}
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

/*
 * Editor state for a selected stick or other level object. Initialize stores the manager and the
 * object and shows objectUI. Update keeps the panel over the object, and Delete records the
 * matching undoable delete before closing the state.
 */
using UnityEngine;

public class StateEditObject : StateBase
{
	public GameObject editedObject;

	public ObjectUI objectUI;

	private GameManagerGrid manager;

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 mousePoint = this.GetMousePoint(Vector3.zero);
		// The panel is mapped from the object's world position through cam's viewport into uiCam's
		// world, at z -1.5.
		Vector3 viewportPoint = this.cam.WorldToViewportPoint(this.editedObject.transform.position);
		Vector3 uiPoint = this.uiCam.ViewportToWorldPoint(viewportPoint);
		uiPoint.z = -1.5f;
		this.objectUI.transform.position = uiPoint;
	}

	/// <summary>
	/// Any object with a Stick component gets CmdDeleteStick; all other objects get the generic
	/// CmdDeleteLevelObject. Either command is executed and then stored.
	/// </summary>
	public void Delete()
	{
		Cmd cmd = null;
		if (this.editedObject.GetComponent(typeof(Stick)) != null)
		{
			cmd = new CmdDeleteStick(this.manager, this.editedObject.GetComponent<Stick>(), "Delete Stick");
		}
		else
		{
			cmd = new CmdDeleteLevelObject(this.manager, this.editedObject, "Delete Object");
		}
		cmd.Execute();
		this.manager.StoreCommand(cmd);
		this.EndState();
	}

	/// <summary>
	/// Hides the panel before the base class ends the state, so it does not stay on screen.
	/// </summary>
	public override void EndState()
	{
		NGUITools.SetActive(this.objectUI.gameObject, false);
		base.EndState();
	}

	public void Initialize(GameManagerGrid manager, GameObject o)
	{
		this.manager = manager;
		this.editedObject = o;
		this.objectUI.Initialize(this);
		NGUITools.SetActive(this.objectUI.gameObject, true);
	}
}

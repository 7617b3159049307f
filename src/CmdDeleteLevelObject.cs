/*
 * Undoable deletion, the mirror of an add: Execute hides the object under trash, and Unexecute
 * restores it, active, under the editor objects; no manager list is touched.
 */
using UnityEngine;

public class CmdDeleteLevelObject: Cmd {
	GameManagerGrid manager;
	private GameObject obj;

	public CmdDeleteLevelObject (GameManagerGrid manager, GameObject obj, string desc): base(desc) {
		this.manager = manager;
		this.obj = obj;
	}

	public override void Unexecute ()
	{
		obj.transform.parent = manager.editorObjects.transform;
		obj.SetActiveRecursively(true);
	}

	public override void Execute ()
	{
		obj.transform.parent = manager.trash.transform;
		obj.SetActiveRecursively(false);
	}
}

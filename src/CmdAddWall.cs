/*
 * Undoable wall placement that moves a block between the editor objects (active) and the trash
 * object (inactive); walls are not tracked in any manager list.
 */
using UnityEngine;

public class CmdAddWall: Cmd {
	WallBlock block; 
	GameManagerGrid manager;

	public CmdAddWall (GameManagerGrid m, WallBlock b): base("Add Wall") {
		manager = m;
		block = b;
		// Reparenting here places the block under the editor objects even before the first
		// Execute.
		b.transform.parent = manager.editorObjects.transform;
	}

	public override void Execute ()
	{
		block.gameObject.transform.parent = manager.editorObjects.transform;
		block.gameObject.SetActiveRecursively(true);
	}

	public override void Unexecute ()
	{
		block.gameObject.transform.parent = manager.trash.transform;
		block.gameObject.SetActiveRecursively(false);
	}
}

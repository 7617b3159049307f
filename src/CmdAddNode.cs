/*
 * Undoable node addition: Execute puts the node into the manager's node list and shows it under
 * the editor objects, and Unexecute reverses both and parks it, deactivated, under the trash
 * object.
 */
using UnityEngine;

public class CmdAddNode: Cmd {
	GameManagerGrid manager;
	Node addedNode;

	public CmdAddNode (GameManagerGrid manager, Node n): base("Add Node") {
		this.manager = manager;
		addedNode = n;
	}

	public override void Execute ()
	{
		manager.nodes.Add(addedNode);
		addedNode.transform.parent = manager.editorObjects.transform;
		addedNode.gameObject.SetActiveRecursively(true);
	}

	public override void Unexecute ()
	{
		manager.nodes.Remove(addedNode);
		addedNode.transform.parent = manager.trash.transform;
		addedNode.gameObject.SetActiveRecursively(false);
	}
}

/*
 * Undoable creation of a new node joined to an existing one by a stick. Execute registers and
 * shows the new node, then runs the inner connect command. Unexecute undoes the connection first,
 * then removes and hides the node, so the steps run in mirror order.
 */
using UnityEngine;

public class CmdBuildAndConnectNode: Cmd {
	Node newNode;
	GameManagerGrid manager;

	CmdConnectNodes connectCmd;

	public CmdBuildAndConnectNode (GameManagerGrid manager, Node fromNode, Node toNode, GameObject createdStick)
	: base("Add stick") {
		this.manager = manager;
		this.newNode = toNode;

		connectCmd = new CmdConnectNodes(manager, fromNode, toNode, createdStick);
	}

	public override void Execute ()
	{
		manager.nodes.Add(newNode);
		newNode.gameObject.transform.parent = manager.editorObjects.transform;
		newNode.gameObject.SetActiveRecursively(true);
		connectCmd.Execute ();
	}

	public override void Unexecute ()
	{
		connectCmd.Unexecute ();
		manager.nodes.Remove(newNode);

		newNode.gameObject.transform.parent = manager.trash.transform;
		newNode.gameObject.SetActiveRecursively(false);
	}
}

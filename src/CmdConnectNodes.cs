/*
 * Undoable stick between two nodes. Execute places and scales the given stick object between them
 * and links it to both nodes and to the manager's stick list. Unexecute unlinks it from all three
 * and hides it under trash. It relies on addedStick, which only ConnectNodes sets, so Unexecute
 * must follow an Execute.
 */
using UnityEngine;

public class CmdConnectNodes: Cmd {
	Node fromNode;
	Node toNode;

	GameManagerGrid manager;
	Stick addedStick;

	GameObject stick;

	public CmdConnectNodes (GameManagerGrid manager, Node fromNode, Node toNode, GameObject createdStick)
	: base("Add stick") {
		this.manager = manager;
		this.fromNode = fromNode;
		this.toNode = toNode;

		stick = createdStick;
	}

	public override void Execute ()
	{
		ConnectNodes(fromNode, toNode);
		stick.transform.parent = manager.editorObjects.transform;
		stick.SetActiveRecursively(true);
	}

	public override void Unexecute ()
	{
		addedStick.node1.RemoveConnectedStick(addedStick);
		addedStick.node2.RemoveConnectedStick(addedStick);

		manager.sticks.Remove(addedStick);

		addedStick.gameObject.transform.parent = manager.trash.transform;
		addedStick.gameObject.SetActiveRecursively(false);
	}

	public void ConnectNodes(Node n1, Node n2) {
		float dist = Vector2.Distance(n1.pos, n2.pos);
			
		Vector2 v = n2.pos - n1.pos;
		// The stick's angle is the direction from n1 to n2 in degrees plus 90: n2 directly right
		// of n1 gives 90, and directly above gives 180.
		float angle = 90 + Mathf.Atan2(v.y, v.x) * 180.0f / Mathf.PI;
		
		Vector3 fromPos = (n1.pos + (n2.pos - n1.pos)/2.0f);
		
		stick.transform.position = new Vector3(fromPos.x, fromPos.y, 0);
		// Only y is stretched, by distance/6: nodes at (0,0) and (12,0) give a y scale of 2,
		// centered at (6,0).
		stick.transform.localScale = new Vector3(1, dist/6.0f, 1);
		
		stick.transform.localEulerAngles = new Vector3(0,0,angle);
		
		Stick s = stick.GetComponent(typeof(Stick)) as Stick;
		s.node1 = n1;
		s.node2 = n2;
		
		n1.AddConnectedStick(s);
		n2.AddConnectedStick(s);
		
		manager.sticks.Add(s);
		addedStick = s;
	}
}

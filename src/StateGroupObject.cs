/*
 * Editor state that drags a grouped object along the grid and places it when the mouse is
 * released. On release, InsertGroup turns the group's stickPos chain into real nodes and sticks,
 * recorded as a single undoable composite, and then hides the group.
 */
using UnityEngine;

public class StateGroupObject : StateBase
{
	private GameManagerGrid manager;

	private GroupedObject o;

	private void Start()
	{
	}

	private void Update()
	{
		// The group is moved to the snapped point before the release check, so insertion uses its
		// final position.
		Vector3 point = this.GetMousePoint(Input.mousePosition);
		this.SnapToGrid(point, ref point);
		this.o.transform.position = point;
		if (Input.GetMouseButtonUp(0))
		{
			this.InsertGroup();
			this.EndState();
		}
	}

	/// <summary>
	/// Walks stickPos in consecutive pairs (0-1, 1-2 and so on), reusing a node found at a point or
	/// else building, parenting and executing a new one. For example, four positions give three
	/// connections. With fewer than two positions the composite is stored empty.
	/// </summary>
	public void InsertGroup()
	{
		CmdComposite cmdComposite = new CmdComposite("Insert group");
		for (int i = 1; i < this.o.stickPos.Length; i++)
		{
			Vector3 fromPos = this.o.stickPos[i - 1].position;
			Vector3 toPos = this.o.stickPos[i].position;
			Node fromNode = this.manager.FindNodeAt(fromPos);
			Node toNode = this.manager.FindNodeAt(toPos);
			if (fromNode == null)
			{
				fromNode = this.manager.BuildNode(fromPos);
				fromNode.transform.parent = this.manager.editorObjects.transform;
				CmdAddNode newcmd = new CmdAddNode(this.manager, fromNode);
				newcmd.Execute();
				cmdComposite.Add(newcmd);
			}
			if (toNode == null)
			{
				toNode = this.manager.BuildNode(toPos);
				toNode.transform.parent = this.manager.editorObjects.transform;
				CmdAddNode newcmd = new CmdAddNode(this.manager, toNode);
				newcmd.Execute();
				cmdComposite.Add(newcmd);
			}
			if (fromNode == null || toNode == null)
			{
				Debug.Break();
			}
			// The command returned by ConnectNodes is added as it is; it is not executed here.
			Cmd connectCmd = this.manager.ConnectNodes(fromNode, toNode);
			cmdComposite.Add(connectCmd);
		}
		// All sub-commands are stored as one entry, so a single undo removes the whole inserted
		// group.
		this.manager.StoreCommand(cmdComposite);
		this.o.gameObject.SetActiveRecursively(false);
	}

	public void Move()
	{
	}

	public void Initialize(GameManagerGrid manager, GroupedObject o)
	{
		this.manager = manager;
		this.o = o;
	}
}

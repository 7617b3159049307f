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
		Vector3 vector = this.GetMousePoint(Input.mousePosition);
		this.SnapToGrid(vector, ref vector);
		this.o.transform.position = vector;
		if (Input.GetMouseButtonUp(0))
		{
			this.InsertGroup();
			this.EndState();
		}
	}

	public void InsertGroup()
	{
		CmdComposite cmdComposite = new CmdComposite("Insert group");
		Transform[] stickPos = this.o.stickPos;
		for (int i = 1; i < stickPos.Length; i++)
		{
			Vector3 position = stickPos[i - 1].position;
			Vector3 position2 = stickPos[i].position;
			Node node = this.manager.FindNodeAt(position);
			Node node2 = this.manager.FindNodeAt(position2);
			if (node == null)
			{
				node = this.manager.BuildNode(position);
				node.transform.parent = this.manager.editorObjects.transform;
				CmdAddNode newcmd = new CmdAddNode(this.manager, node);
				newcmd.Execute();
				cmdComposite.Add(newcmd);
			}
			if (node2 == null)
			{
				node2 = this.manager.BuildNode(position2);
				node2.transform.parent = this.manager.editorObjects.transform;
				CmdAddNode newcmd2 = new CmdAddNode(this.manager, node2);
				newcmd2.Execute();
				cmdComposite.Add(newcmd2);
			}
			if (node == null || node2 == null)
			{
				Debug.Break();
			}
			Cmd newcmd3 = this.manager.ConnectNodes(node, node2);
			cmdComposite.Add(newcmd3);
		}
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

/*
 * Deletes a stick as an undoable command. Execute detaches it from both end nodes and parks it,
 * inactive, under trash, while Unexecute reattaches it and reactivates it under editorObjects.
 */
using UnityEngine;

public class CmdDeleteStick : Cmd {
	
	private GameManagerGrid manager;
	private Stick stick;
	
    public CmdDeleteStick(GameManagerGrid manager, Stick stick, string desc) : base(desc){
		this.manager = manager;
		this.stick = stick;
	}
	public override void Unexecute () {
		// Both nodes must get the stick back, or the connection would be recorded on only one
		// side.
		stick.node1.AddConnectedStick(stick);
        stick.node2.AddConnectedStick(stick);
			
		stick.transform.parent = manager.editorObjects.transform;
		stick.gameObject.SetActiveRecursively(true);
	}
	
	public override void Execute () {
		stick.node1.RemoveConnectedStick(stick);
        stick.node2.RemoveConnectedStick(stick);
			
		stick.transform.parent = manager.trash.transform;
		stick.gameObject.SetActiveRecursively(false);
	}
}

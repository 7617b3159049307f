/*
 * Adds an editor object as an undoable command by parenting it to editorObjects and activating it.
 * Undo parks it, inactive, under trash rather than destroying it, so redo reuses the same object.
 */
using UnityEngine;


public class CmdAddLevelObject : Cmd {
	
	private GameManagerGrid manager;
	private DraggedObject obj;
	
	public CmdAddLevelObject(GameManagerGrid manager, DraggedObject obj, string desc) : base(desc){
		this.manager = manager;
		this.obj = obj;
	}
	
	public override void Execute () {
		obj.transform.parent = manager.editorObjects.transform;
		obj.gameObject.SetActiveRecursively(true);
		
	}
	
	public override void Unexecute () {
		obj.transform.parent = manager.trash.transform;
		obj.gameObject.SetActiveRecursively(false);
	}
}

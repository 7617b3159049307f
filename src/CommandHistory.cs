/*
 * Keeps the editor's commands for undo. Callers execute a command themselves before storing it;
 * Undo unexecutes the newest one and drops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandHistory : MonoBehaviour {
	private List<Cmd> commands = new List<Cmd>();
	
	public string UndoDescription {
		get {
			if(commands.Count == 0) {
				return "N/A";
			}
			return commands[commands.Count - 1].Description;
		}
	}
	
	public void StoreCommand(Cmd cmd) {
		commands.Add(cmd);
	}
	
	public void Undo() {
		if(commands.Count == 0) {
			return;
		}
		Cmd cmd = commands[commands.Count - 1];
		commands.RemoveAt(commands.Count - 1);
		cmd.Unexecute();
	}
}

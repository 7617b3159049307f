using System;
using System.Collections.Generic;

public class CmdComposite: Cmd {
	private List<Cmd> m_commands; // Hold the list of commands
	private List<Cmd> m_reversed; // Commands must be undone in reverse order

	public CmdComposite(string desc) : base(desc) {
		m_commands = new List<Cmd>();
	}

	public CmdComposite(string desc, List<Cmd> commands) : this(desc) {
		foreach(Cmd c in commands) {
			Add(c);
		}
	}

	public List<Cmd> Commands {
		get { return m_commands; }
	}

	public List<Cmd> Reversed {
		get { return m_reversed; }
	}

	// Adds a cmd to the list
	public virtual void Add(Cmd cmd) {
		Commands.Add(cmd);
	}

	// Adds a list of cmds to the list
	public virtual void Add(List<Cmd> lstCmds) {
		foreach(Cmd cmd in lstCmds) {
			Add(cmd);
		}
	}

	// Executes all the commands in this composite command
	public override void Execute() {
		foreach (Cmd cmd in Commands) {
			cmd.Execute();
		}
	}

	// Undo  all the commands in this composite command
	public override void Unexecute() {
		m_reversed = new List<Cmd>();
		m_reversed.AddRange(Commands);
		m_reversed.Reverse();
		foreach (Cmd cmd in Reversed) {
			cmd.Unexecute();
		}
	}
}

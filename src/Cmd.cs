/*
 * Base for undoable editor commands: subclasses override Execute and Unexecute, which do nothing
 * here, and ToString returns the description.
 */
using System;

public class Cmd {
	private string m_desc;
	private object m_tag;

	protected Cmd(string desc) {
		Description = desc;
	}

	public virtual string Description {
	get { return m_desc; }
	set { m_desc = value; }
	}

	public virtual object Tag {
	get { return m_tag; }
	set { m_tag = value; }
	}

	public virtual void Execute()
	{
	}

	public virtual void Unexecute()
	{
	}

	public override String ToString() {
		return Description;
	}
}

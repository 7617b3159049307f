/*
 * Carries the ToolInfo that ToolSelection's plus and minus handlers reach through the clicked
 * object's parent.
 */
using UnityEngine;

public class ToolSelectionButton : MonoBehaviour
{
	public ToolInfo toolInfo;

	private void Start()
	{
	}

	private void Update()
	{
	}
}

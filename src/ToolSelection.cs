/*
 * Looks up tool entries by type and feature, and handles the plus and minus buttons that change a
 * tool's count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolSelection : MonoBehaviour
{
	private Dictionary<string, ToolInfo> toolInfos;

	/// <summary>
	/// Type and feature are compared case-insensitively, and an empty feature accepts any feature.
	/// There is no break, so the last match in child order wins; if none matches, the result is
	/// null.
	/// </summary>
	public ToolInfo Get(string type, string feature)
	{
		ToolInfo result = null;
		foreach (ToolInfo toolInfo in base.GetComponentsInChildren(typeof(ToolInfo)))
		{
			if (toolInfo.tooltype.ToUpper() == type.ToUpper())
			{
				if (feature != string.Empty)
				{
					if (toolInfo.feature.ToUpper() == feature.ToUpper())
					{
						result = toolInfo;
					}
				}
				else
				{
					result = toolInfo;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The clicked object's parent carries the ToolSelectionButton, which points to the ToolInfo to
	/// change.
	/// </summary>
	private void PlusClicked(GameObject go)
	{
		ToolSelectionButton button = go.transform.parent.gameObject.GetComponent<ToolSelectionButton>();
		button.toolInfo.count++;
	}

	private void MinusClicked(GameObject go)
	{
		ToolSelectionButton button = go.transform.parent.gameObject.GetComponent<ToolSelectionButton>();
		// Decrements only while count is above GetMinCount, so the count never drops below that
		// minimum.
		if (button.toolInfo.count > button.toolInfo.GetMinCount())
		{
			button.toolInfo.count--;
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolSelection : MonoBehaviour
{
	private Dictionary<string, ToolInfo> toolInfos;

	public ToolInfo Get(string type, string feature)
	{
		ToolInfo result = null;
		Component[] componentsInChildren = base.GetComponentsInChildren(typeof(ToolInfo));
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			ToolInfo toolInfo = componentsInChildren[i] as ToolInfo;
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

	private void PlusClicked(GameObject go)
	{
		ToolSelectionButton component = go.transform.parent.gameObject.GetComponent<ToolSelectionButton>();
		component.toolInfo.count++;
	}

	private void MinusClicked(GameObject go)
	{
		ToolSelectionButton component = go.transform.parent.gameObject.GetComponent<ToolSelectionButton>();
		if (component.toolInfo.count > component.toolInfo.GetMinCount())
		{
			component.toolInfo.count--;
		}
	}
}

/*
 * Static helper that tests whether two nodes share a stick, searching the connectedSticks lists of
 * both nodes.
 */
using UnityEngine;

public class NodeUtils
{
	/// <summary>
	/// Both lists are scanned, so the result is true even when the shared stick appears in only one
	/// node's list.
	/// </summary>
	public static bool IsDirectlyConnected(Node n1, Node n2)
	{
		foreach (Stick connectedStick in n1.connectedSticks)
		{
			if (connectedStick.node1 == n2 || connectedStick.node2 == n2)
			{
				return true;
			}
		}
		foreach (Stick connectedStick in n2.connectedSticks)
		{
			if (connectedStick.node1 == n1 || connectedStick.node2 == n1)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasConnectionTo(Node n1, Node n2)
	{
		return false;
	}
}

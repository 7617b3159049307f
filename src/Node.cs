/*
 * Scene component for a graph node joined by sticks. It keeps its connected sticks and the z slots
 * recorded through NodeInfo. It also runs a depth-first search that checks whether another node
 * can be reached. FindNeighbor sets skipCheck on nodes while they are on the current search path,
 * so cycles do not recurse forever, and clears it on return.
 */
using UnityEngine;
using System.Collections.Generic;

public class Node : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Read-only; taken from the world position on each read, dropping z.
    /// </summary>
    public Vector2 pos
    {
        get {
            return new Vector2(transform.position.x, transform.position.y);
        }
        
    }
    public string _ID;
    public List<int> usedZ = null;
    public StickMaterial stickMaterial;
    public NodeInfo info;
    public bool skipCheck = false;
    public static int checkCount = 0;
    public List<Stick> connectedSticks = null;
    public NodeType type;
    /// <summary>
    /// Returns nodeToFind if it can be reached through the sticks, otherwise null. connectedSticks
    /// must be non-null on every node reached. Because marks are cleared as each call returns, a
    /// node can be visited again through a different path.
    /// </summary>
    public Node FindNeighbor(Node nodeToFind)
    {
        skipCheck = true;
        Node retval = null;
        for (int i = 0; i < connectedSticks.Count; i++)
        {
            Node otherNode = connectedSticks[i].OtherNode(this);
            if (!otherNode.skipCheck)
            {
                Debug.Log("Check " + checkCount++);
                if (otherNode == nodeToFind)
                {
                    retval = otherNode;
                    break;
                }
                else
                {
                    retval = otherNode.FindNeighbor(nodeToFind);
                    if (retval != null)
                    {
                        break;
                    }

                }
            }

        }
        skipCheck = false;
        return retval;
        
    }

    /// <summary>
    /// Ignores a stick already in the list; connectedSticks must already exist.
    /// </summary>
    public void AddConnectedStick(Stick s)
    {
        if (!connectedSticks.Contains(s))
        {
            connectedSticks.Add(s);
        }
    }

    public void RemoveConnectedStick(Stick s)
    {
        connectedSticks.Remove(s);
    }
    // Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

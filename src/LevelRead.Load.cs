/*
 * Reads a level file in the form LevelCreator.WriteLevel writes it. In play form it builds the
 * nodes, sticks with their hinges, walls, cannons and tools under loadedLevelObjects and hands
 * them to the GameManager; in editable form it builds the editor's objects through
 * levelEditorManager and puts the tool counts into toolSelection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public partial class LevelRead {
	/// <summary>
	/// Place subtracts this offset from every position it returns. LoadLevel resets it to zero, and
	/// it changes only when normalizeNode is set. Nodes read before that point are shifted by hand;
	/// walls and cannons placed later go through Place and pick the offset up.
	/// </summary>
	private Vector2 offset;
	
	private static string Val(XmlNode o, string name) {
		XmlNode n = o.SelectSingleNode(name);
		// A missing element gives an empty string. Callers that pass the result to int.Parse or
		// float.Parse then throw.
		return n == null ? string.Empty : n.InnerText;
	}
	
	// factor scales, reverse flips y, and normalizeNode moves the lowest node to y 0.
	private Vector3 Place(XmlNode o, string xn, string yn) {
		// For example, with x 2, y 3, factor 10 and reverse set, p becomes (20, -30). With an
		// offset of (0, -30), the result is (20, 0).
		Vector2 p = new Vector2(float.Parse(Val(o, xn)), float.Parse(Val(o, yn))) * factor;
		if(reverse) {
			p.y = -p.y;
		}
		p -= offset;
		return new Vector3(p.x, p.y, 0);
	}
	
	private GameObject CannonSourceFor(string feature) {
		// The match ignores case. Any other feature, the empty one included, gives CannonSource.
		switch(feature.ToUpper()) {
			case "FLOOR": return CannonFloorSource;
			case "CLUSTER": return CannonClusterSource;
		}
		return CannonSource;
	}
	
	public void LoadLevel() {
		XmlDocument doc = new XmlDocument();
		// loadFromFile decides whether levelFilename or the text of xmlFile is read.
		if(loadFromFile) {
			doc.Load(levelFilename);
		} else {
			doc.LoadXml(xmlFile.text);
		}
		XmlNode level = doc.SelectSingleNode("level");
		XmlNodeList objects = level.SelectNodes("objects/object");
		
		nodeInfos = new Dictionary<int, NodeInfo>();
		stickInfos = new List<StickInfo>();
		offset = Vector2.zero;
		currentZ = 0;
		// The value stays at MaxValue when no node is read. The check on the count below keeps it
		// from being used in that case.
		float lowest = float.MaxValue;
		foreach(XmlNode o in objects) {
			string type = Val(o, "type");
			if(type == "node") {
				NodeInfo ni = new NodeInfo();
				ni.id = int.Parse(Val(o, "id"));
				// A skipped node is left out of nodeInfos, so the check below also drops every
				// stick that touches it.
				if(skipIds != null && skipIds.Contains(ni.id)) {
					continue;
				}
				ni.pos = Place(o, "x", "y");
				lowest = Mathf.Min(lowest, ni.pos.y);
				string t = Val(o, "nodeType");
				// allStrong is applied after the weak and strong switches, so it overrides them.
				if((changeWeakToNormal && t == "weak") || (changeStrongToNormal && t == "strong")) {
					t = "normal";
				}
				if(allStrong) {
					t = "strong";
				}
				ni.type = t;
				// When a node id appears twice, the later node replaces the earlier one.
				nodeInfos[ni.id] = ni;
			}
			if(type == "stick") {
				StickInfo si = new StickInfo();
				si.fromId = int.Parse(Val(o, "fromId"));
				si.toId = int.Parse(Val(o, "toId"));
				// A missing or unknown material makes TryParse give the default value, Wood.
				Enum.TryParse<StickMaterial>(Val(o, "stickMaterial"), true, out si.stickMaterial);
				// Nodes are added in file order, so a stick written before one of its nodes is
				// dropped as well.
				if(!nodeInfos.ContainsKey(si.fromId) || !nodeInfos.ContainsKey(si.toId)) {
					continue;
				}
				stickInfos.Add(si);
			}
		}
		// A node takes the material of the first stick that joins it.
		for(int i = stickInfos.Count - 1; i >= 0; i--) {
			// Going from the last stick to the first lets the earliest stick write last.
			nodeInfos[stickInfos[i].fromId].stickMaterial = stickInfos[i].stickMaterial;
			nodeInfos[stickInfos[i].toId].stickMaterial = stickInfos[i].stickMaterial;
		}
		if(normalizeNode && nodeInfos.Count > 0) {
			// lowest was measured with a zero offset, so subtracting (0, lowest) brings the lowest
			// node to y 0. For example, lowest -30 moves a node at y -30 to 0 and one at y 10 to
			// 40.
			offset = new Vector2(0, lowest);
			foreach(NodeInfo ni in nodeInfos.Values) {
				ni.pos -= offset;
			}
		}
		
		string levelNameText = Val(level, "name");
		if(loadAsEditable) {
			// In editable form, LoadLevel returns here. loadedLevelObjects is not created, and the
			// game manager gets nothing.
			LoadEditable(level, objects);
			return;
		}
		
		loadedLevelObjects = new GameObject("LoadedLevel");
		List<Node> nodes = new List<Node>();
		List<Stick> sticks = new List<Stick>();
		foreach(NodeInfo ni in nodeInfos.Values) {
			Node node = buildManager.BuildNode(ni);
			SetNode(node, ni);
			if(noRotate) {
				// The OR keeps the constraints the node already has.
				node.rigidbody.constraints |= RigidbodyConstraints.FreezeRotation;
			}
			if(nodrag) {
				node.rigidbody.drag = 0;
			}
			node.transform.parent = loadedLevelObjects.transform;
			nodes.Add(node);
		}
		foreach(StickInfo si in stickInfos) {
			NodeInfo from = nodeInfos[si.fromId];
			NodeInfo to = nodeInfos[si.toId];
			// selectedMaterial is set before each build, and it keeps the last stick's material
			// afterwards.
			buildManager.selectedMaterial = si.stickMaterial;
			si.stickObj = buildManager.BuildStickSprite(si, from.pos, to.pos);
			// Sticks meeting at a node lie at different depths.
			int z = Mathf.Max(from.GetFreeZ(), to.GetFreeZ());
			from.addUsedZ(z);
			to.addUsedZ(z);
			// currentZ ends up holding the depth of the last stick placed, which is its z slot
			// times ZAdd.
			currentZ = z * ZAdd;
			Vector3 p = si.stickObj.transform.position;
			si.stickObj.transform.position = new Vector3(p.x, p.y, currentZ);
			CreateJoint(si.stickObj, from.nodeObj);
			CreateJoint(si.stickObj, to.nodeObj);
			if(nodrag) {
				si.stickObj.rigidbody.drag = 0;
			}
			Stick stick = si.stickObj.GetComponent(typeof(Stick)) as Stick;
			stick.stickMaterial = si.stickMaterial;
			stick.node1 = from.GetNodeComp();
			stick.node2 = to.GetNodeComp();
			// Each node keeps a list of its sticks, and each stick keeps both of its nodes.
			stick.node1.AddConnectedStick(stick);
			stick.node2.AddConnectedStick(stick);
			si.stickObj.transform.parent = loadedLevelObjects.transform;
			sticks.Add(stick);
		}
		
		// This second pass runs only after all nodes and sticks are built. It handles walls,
		// cannons and tools in the order the file gives them.
		toolInfos = new List<ToolInfo>();
		foreach(XmlNode o in objects) {
			string type = Val(o, "type");
			if(type == "wall") {
				GameObject wall = BuildWall(wallPrefab, o, loadedLevelObjects);
				if(hideWalls) {
					foreach(Renderer r in wall.GetComponentsInChildren<Renderer>()) {
						r.enabled = false;
					}
				}
			}
			if(type == "cannon") {
				GameObject c = Instantiate(CannonSourceFor(Val(o, "feature")), Place(o, "x", "y"), Quaternion.identity) as GameObject;
				(c.GetComponentInChildren(typeof(Cannon)) as Cannon).availBullets = int.Parse(Val(o, "count"));
				c.transform.parent = loadedLevelObjects.transform;
			}
			if(type == "tool") {
				GameObject go = new GameObject(Val(o, "toolType"));
				go.transform.parent = loadedLevelObjects.transform;
				ToolInfo ti = go.AddComponent(typeof(ToolInfo)) as ToolInfo;
				ti.tooltype = Val(o, "toolType");
				ti.feature = Val(o, "feature");
				ti.count = int.Parse(Val(o, "count"));
				// The prefab comes from the matching entry of toolSelection. When no entry
				// matches, itemPrefab stays unset.
				ToolInfo source = toolSelection.Get(ti.tooltype, ti.feature);
				if(source != null) {
					ti.itemPrefab = source.itemPrefab;
				}
				toolInfos.Add(ti);
			}
		}
		// This runs only after toolInfos is complete.
		toolPanel.InitializeTools(this);
		
		// Without a game manager the level is still built, but it is not handed over.
		if(gameManager != null) {
			gameManager.nodes = nodes;
			gameManager.sticks = sticks;
			gameManager.originalStickCount = sticks.Count;
			gameManager.levelName = levelNameText;
			// The level must have a limit. A missing one makes float.Parse throw after all objects
			// are already built.
			gameManager.limit = float.Parse(Val(level, "limit"));
		}
	}
	
	private GameObject BuildWall(GameObject prefab, XmlNode o, GameObject parent) {
		// Both ends of the wall go through Place, so they get the same scaling, flip and offset as
		// the nodes.
		GameObject wall = Instantiate(prefab) as GameObject;
		(wall.GetComponent(typeof(WallBlock)) as WallBlock).Set(Place(o, "x1", "y1"), Place(o, "x2", "y2"));
		wall.transform.parent = parent.transform;
		return wall;
	}
	
	private void SetNode(Node node, NodeInfo ni) {
		node.id = ni.id;
		node.stickMaterial = ni.stickMaterial;
		NodeType t;
		// Parsing ignores case, so "weak" gives Weak. An unknown type gives the default, Normal.
		Enum.TryParse<NodeType>(ni.type, true, out t);
		node.type = t;
	}
	
	private void LoadEditable(XmlNode level, XmlNodeList objects) {
		GameManagerGrid m = levelEditorManager;
		foreach(NodeInfo ni in nodeInfos.Values) {
			Node node = m.BuildNode(new Vector3(ni.pos.x, ni.pos.y, 0));
			SetNode(node, ni);
			// The node object is recorded here so that the stick loop below can reach the node
			// through its NodeInfo.
			ni.nodeObj = node.gameObject;
			m.nodes.Add(node);
		}
		foreach(StickInfo si in stickInfos) {
			m.ConnectNodes(nodeInfos[si.fromId].GetNodeComp(), nodeInfos[si.toId].GetNodeComp());
			// The newest entry in m.sticks is taken to be the stick just connected.
			Stick stick = m.sticks[m.sticks.Count - 1];
			stick.stickMaterial = si.stickMaterial;
			si.stickObj = stick.gameObject;
		}
		if(toolSelection != null) {
			foreach(ToolInfo ti in toolSelection.GetComponentsInChildren<ToolInfo>()) {
				// Every count is set to zero first, so a tool the file does not name ends at 0.
				ti.count = 0;
			}
		}
		foreach(XmlNode o in objects) {
			string type = Val(o, "type");
			if(type == "wall") {
				BuildWall(m.stateBuildWall.wallPrefab, o, m.editorObjects);
			}
			if(type == "cannon") {
				GameObject go = Instantiate(CannonSourceFor(Val(o, "feature"))) as GameObject;
				CannonObject co = go.GetComponent(typeof(CannonObject)) as CannonObject;
				co.type = Val(o, "feature");
				co.bullets = int.Parse(Val(o, "count"));
				new CmdAddLevelObject(m, co, "Add Cannon").Execute();
				// This moves the whole object so that its cannon child lands on the file's point.
				// For example, with the object at (0, 0), the child at (1, 2) and a file point of
				// (5, 5), the object moves by (4, 3).
				co.transform.position += Place(o, "x", "y") - co.cannon.transform.position;
			}
			if(type == "tool" && toolSelection != null) {
				ToolInfo ti = toolSelection.Get(Val(o, "toolType"), Val(o, "feature"));
				if(ti != null) {
					ti.count = int.Parse(Val(o, "count"));
				}
			}
		}
		if(creator != null) {
			// The editor gets the level's name and author.
			creator.levelName = Val(level, "name");
			creator.authorName = Val(level, "author");
		}
	}
}

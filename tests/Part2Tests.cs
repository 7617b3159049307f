// Tests of jobs 23-39 (level editor, scene author's tools, inventory examples), driven through the start's scenes and
// typed commands, then of the rules those jobs rest on.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using UnityEngine;
using Xunit;

public class Part2Tests : World {
	// Runs typed commands; a refused one (no such button or object) fails the test.
	void Go(string lines) {
		// Run already fails on an answer starting with "error"; this also fails on refusals that
		// come back only as text, and shows the whole answer as the failure message.
		string r = Run(lines);
		Assert.False(r.Contains("no active") || r.Contains("no object"), r);
	}

	/// <summary>
	/// The manager is looked up again on every use, so after a scene load these properties reach
	/// the new scene's objects.
	/// </summary>
	static GameManagerGrid G { get { return Find<GameManagerGrid>(); } }
	static LevelCreator LC { get { return G.GetComponent<LevelCreator>(); } }
	/// <summary>
	/// Counts only sticks whose game object is active, so a stick that is still listed but
	/// deactivated is not counted.
	/// </summary>
	static int Sticks { get { return G.sticks.Count(s => s.gameObject.active); } }
	/// <summary>
	/// Searches only under the editor's object root, so objects moved under another parent (such as
	/// the trash holder) drop out of the result.
	/// </summary>
	static T[] Edited<T>() where T : Component { return G.editorObjects.GetComponentsInChildren<T>(); }

	// A new editor with the stick group (nodes (0,0), (6,0), (3,6)) inserted.
	void EditorWithGroup() {
		// Pressing and releasing at (1,1) puts the first node at (0,0); Job25's press at (4,4)
		// gives (3,3), so in both cases the group lands one unit down and left of the pointer.
		Go("load LevelCreator\nclick StickGroupButton\npoint 1 1\npress\nrelease");
		// Later tests index nodes[0..2] as exactly these three group nodes.
		Assert.Equal(3, G.nodes.Count);
	}

	/// <summary>
	/// Saved levels are named by the level id under the persistent data path, so this text can be
	/// compared with the copy the server stores.
	/// </summary>
	static string SavedLevel() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, LC.LevelID + ".xml")); }

	[Fact]
	public void Job23_EditorOpensNewLevelOrReopensTheLastOne() {
		// With nothing chosen to reopen, the editor starts a new level whose id parses as a GUID,
		// with time stopped.
		Go("load 0\nclick Editor\nframes 1");
		Assert.Equal("LevelCreator", Application.loadedLevelName);
		Assert.True(Guid.TryParse(LC.LevelID, out _));
		Assert.Equal(0f, Time.timeScale);
		// Exiting records the level id in the player preferences; loading another scene and then
		// the editor reopens that id with its nodes, sticks and last tool mode (wall).
		Go("click StickGroupButton\npoint 1 1\npress\nrelease\nclick ToolWall\nclick Play\nclick Stop\nclick Exit");
		string id = PlayerPrefs.GetString("levelToLoadInEditor");
		Go("load 1\nload LevelCreator\nframes 2");
		Assert.Equal(id, LC.LevelID);
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(6, 0, 0), new Vector3(3, 6, 0) }, G.nodes.Select(n => n.transform.position));
		Assert.Equal(3, Sticks);
		Assert.Equal(LevelCreatorToolMode.BuildWall, G.toolMode);
	}

	[Fact]
	public void Job24_DragFromANodeBuildsANodeAndAStickOrConnects() {
		EditorWithGroup();
		// The drag from (0,0) ends at (-5,1), but the new node is expected at (-3,0), not at the
		// drop point; one new stick joins it to the start node.
		Go("click ToolNode\npoint 0 0\npress\ndrag -5 1\nrelease");
		Assert.Equal(4, G.nodes.Count);
		Assert.Equal(4, Sticks);
		Assert.Contains(G.nodes, n => n.transform.position == new Vector3(-3, 0, 0));
		// No aiming object may be left once the drag has ended.
		Assert.Null(Find<AimCylinder>());
		// Dropping near the existing node (3,6) adds no node, only one stick, so the drop connects
		// the two nodes.
		Go("point -3 0\npress\ndrag 4 7\nrelease");
		Assert.Equal(4, G.nodes.Count);
		Assert.Equal(5, Sticks);
		Node a = G.nodes.Single(n => n.transform.position == new Vector3(-3, 0, 0));
		Assert.True(NodeUtils.IsDirectlyConnected(a, G.nodes.Single(n => n.transform.position == new Vector3(3, 6, 0))));
	}

	[Fact]
	public void Rule_RefusedConnections() {
		EditorWithGroup();
		// A drag that ends where it began builds nothing; the counts checked below prove it.
		Go("click ToolNode\npoint 0 0\npress\ndrag 0 0\nrelease");
		// While the pointer is still held over a node that is already connected, exactly one
		// Sphere exists in the scene.
		Go("point 0 0\npress\ndrag 7 1");
		Assert.Single(Engine.SceneObjects, o => o.name == "Sphere");
		Go("release");
		// Connecting to (3,6), already joined to (0,0), is refused too; the undo description
		// staying "Insert group" shows refused drags record nothing.
		Go("point 0 0\npress\ndrag 4 7\nrelease");
		Assert.Equal(3, G.nodes.Count);
		Assert.Equal(3, Sticks);
		Assert.Equal("Insert group", G.GetComponent<CommandHistory>().UndoDescription);
		Assert.All(G.nodes, n => Assert.Equal(2, n.connectedSticks.Count));
		// Builds a node at (-3,0), selects its stick by its middle (-1.5,0) and deletes it,
		// leaving node 3 with no sticks.
		Go("point 0 0\npress\ndrag -5 1\nrelease\nclick ToolSelect\npoint -1.5 0\npress\nrelease\nclick ObjectDelete");
		// A drag from that node back onto itself must not build a stick from the node to itself.
		Go("click ToolNode\npoint -3 0\npress\ndrag -3 0\nrelease");
		Assert.Equal(3, Sticks);
		Assert.Empty(G.nodes[3].connectedSticks);
	}

	[Fact]
	public void Job25_StickGroupIsDraggedInFromItsButton() {
		// The group is inserted on release; pressing at (4,4) yields the same one-unit offset seen
		// with (1,1).
		Go("load LevelCreator\nclick StickGroupButton\npoint 4 4\npress\nframes 1\nrelease");
		Assert.Equal(new[] { new Vector3(3, 3, 0), new Vector3(9, 3, 0), new Vector3(6, 9, 0) }, G.nodes.Select(n => n.transform.position));
		Assert.Equal(3, Sticks);
		Assert.All(G.nodes, n => Assert.Equal(2, n.connectedSticks.Count));
		Assert.Equal("Insert group", G.GetComponent<CommandHistory>().UndoDescription);
		// One more frame clears the active state, so no tool state remains after the insert.
		Go("frames 1");
		Assert.Null(G.activeState);
	}

	[Fact]
	public void Job26_CannonsAreDraggedInMovedCountedAndDeleted() {
		// The cannon stays at the press point (-9,3) even though the pointer was dragged a unit up
		// before release.
		Go("load LevelCreator\nclick CannonClusterButton\npoint -9 3\npress\ndrag -9 4\nrelease");
		CannonObject c = Edited<CannonObject>().Single();
		Assert.Equal("CLUSTER", c.type);
		Assert.Equal(new Vector3(-9, 3, 0), c.transform.position);
		// Two plus clicks give 5, so a cluster cannon starts with 3 bullets; the label shows the
		// count as text.
		Go("click CannonPlus\nclick CannonPlus");
		Assert.Equal(5, c.bullets);
		Assert.Equal("5", Named("CannonBullets").GetComponent<UILabel>().text);
		// A move to (-14,8) is expected to place the cannon at (-15,9), not exactly at the
		// pointer.
		Go("click CannonMove\npoint -14 8\npress\nrelease");
		Assert.Equal(new Vector3(-15, 9, 0), c.transform.position);
		// A click on empty space and then on the cannon at its new place makes editing that cannon
		// the active state again.
		Go("point 10 20\npress\nrelease\npoint -15 9\npress\nrelease");
		Assert.Same(c, ((StateEditCannon)G.activeState).o);
		Go("click CannonDelete");
		Assert.Empty(Edited<CannonObject>());
		Assert.False(c.gameObject.active);
		// Undoing the deletion brings back the same cannon instance under the edited-objects root.
		Go("click Undo");
		Assert.Same(c, Edited<CannonObject>().Single());
	}

	[Fact]
	public void Rule_CountLimits() {
		// A plain cannon also starts at 3: two minus clicks reach 1, after which the minus button
		// can no longer be found, so 1 is the floor.
		Go("load LevelCreator\nclick CannonButton\npoint 0 0\npress\nrelease");
		CannonObject c = Edited<CannonObject>().Single();
		Go("click CannonMinus\nclick CannonMinus");
		Assert.Equal(1, c.bullets);
		Assert.Null(Named("CannonMinus"));
		// The count is set directly and a frame is stepped so the buttons refresh; one plus then
		// reaches the ceiling of 50, where plus disappears and minus returns.
		c.bullets = 49;
		Go("frames 1\nclick CannonPlus");
		Assert.Equal(50, c.bullets);
		Assert.Null(Named("CannonPlus"));
		Assert.NotNull(Named("CannonMinus"));
		// Tool counts follow the same scheme from 0: at 0 there is no minus button, plus then
		// minus returns to 0, and at 50 there is no plus.
		ToolInfo t = Named("CutterToolNormal").GetComponent<ToolInfo>();
		Assert.Null(Named("CutterToolNormalMinus"));
		Go("click CutterToolNormalPlus\nclick CutterToolNormalMinus");
		Assert.Equal(0, t.count);
		Assert.Null(Named("CutterToolNormalMinus"));
		t.count = 50;
		Go("frames 1");
		Assert.Null(Named("CutterToolNormalPlus"));
	}

	[Fact]
	public void Job27_WallIsDrawnBetweenTwoSnappedPoints() {
		// The ends are expected at (12,0) and (12,9) rather than the raw pointer points, and the
		// wall's y scale equals its length 9 to three decimals.
		Go("load LevelCreator\nclick ToolWall\npoint 12.4 0.6\npress\nframes 1\ndrag 11.8 8.7\nrelease\nframes 1");
		WallBlock w = Edited<WallBlock>().Single();
		Assert.Equal(new Vector3(12, 0, 0), w.fromPos);
		Assert.Equal(new Vector3(12, 9, 0), w.toPos);
		Assert.Equal(9f, w.transform.localScale.y, 3);
		Assert.Null(G.activeState);
		Assert.False(Printed("Exception"));
		Go("click Undo");
		Assert.Empty(Edited<WallBlock>());
	}

	[Fact]
	public void Job28_SelectedStickOrWallIsDeleted() {
		EditorWithGroup();
		// The wall runs from (12,0) to (12,9), so (12,4.5) below is its middle; (3,0) is the
		// middle of the base stick between (0,0) and (6,0).
		Go("click ToolWall\npoint 12 0\npress\nframes 1\ndrag 12 9\nrelease\nclick ToolSelect");
		Go("point 3 0\npress\nrelease");
		// Selecting creates an edit-object state whose edited object carries the picked stick.
		Stick s = ((StateEditObject)G.activeState).editedObject.GetComponent<Stick>();
		Go("click ObjectDelete");
		Assert.Equal(2, Sticks);
		Assert.False(s.gameObject.active);
		// Deletion also unhooks the stick from its first node's stick list, not only hides it.
		Assert.DoesNotContain(s, s.node1.connectedSticks);
		Go("point 12 4.5\npress\nrelease\nclick ObjectDelete");
		Assert.Empty(Edited<WallBlock>());
		Assert.Equal("Delete Object", G.GetComponent<CommandHistory>().UndoDescription);
	}

	[Fact]
	public void Job29_UndoTakesBackEachEditInReverseOrder() {
		Go("load LevelCreator\nframes 1");
		// With an empty history the undo sprite is disabled, the command runner finds no active
		// Undo button, and the "buttons:" line of the listing leaves Undo out.
		UISprite undo = Named("Undo").GetComponent<UISprite>();
		Assert.False(undo.enabled);
		Assert.Contains("no active button", Run("click Undo"));
		Assert.DoesNotContain(" Undo", Run("show").Split('\n').Single(l => l.StartsWith("buttons:")));
		Go("click StickGroupButton\npoint 1 1\npress\nrelease\nframes 1");
		Assert.True(undo.enabled);
		// The drag from (3,6) to (4,13) adds the node (3,12), as the round-trip test also expects,
		// giving 4 nodes and 4 sticks.
		Go("click ToolNode\npoint 3 6\npress\ndrag 4 13\nrelease");
		Go("click ToolWall\npoint 12 0\npress\nframes 1\ndrag 12 9\nrelease");
		Go("click ToolSelect\npoint 3 0\npress\nrelease\nclick ObjectDelete");
		Go("click CannonButton\npoint -9 3\npress\nrelease");
		// Each row is nodes, active sticks, walls and cannons after one more undo, undoing the
		// cannon, the stick deletion, the wall, the node drag and the group in that order.
		int[][] want = { new[] { 4, 3, 1, 0 }, new[] { 4, 4, 1, 0 }, new[] { 4, 4, 0, 0 }, new[] { 3, 3, 0, 0 }, new[] { 0, 0, 0, 0 } };
		Assert.Single(Edited<CannonObject>());
		foreach (int[] w in want) {
			Go("click Undo");
			Assert.Equal(w, new[] { G.nodes.Count, Sticks, Edited<WallBlock>().Length, Edited<CannonObject>().Length });
		}
		// A frame later the undo button is off as both sprite and collider, and no Stick component
		// exists anywhere in the scene.
		Go("frames 1");
		Assert.False(undo.enabled);
		Assert.False(undo.collider.enabled);
		Assert.Empty(G.sticks);
		Assert.Empty(FindAll<Stick>());
	}

	[Fact]
	public void Rule_CompositeUndoUnexecutesInReverseOrder() {
		EditorWithGroup();
		Node[] nodes = G.nodes.ToArray();
		Stick[] sticks = G.sticks.ToArray();
		Go("click Undo");
		Assert.Empty(G.nodes);
		Assert.Empty(G.sticks);
		// Undone nodes lose their sticks, are deactivated and moved under the trash holder, not
		// destroyed.
		Assert.All(nodes, n => { Assert.Empty(n.connectedSticks); Assert.False(n.gameObject.active); Assert.Same(G.trash.transform, n.transform.parent); });
		Assert.All(sticks, s => Assert.Same(G.trash.transform, s.transform.parent));
		// Parts added a, b, c must be unexecuted as c, b, a.
		CmdComposite c = new CmdComposite("c");
		string order = "";
		foreach (string n in new[] { "a", "b", "c" }) c.Add(new Probe(n, x => order += x));
		c.Unexecute();
		Assert.Equal("cba", order);
	}

	[Fact]
	public void Rule_UndoneEditsComeBackWhenExecutedAgain() {
		EditorWithGroup();
		Go("click ToolWall\npoint 12 0\npress\nframes 1\ndrag 12 9\nrelease");
		WallBlock wall = Edited<WallBlock>().Single();
		// The node is built outside any command and then wrapped in an add command.
		Node added = G.BuildNode(new Vector3(9, 9, 0));
		// The nodes[3] and sticks[3] read next are the node at (-3,0) and its stick created by
		// this call.
		Cmd[] cmds = { G.CreateAndConnectNodes(G.nodes[0], new Vector3(-3, 0, 0)), new CmdAddNode(G, added), new CmdAddWall(G, wall) };
		GameObject[] objects = { G.nodes[3].gameObject, G.sticks[3].gameObject, added.gameObject, wall.gameObject };
		// Each command is undone and redone once; everything must come back active and under the
		// edited-objects root.
		foreach (Cmd c in cmds) { c.Unexecute(); c.Execute(); }
		Assert.All(objects, o => { Assert.True(o.active); Assert.Same(G.editorObjects.transform, o.transform.parent); });
		// Five nodes are the three group nodes, the connected one and the added one; four sticks
		// are the group's three plus the connecting one.
		Assert.Equal((5, 4), (G.nodes.Count, Sticks));
	}

	/// <summary>
	/// Records only unexecution, logging the description passed to the base constructor.
	/// </summary>
	class Probe : Cmd {
		readonly Action<string> log;
		public Probe(string d, Action<string> log) : base(d) { this.log = log; }
		public override void Unexecute() { log(Description); }
	}

	[Fact]
	public void Job30_ToolCountsModesPanAndPause() {
		// Two plus clicks and one minus click leave the remote bomb count at 1, shown as text.
		Go("load LevelCreator\nclick BombToolRemotePlus\nclick BombToolRemotePlus\nclick BombToolRemoteMinus");
		Assert.Equal(1, Named("BombToolRemote").GetComponent<ToolInfo>().count);
		Assert.Equal("1", Named("BombToolRemoteCount").GetComponent<UILabel>().text);
		UISprite[] ind = Find<ToolSelectInd>().sprites;
		// Each tuple pairs a tool button with the one indicator sprite index that must be lit and
		// the mode it sets: select 0, node 1, wall 2.
		foreach (var m in new[] { ("ToolNode", 1, LevelCreatorToolMode.BuildNode), ("ToolWall", 2, LevelCreatorToolMode.BuildWall), ("ToolSelect", 0, LevelCreatorToolMode.Select) }) {
			Go("click " + m.Item1 + "\nframes 1");
			Assert.Equal(m.Item3, G.toolMode);
			Assert.Equal(new[] { m.Item2 }, Enumerable.Range(0, 3).Where(i => ind[i].enabled));
		}
		Vector3 cam = Camera.main.transform.position;
		// In select mode a drag across empty space pans the camera: dragging 10 to the right moves
		// it more than 3 to the left.
		Go("point 0 0\npress\ndrag 10 -5\nrelease");
		Assert.True(Camera.main.transform.position.x < cam.x - 3);
		// Pause toggles the time scale between 1 and 0; the editor starts at 0.
		Go("click Pause");
		Assert.Equal(1f, Time.timeScale);
		Go("click Pause");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void Job31_SavePlayWithTheGamesRulesAndStop() {
		EditorWithGroup();
		// Play saves first, so the name set in the settings and the three sticks can be read back
		// from the file.
		Go("click BombToolTimedPlus\nclick Settings\nset NameLabel.UILabel.text Tower\nclick Play\nframes 2");
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(SavedLevel());
		Assert.Equal("Tower", doc.SelectSingleNode("level/name").InnerText);
		Assert.Equal(3, doc.SelectNodes("//object[type='stick']").Count);
		GameManager gm = Find<GameManager>();
		Assert.Equal(3, gm.sticks.Count);
		Assert.False(G.enabled);
		Assert.False(G.editorObjects.active);
		Assert.Equal(1f, Time.timeScale);
		// The tool button picks the timed bomb, which is placed near the base stick; after
		// waiting, the level counts as completed with the score checked below.
		Go("click ToolButton\npoint 3 1\npress\nrelease\nwait 4");
		Assert.True(gm.levelCompleted);
		Assert.Equal(100f, gm.score);
		// Stop removes the game manager and the loaded level, re-enables the editor with its three
		// nodes and sticks active, stops time and swaps Stop back to Play.
		Go("click Stop\nframes 1");
		Assert.Null(Find<GameManager>());
		Assert.Equal(3, Sticks);
		Assert.True(Edited<Node>().All(n => n.gameObject.active) && Edited<Node>().Length == 3);
		Assert.Null(GameObject.Find("LoadedLevel"));
		Assert.True(G.enabled);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Named("Play"));
		Assert.Null(Named("Stop"));
	}

	[Fact]
	public void Job32_ExitNewLevelAndSettings() {
		EditorWithGroup();
		string id = LC.LevelID;
		Go("click Play\nframes 1\nclick Stop\nframes 1\nclick Settings");
		Assert.True(Named("SettingsPanel").active);
		Go("click CloseSettings");
		Assert.Null(Named("SettingsPanel"));
		// NewLevel gives a fresh id and an empty node list.
		Go("click Settings\nclick NewLevel\nframes 1");
		Assert.NotEqual(id, LC.LevelID);
		Assert.Empty(G.nodes);
		Go("click StickGroupButton\npoint 1 1\npress\nrelease\nclick Exit");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		// Exit goes to the main menu and writes the level under the id kept for reopening.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, PlayerPrefs.GetString("levelToLoadInEditor") + ".xml")));
	}

	[Fact]
	public void Job33_UploadOpensThePurchaseScreenWithoutTheFullVersion() {
		EditorWithGroup();
		// Without the full-version preference, upload opens the purchase scene and records the
		// editor as the scene to return to; Back reloads it with the level intact.
		Go("click Settings\nclick Upload");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Assert.Equal("LevelCreator", PlayerPrefs.GetString("lastScene"));
		Go("click Back\nframes 1");
		Assert.Equal("LevelCreator", Application.loadedLevelName);
		Assert.Equal(3, G.nodes.Count);
	}

	[Fact]
	public void Job33_UploadPostsTheLevelToTheServerWithTheFullVersion() {
		HttpListener server = StartServer();
		try {
			PlayerPrefs.SetString("fullversion", "1");
			EditorWithGroup();
			Go("click Settings\nset NameLabel.UILabel.text Up\nset AuthorLabel.UILabel.text Me");
			// Sending the message steps no frame, so the client component it adds can be pointed
			// at the local server before any frame runs.
			Named("Upload").SendMessage("OnClick");
			LevelClient client = G.GetComponent<LevelClient>();
			client.serverUrl = ServerUrl;
			string stored = Path.Combine(Store, LC.LevelID + ".xml");
			// Steps up to 300 frames with short sleeps until the client component is gone, giving
			// the request wall-clock time to finish.
			for (int i = 0; i < 300 && G.GetComponent<LevelClient>() != null; i++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
			Assert.Equal("LevelCreator", Application.loadedLevelName);
			// The server must hold an exact copy of the saved file, plus a text file with the name
			// and author on two lines.
			Assert.Equal(SavedLevel(), File.ReadAllText(stored));
			Assert.Equal(new[] { "Up", "Me" }, File.ReadAllLines(Path.Combine(Store, LC.LevelID + ".txt")));
			Assert.Contains("ok", Engine.Output);
		} finally {
			server.Stop();
		}
	}

	// The editor's play mode, with the stick group and a timed bomb, holds the scene author's tools.
	GameManager Playing() {
		EditorWithGroup();
		Go("click BombToolTimedPlus\nclick Play\nframes 2");
		return Find<GameManager>();
	}

	[Fact]
	public void Job34_WriteLocationsWritesEachSticksIdAndPlace() {
		GameManager gm = Playing();
		string cwd = Directory.GetCurrentDirectory();
		// The file is read from the data folder after the working directory is switched there; the
		// old directory is restored even if the command fails.
		Directory.SetCurrentDirectory(Data);
		try {
			Go("set WriteLocations.WriteLocations.writeLocations true\nframes 1");
		} finally {
			Directory.SetCurrentDirectory(cwd);
		}
		XmlDocument doc = new XmlDocument();
		doc.Load(Path.Combine(Data, "paikat.xml"));
		XmlNodeList l = doc.DocumentElement.SelectNodes("stick");
		// One stick element per stick, in the manager's order, carrying its id; the first one's x
		// is compared to three decimals.
		Assert.Equal(gm.sticks.Select(s => s._ID), l.Cast<XmlElement>().Select(e => e.GetAttribute("id")));
		Assert.Equal(gm.sticks[0].transform.position.x, float.Parse(((XmlElement)l[0]).GetAttribute("x")), 3);
	}

	[Fact]
	public void Job35_LevelCleanUpRebuildsTheManagersLists() {
		GameManager gm = Playing();
		var sticks = gm.sticks.ToList();
		var nodes = gm.nodes.ToList();
		// Both lists are emptied and one node's stick list cleared; the cleanup must rebuild all
		// three, leaving that node with two sticks like every group node.
		gm.sticks.Clear();
		gm.nodes.Clear();
		sticks[0].node1.connectedSticks.Clear();
		Go("set LevelCleanUp.LevelCleanUp.doCleanUp true\nframes 1");
		Assert.Equal(sticks.ToHashSet(), gm.sticks.ToHashSet());
		Assert.Equal(nodes.ToHashSet(), gm.nodes.ToHashSet());
		Assert.Equal(2, sticks[0].node1.connectedSticks.Count);
	}

	[Fact]
	public void Job36_MeshTestExtrudesAndCombinesTheGroundPolygons() {
		Playing();
		// The flag makes the tool print the node count, write grounds.xml under the test binaries
		// and build one child per shape plus a combined mesh of at least 3 indices × 3 shapes × 2
		// triangles.
		Go("set MeshTest.MeshTest.loadMeshes true\nframes 1");
		MeshTest m = Find<MeshTest>();
		Assert.True(Printed("Nodes 3"));
		Assert.Matches("ground mesh: [1-9][0-9]* vertices, [1-9][0-9]* triangles", Run("show"));
		Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "player", "grounds.xml")));
		Assert.Equal(3, m.shapes.transform.childCount);
		Mesh mesh = m.shapes.GetComponent<MeshFilter>().mesh;
		Assert.True(mesh.triangles.Length >= 3 * 3 * 2);
		Assert.NotNull(m.shapes.GetComponent<CombineChildren>());
	}

	[Fact]
	public void Job37_IndicatorsLayOutTheirDotsOrFollowTheirTarget() {
		EditorWithGroup();
		Go("click BombToolTimedPlus\nclick BombToolRemotePlus\nclick Play\nframes 2");
		// Places the timed bomb near the base stick and the remote one at (9,9) before the
		// indicators are looked up.
		Go("click ToolButton:1\npoint 3 1\npress\nrelease\nclick ToolButton:2\npoint 9 9\npress\nrelease");
		RadiusInd r = Find<RadiusInd>();
		int dots = r.transform.childCount;
		// The flag adds one more set of NrOfPoints dots on top of those already there.
		Go("set RadiusInd.RadiusInd.createInEditor true\nframes 1");
		Assert.Equal(dots + r.NrOfPoints, r.transform.childCount);
		Assert.Contains("dots " + (dots + r.NrOfPoints), Run("show"));
		// Moving the indicator off its target is undone within one frame, since it follows the
		// target.
		r.transform.position += Vector3.right;
		Go("frames 1");
		Assert.Equal(r.target.position, r.transform.position);
		IndDistance d = Find<IndDistance>();
		GameObject old = d.circle;
		Go("set IndDistance.IndDistance.createInEditor true\nframes 1");
		// The old circle is destroyed and replaced; a destroyed Unity object compares equal to
		// null.
		Assert.True(old == null);
		Assert.Equal(d.NrOfPoints, d.circle.transform.childCount);
		Assert.Same(d.transform, d.circle.transform.parent);
		d.transform.position += Vector3.right;
		Go("frames 1");
		Assert.Equal(d.target.position, d.transform.position);
	}

	/// <summary>
	/// Counts the notifications delivered to its game object under this method name.
	/// </summary>
	class Heard : MonoBehaviour {
		public int n;
		void OnNodesConnected(NotificationCenter.Notification note) { n++; }
	}

	[Fact]
	public void Job38_BookKeepingObservesNodesConnected() {
		Go("load LevelCreator");
		Heard h = Find<BookKeeping>().gameObject.AddComponent<Heard>();
		// Posting by name reaches a component added to the bookkeeping object, so that object
		// observes this notification.
		NotificationCenter.DefaultCenter.PostNotification(G, "OnNodesConnected");
		Assert.Equal(1, h.n);
	}

	[Fact]
	public void Job39_InventoryExamples() {
		// The example starts with a sword and armor equipped; the equipping component is gone
		// after a frame, and a clone of the sword model sits on the weapon point.
		Go("load Inventory\nframes 1");
		UILabel weapon = Named("WeaponSlotItem").GetComponent<UILabel>();
		Assert.EndsWith(" Sword", weapon.text);
		Assert.EndsWith(" Armor", Named("BodySlotItem").GetComponent<UILabel>().text);
		Assert.Null(Find<EquipItems>());
		Transform point = Named("WeaponPoint").transform;
		Transform model = point.Cast<Transform>().Single();
		Assert.Equal(("SwordModel(Clone)", point.position), (model.name, model.position));
		InvEquipment eq = Find<InvEquipment>();
		InvGameItem sword = eq.GetItem(InvBaseItem.Slot.Weapon);
		Assert.InRange(sword.itemLevel, 1, 10);
		// Clicking the weapon slot, then bag slot 1, moves the sword into the bag: the slot, its
		// model and its label empty; clicking back restores it.
		Go("click WeaponSlot\nclick BagSlot1\nframes 1");
		Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal(0, point.childCount);
		Assert.Equal("", weapon.text);
		Assert.Same(sword, Find<UIItemStorage>().GetItem(1));
		Assert.Contains("[BagSlot1Item: " + sword.name + "]", Run("show"));
		Go("click BagSlot1\nclick WeaponSlot");
		Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));
		// With the random seed 1 set by the base class, twenty random equips are expected to fill
		// the shield and boots slots.
		for (int i = 0; i < 20; i++) Go("click EquipRandom");
		Go("frames 1");
		Assert.NotNull(eq.GetItem(InvBaseItem.Slot.Shield));
		Assert.Equal("ShieldModel(Clone)", Named("ShieldPoint").transform.Cast<Transform>().Single().name);
		Assert.Equal(1, Named("BootsPoint").transform.childCount);
	}

	[Fact]
	public void Rule_WriteLevelAndLoadLevelRoundTrip() {
		EditorWithGroup();
		Go("click ToolNode\npoint 3 6\npress\ndrag 4 13\nrelease\nclick ToolWall\npoint -12 0\npress\nframes 1\ndrag -12 12\nrelease");
		Go("click ToolSelect\nclick CannonFloorButton\npoint 15 3\npress\nrelease\nclick CannonPlus\nclick BombToolInstantPlus\nclick BombToolInstantPlus");
		// A stick with a missing end, or with both ends on one node, is left out of the file.
		foreach (Node end in new Node[] { null, G.nodes[1] }) { Stick s = G.CreateStick().GetComponent<Stick>(); s.node1 = G.nodes[1]; s.node2 = end; G.sticks.Add(s); }
		// Exiting saves the level; loading the editor again reads it back.
		Go("click Settings\nset NameLabel.UILabel.text Round\nset AuthorLabel.UILabel.text Trip\nclick Exit\nload LevelCreator");
		// Node (3,12) comes from the drag to (4,13); the two broken sticks are not restored, so
		// four sticks remain.
		Assert.Equal(new[] { "0,0", "6,0", "3,6", "3,12" }, G.nodes.Select(n => n.transform.position.x + "," + n.transform.position.y));
		Assert.Equal(4, Sticks);
		WallBlock w = Edited<WallBlock>().Single();
		Assert.Equal(new[] { new Vector3(-12, 0, 0), new Vector3(-12, 12, 0) }, new[] { w.fromPos, w.toPos });
		CannonObject c = Edited<CannonObject>().Single();
		// The floor cannon had one plus over its start of 3, so it has 4 bullets; the position is
		// read from its cannon child.
		Assert.Equal(("FLOOR", 4, new Vector3(15, 3, 0)), (c.type, c.bullets, c.cannon.transform.position));
		Assert.Equal(2, Named("BombToolInstant").GetComponent<ToolInfo>().count);
		Assert.Equal(("Round", "Trip"), (LC.nameLabel.text, LC.authorLabel.text));
		Go("click Play\nframes 2");
		GameManager gm = Find<GameManager>();
		// In play the same data reach the game: the name, four sticks and nodes, the bomb count 2
		// and the cannon's 4 bullets.
		Assert.Equal(("Round", 4, 4, 70f), (gm.levelName, gm.sticks.Count, gm.nodes.Count, gm.limit));
		Assert.Equal(2, Find<ToolButton>().toolInfo.count);
		Assert.Equal(4, Find<Cannon>().availBullets);
	}
}

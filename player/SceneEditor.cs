// The start: the LevelCreator scene (the level editor), built in code and wired as the editor would have wired it.
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Builds the level editor scene: a camera with pan limits, a full-screen touch trigger, a
/// GameManagerGrid root carrying LevelCreator and CommandHistory, and the editor's state templates.
/// The editor UI is laid out under the UI root from a private copy of the tool catalogue, with
/// creator, mode, undo and settings buttons, most of them sending their message to the root. A
/// separate play-mode branch, switched off at the end, holds a GameManager wired like a play scene.
/// A second LevelRead turns a level into editor objects, and Describe reads the built editor back
/// as one line for Commands.Show.
/// </summary>
public static class SceneEditor {
	public static void Build() {
		Prefabs P = Prefabs.Get();
		Camera cam = Cam("Main Camera", "MainCamera", 0, 9, 24);
		CameraLimits lim = cam.gameObject.Add<CameraLimits>();
		lim.min = new Vector3(-40, -20, 0); lim.max = new Vector3(40, 40, 0);
		GameObject ui = Scenes.UIRoot();
		// UICamera is found by tag, so this lookup has to come after Scenes.UIRoot; with no such
		// object, GetComponent would be called on null.
		Camera uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		BoxCollider touch = Box(Obj("TouchCollider", null, 0, 0, 5).Tagged("touchcollider"), 4000, 4000, 0.1f, true);
		GameObject bg = Obj("Background", null, 0, 9, 40);
		Sprite("sky", bg, "bg_sky");

		GameObject root = Obj("GameManagerGrid");
		GameManagerGrid g = root.Add<GameManagerGrid>();
		LevelCreator lc = root.Add<LevelCreator>();
		root.Add<CommandHistory>();
		BuildManager bm = Scenes.Builder(null);
		g.buildManager = bm; g.nodePrefab = bm.NodeSource; g.stickPrefab = bm.StickSource;
		g.cam = cam; g.UICamera = uiCam; g.touchCollider = touch;
		g.editorObjects = Obj("EditorObjects");
		g.trash = Obj("Trash");
		lc.cam = cam; lc.touchCollider = touch; lc.manager = g; lc.background = bg;
		Obj<BookKeeping>("BookKeeping");

		AimCylinder aim = Obj<AimCylinder>("AimCylinder");
		aim.gameManager = g; aim.maxLength = 30;
		aim.targetPosition = Obj("TargetPosition", aim.gameObject).transform;
		aim.indicator = Sprite("indicator", aim.gameObject, "aim").gameObject;
		g.aimCylinder = aim; g.aimCyl = aim.gameObject;
		// Switched off only after all its references are set, so the fields stay filled while it
		// is hidden.
		aim.gameObject.SetActiveRecursively(false);

		// The state templates.
		StateEditObject seo = Obj<StateEditObject>("StateEditObject");
		seo.objectUI = Obj<ObjectUI>("ObjectUI", seo.gameObject);
		Btn("ObjectDelete", seo.objectUI.gameObject, 0, -60, seo.objectUI.gameObject, "DeleteClick");
		g.stateEditObject = seo;
		g.stateGroupObject = Obj<StateGroupObject>("StateGroupObject");
		StateEditCannon sec = Obj<StateEditCannon>("StateEditCannon");
		sec.cannonui = Obj<CannonUI>("CannonUI", sec.gameObject);
		CountControl cc = sec.cannonui.cc = Obj<CountControl>("CountControl", sec.cannonui.gameObject);
		cc.text = Label("CannonBullets", cc.gameObject, 0, 40);
		cc.plusBtn = Btn("CannonPlus", cc.gameObject, 60, 0, cc.gameObject, "PlusClicked");
		cc.minusBtn = Btn("CannonMinus", cc.gameObject, -60, 0, cc.gameObject, "MinusClicked");
		Btn("CannonDelete", sec.cannonui.gameObject, 0, -60, sec.cannonui.gameObject, "DeleteClick");
		Btn("CannonMove", sec.cannonui.gameObject, 90, -60, sec.cannonui.gameObject, "MovePress");
		g.stateEditCannon = sec;
		StateBuildWall sbw = Obj<StateBuildWall>("StateBuildWall");
		sbw.wallPrefab = P.wall;
		sbw.handle1 = Sprite("Handle1", sbw.gameObject, "handle").gameObject;
		sbw.handle2 = Sprite("Handle2", sbw.gameObject, "handle").gameObject;
		g.stateBuildWall = sbw;
		g.statePanZoom = Obj<StatePanZoom>("StatePanZoom");
		g.statePanZoom.gameObject.Add<StateEditorPanZoom>();
		// All five state objects are marked as templates only here, after each has its children.
		foreach (Component s in new Component[] { seo, g.stateGroupObject, sec, sbw, g.statePanZoom }) Asset(s.gameObject);

		// The editor's UI: tool catalogue (it stays on in play: PlayLevel writes its counts after disableInPlayMode),
		// creator tool buttons, tool modes, undo, exit, settings, pause.
		GameObject ed = Obj("EditorUI", ui);
		// A copy, so the buttons and counts added below go onto this scene's object and not onto
		// the shared catalogue from Prefabs; the copy's name is reset from its (Clone) form.
		GameObject cat = (GameObject)Object.Instantiate(P.catalogue.gameObject);
		cat.name = "ToolSelection";
		cat.transform.parent = ui.transform;
		cat.transform.localPosition = new Vector3(420, 250, 0);
		int k = 0;
		foreach (ToolInfo ti in cat.GetComponentsInChildren<ToolInfo>()) {
			GameObject it = ti.gameObject;
			// Tools stack downward 80 units apart in child order, so the five catalogue entries
			// sit at y 0, -80, -160, -240 and -320; BombToolTimed gets the icon iconBombToolTimed.
			it.transform.localPosition = new Vector3(0, -80 * k++, 0);
			it.Add<ToolSelectionButton>().toolInfo = ti;
			Sprite("Icon", it, "icon" + it.name, 0, 30);
			CountControl c = it.Add<CountControl>();
			c.target = it;
			c.text = Label(it.name + "Count", it, 0, 0);
			// Plus and minus send to the catalogue copy rather than to the tool, and go through
			// Button directly for their 40 by 40 size.
			c.plusBtn = Button(it.name + "Plus", it, 50, 0, cat, "PlusClicked", 40, 40);
			c.minusBtn = Button(it.name + "Minus", it, -50, 0, cat, "MinusClicked", 40, 40);
		}
		lc.toolselection = cat;
		GroupedObject grp = Obj<GroupedObject>("StickGroup");
		// Three corners of a triangle, with p3 repeating (0, 0) to close it.
		grp.stickPos = new[] { new Vector2(0, 0), new Vector2(6, 0), new Vector2(3, 6), new Vector2(0, 0) }
			.Select((p, i) => Obj("p" + i, grp.gameObject, p.x, p.y).transform).ToArray();
		Sprite("sprite", grp.gameObject, "stickgroup");
		Asset(grp.gameObject);
		GameObject[] cannons = { EdCannon("Cannon", "NORMAL"), EdCannon("CannonFloor", "FLOOR"), EdCannon("CannonCluster", "CLUSTER") };
		GameObject[] targets = { grp.gameObject, cannons[0], cannons[1], cannons[2] };
		// Creator buttons run left to right from x -300 in steps of 100, for the group and then
		// the three cannon kinds, each named after its target, as in StickGroupButton.
		for (int i = 0; i < 4; i++)
			Btn(targets[i].name + "Button", ed, -300 + 100 * i, -340, root, "ToolButtonDown").Add<CreatorToolButton>().Target = targets[i];
		string[] modes = { "ToolSelect", "ToolNode", "ToolWall" };
		ToolSelectInd ind = Obj<ToolSelectInd>("ToolSelectInd", ed);
		ind.manager = g;
		ind.sprites = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			// Each mode button sends its own message, such as ToolSelectClicked, and gets an
			// indicator sprite 60 units to its right at the same height.
			Btn(modes[i], ed, -460, 250 - 80 * i, root, modes[i] + "Clicked");
			ind.sprites[i] = Sprite("Ind" + modes[i], ind.gameObject, "selected", -400, 250 - 80 * i);
		}
		GameObject undo = Btn("Undo", ed, -260, 340, root, "UndoClicked");
		// A UISprite on the button object itself, besides the Background child that Btn already
		// made.
		undo.Add<UISprite>().spriteName = "btn_undo";
		undo.Add<UndoButton>();
		Btn("Exit", ed, -460, 340, root, "ExitClicked");
		Btn("Settings", ed, -360, 340, root, "SettingsClicked");
		Btn("Pause", ed, 460, 340, root, "PausePressed");
		// Play and Stop share one spot and hang from ui directly, outside EditorUI.
		lc.btnPlay = Btn("Play", ui, 360, 340, root, "PlayLevel");
		lc.btnStop = Btn("Stop", ui, 360, 340, root, "StopPlay");

		GameObject set = g.settingsUI = Obj("SettingsPanel", ui);
		Sprite("panel", set, "panel");
		lc.nameLabel = Label("NameLabel", set, 0, 100);
		lc.authorLabel = Label("AuthorLabel", set, 0, 40);
		Btn("Upload", set, -120, -60, root, "UploadClicked");
		Btn("NewLevel", set, 0, -60, root, "NewLevelClicked");
		Btn("CloseSettings", set, 120, -60, root, "CloseSettingsClicked");
		set.SetActiveRecursively(false);

		// Play mode: a GameManager with its LevelRead and HUD, as the play scenes have.
		GameObject play = g.playModeObjects = Obj("PlayModeObjects");
		GameObject gmo = Obj("GameManager", play);
		LevelRead lr = lc.levelReader = gmo.Add<LevelRead>();
		GameManager gm = Scenes.Manager(gmo, cam, uiCam, touch);
		gm.levelLoaded = false;
		GameObject hud = Obj("HUD", play, 0, Scenes.UIY);
		hud.Add<UIAnchor>();
		gm.scoreView = Label("Score", hud, 0, 300, "0%");
		gm.levelnameLabel = Label("LevelName", hud, 0, 150);
		gm.perfectLabel = Label("Perfect", hud, 0, 60, "PERFECT!");
		ToolPanel tp = gm.toolPanel = Scenes.Tools(hud, -450, -250, gmo);
		Scenes.PlayForm(lr, gm, tp, bm);
		// The editor's play reader breaks joints at 30, where Scenes.Level uses 2.
		lr.breakforce = 30; lr.breaktorque = 30;
		SceneTools.AddTo(gmo, gm);
		play.SetActiveRecursively(false);
		// HUD is what editor mode switches off and EditorUI is what play mode switches off; the
		// play branch itself was deactivated just above.
		lc.disableInEditorMode = new[] { hud };
		lc.disableInPlayMode = new[] { ed };

		LevelRead er = lc.levelReaderToEditor = Obj<LevelRead>("EditorLevelRead");
		er.levelEditorManager = g; er.buildManager = bm; er.creator = lc; er.toolPanel = tp; er.wallPrefab = P.wall;
		er.toolSelection = cat.GetComponent<ToolSelection>();
		// Unlike PlayForm, this reader builds with the editor cannon templates and the catalogue
		// copy.
		er.CannonSource = cannons[0]; er.CannonFloorSource = cannons[1]; er.CannonClusterSource = cannons[2];
	}

	static GameObject Btn(string name, GameObject parent, float x, float y, GameObject target, string fn) {
		return Button(name, parent, x, y, target, fn, 80, 50);
	}

	// An editor cannon: what the editor moves and counts (CannonObject), holding the cannon it writes.
	static GameObject EdCannon(string name, string type) {
		CannonObject co = Obj<CannonObject>(name);
		co.type = type;
		// Each editor cannon starts with 3 bullets and a sphere of radius 1.5, the same radius as
		// the game's cannon templates.
		co.bullets = 3;
		Sphere(co.gameObject, 1.5f);
		co.cannon = Obj<Cannon>("Barrel", co.gameObject);
		Sprite("sprite", co.cannon.gameObject, "cannon");
		return Asset(co.gameObject);
	}

	// The editor's state for show: tool mode, what is built, and what undo would undo.
	public static string Describe() {
		// Returns null when no editor is loaded; StringBuilder.Append adds nothing for null, so
		// Show then prints no editor line.
		GameManagerGrid g = Object.FindObjectOfType(typeof(GameManagerGrid)) as GameManagerGrid;
		if (g == null) return null;
		LevelCreator lc = g.GetComponent<LevelCreator>();
		// Only active sticks are counted, and cannons are listed by their barrel's world position,
		// as in NORMAL x3 at 4,2.
		return string.Format("editor: level {0} \"{1}\" mode {2}  nodes {3}  sticks {4}  walls {5}  cannons {6}  undo: {7}\n", lc.LevelID, lc.nameLabel.text,
			g.toolMode, g.nodes.Count, g.sticks.Count(s => s.gameObject.active), g.editorObjects.GetComponentsInChildren<WallBlock>().Length,
			string.Join(",", g.editorObjects.GetComponentsInChildren<CannonObject>().Select(c => c.type + " x" + c.bullets + " at " + c.cannon.transform.position.x + "," + c.cannon.transform.position.y)),
			g.GetComponent<CommandHistory>().UndoDescription);
	}
}

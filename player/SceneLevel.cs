// The start: a level scene (1 to 10, and the custom level's scene), built as the editor left it.
using System.IO;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes {
	// A GameManager on go, wired to the cameras, the touch collider and the game's state templates.
	public static GameManager Manager(GameObject go, Camera cam, Camera uiCam, Collider touch) {
		// The state fields point at the shared Prefabs templates, so every scene's GameManager is
		// wired to the same objects.
		Prefabs P = Prefabs.Get();
		GameManager gm = go.Add<GameManager>();
		gm.cam = cam; gm.UICamera = uiCam; gm.touchCollider = touch;
		gm.stateInsertBomb = P.stateInsertBomb; gm.statePanZoom = P.statePanZoom; gm.stateCutter = P.stateCutter;
		gm.stateInsertBallbreaker = P.stateInsertBallbreaker; gm.stateShootCannon = P.stateShootCannon;
		return gm;
	}

	// The tool bar, with its tool and detonate button templates; tool clicks go to the GameManager gm.
	public static ToolPanel Tools(GameObject parent, float x, float y, GameObject gm) {
		ToolPanel tp = Obj<ToolPanel>("ToolPanel", parent, x, y);
		tp.gameObject.Add<UIGrid>().cellWidth = 100;
		// The tool button template is built at the scene root and marked as an asset; its sprite
		// field is the Background sprite that Button made as its child.
		GameObject tb = Button("ToolButton", null, 0, 0, gm, "ToolSelected", 90, 90);
		ToolButton t = tb.Add<ToolButton>();
		t.sprite = tb.GetComponentInChildren<UISprite>();
		t.countLabel = Label("Count", tb, 30, -30);
		tp.toolBtnTemplate = Asset(tb);
		GameObject det = Obj("ButtonDetonate");
		// The detonate template wraps a Button whose Detonate message goes back to that wrapper.
		det.Add<ButtonDetonate>().btn = Button("Detonate", det, 0, 0, det, "Detonate", 90, 90);
		tp.detonateBtnTemplate = Asset(det);
		return tp;
	}

	public static BuildManager Builder(GameObject parent) {
		Prefabs P = Prefabs.Get();
		BuildManager bm = Obj<BuildManager>("BuildManager", parent);
		bm.woodConstruct = P.wood; bm.ironConstruct = P.iron; bm.stoneConstruct = P.stone;
		// Wood is the construct active at the start.
		bm.activeConstruct = P.wood;
		return bm;
	}

	// A LevelRead that loads a level in play form for gm.
	public static LevelRead PlayForm(LevelRead lr, GameManager gm, ToolPanel tp, BuildManager bm) {
		Prefabs P = Prefabs.Get();
		// Play form builds with the game's cannon templates and uses the shared catalogue itself,
		// not a copy.
		lr.CannonSource = P.cannon; lr.CannonFloorSource = P.cannonFloor; lr.CannonClusterSource = P.cannonCluster;
		lr.gameManager = gm; lr.toolPanel = tp; lr.toolSelection = P.catalogue; lr.buildManager = bm; lr.wallPrefab = P.wall;
		return lr;
	}

	// Builds level n's scene (n 0: no level file, for CustomLevel) and returns its LevelRead.
	static LevelRead Level(int n) {
		Prefabs P = Prefabs.Get();
		Camera cam = Cam("MainCamera", "MainCamera", 3, 8, 16);
		cam.gameObject.Add<Animation>().Play("intro");
		CameraLimits lim = cam.gameObject.Add<CameraLimits>();
		Obj("CameraDrive").Add<CameraDrive>();
		GameObject ui = UIRoot();
		Camera uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		// Tagged before the GameManager is built, since that call finds the collider again by this
		// tag.
		Box(Obj("TouchCollider").Tagged("touchcollider"), 4000, 4000, 0.1f, true);
		// The ground spans y -5 to -1, and the water trigger below it spans y -17 to -7.
		Box(Obj("Ground", null, 0, -3).Tagged("ground"), 200, 4);
		Box(Obj("Water", null, 0, -12).Tagged("water"), 200, 10, 4, true).gameObject.Add<Water>();
		GameObject bg = Obj("Background", null, 0, 8, 40);
		bg.Add<OffsetFollow>().offset = new Vector3(0.5f, 0.5f, 0);
		Sprite("sky", bg, "bg_sky");
		SinPositionY cloud = Obj<SinPositionY>("Cloud", null, -10, 25, 30);
		cloud.amplitude = 1; cloud.frequency = 0.1f;

		// Level holds the GameManager, the BuildManager, the LevelRead and any per-level script.
		GameObject level = Obj("Level");
		GameManager gm = Manager(Obj("GameManager", level), cam, uiCam, GameObject.FindGameObjectWithTag("touchcollider").collider);
		gm.scoreView = Label("Score", ui, 0, 340, "0%");
		gm.levelnameLabel = Label("LevelName", ui, 0, 150);
		gm.perfectLabel = Label("Perfect", ui, 0, 60, "PERFECT!");
		gm.buttonsPanel = Obj("Buttons", ui);
		// Next starts scaled to zero, so Commands treats it as not hittable and leaves it out of
		// Show's buttons until something scales it up.
		gm.buttonNext = Button("Next", gm.buttonsPanel, 420, -330, gm.gameObject, "NextPressed").Scaled(0, 0, 0);
		gm.buttonReplay = Button("Replay", gm.buttonsPanel, 380, 340, gm.gameObject, "ReplayPressed");
		gm.buttonMenu = Button("Menu", gm.buttonsPanel, 460, 340, gm.gameObject, "MenuPressed");
		gm.guide = Obj<Guide>("Guide", ui, 0, 250);
		gm.guide.label = Label("Text", gm.guide.gameObject, 0, 0);
		gm.guide.panel = gm.guide.gameObject.Add<UIPanel>();
		HUDManager hud = Obj<HUDManager>("HUDManager", ui);
		hud.gameManager = gm; hud.btnNext = gm.buttonNext; hud.btnReplay = gm.buttonReplay; hud.btnMenu = gm.buttonMenu;
		for (int i = 1; i <= 3; i++) {
			// The stars go at x -80, 0 and 80 for i 1 to 3.
			Star s = Obj<Star>("Star" + i, ui, -80 + 80 * i - 80, 280);
			s.sprite = Sprite("sprite", s.gameObject, "star");
			s.gameManager = gm; s.starIndex = i; s.blingSound = Clip("bling");
		}

		ToolPanel tp = Tools(ui, -450, -330, gm.gameObject);

		BuildManager bm = Builder(level);
		LevelRead lr = PlayForm(Obj<LevelRead>("LevelRead", level), gm, tp, bm);
		// Play scenes break joints at force and torque 2, against 30 in the editor's play mode.
		lr.factor = 1; lr.reverse = false; lr.normalizeNode = false;
		lr.breakforce = 2; lr.breaktorque = 2;

		EffectManager em = Obj<EffectManager>("EffectManager");
		em.spawnSystem = em.gameObject.Add<CFX_SpawnSystem>();
		em.stickStickCollide = P.stickCollide; em.splashEffect = P.splash;
		em.bombTimedExplosion = P.explosion; em.bombRemoteExplosion = P.remoteExplosion;
		em.fireNodeExplosionGroundEffect = P.fireGround; em.fireNodeExplosionEffect = P.fireExplosion;
		em.weakNodeDestructEffect = P.weakDestruct; em.bombCutStickEffect = P.cutStick;
		em.metalNodeCollisions = new[] { Clip("metal_hit1"), Clip("metal_hit2") };
		em.woodCollisions = new[] { Clip("wood_hit1"), Clip("wood_hit2") };
		em.stoneCollisions = new[] { Clip("stone_hit1"), Clip("stone_hit2") };
		em.explosionSounds = new[] { Clip("explosion"), Clip("fire_explosion") };
		em.bombCutWoodStickSound = Clip("bomb_cut_wood");
		em.cannonShoot = Clip("cannon_shoot");

		HelperGuy guy = Obj<HelperGuy>("HelperGuy", null, -12, 0);
		guy.sprite = Obj("sprite", guy.gameObject);
		guy.sprite.Add<Animation>();
		Obj("HelperShadow", null, -12, -1).Add<SimpleFollow>().target = guy.transform;
		guy.speechBubble = Bubble("HelperBubble", ui, "Boom!");
		// The helper's bubble starts hidden; the name tag below follows TagPoint, 4 units above
		// the helper, from the world camera to the UI camera.
		guy.speechBubble.gameObject.SetActiveRecursively(false);
		Follow2Dcam f = Label("HelperTag", ui, 0, 0, "Helper").gameObject.Add<Follow2Dcam>();
		f.worldCam = cam; f.UICam = uiCam; f.worldPosition = Obj("TagPoint", guy.gameObject, 0, 4).transform;

		// Only levels 1 to 3 get a scripted object; levels 1 and 2 also get their bubbles and
		// arrows wired.
		if (n == 1) {
			lev_wickerman w = Obj<lev_wickerman>("lev_wickerman", level);
			w.gameManager = gm;
			w.welcome = Bubble("welcome", ui, "Welcome, demolition expert!");
			w.selectTool = Bubble("selectTool", ui, "Select a bomb from the tools");
			w.place1BombHere = Bubble("place1BombHere", ui, "Place the bomb here");
			w.place2BombHere = Bubble("place2BombHere", ui, "Now place the second bomb here");
			w.finishFail = Bubble("finishFail", ui, "Not quite. Try again!");
			w.finishPerfect = Bubble("finishPerfect", ui, "Perfect demolition!");
			w.finishOk = Bubble("finishOk", ui, "Well done!");
			w.nextArrow = Arrow("nextArrow", ui, 420, -250);
			w.replayArrow = Arrow("replayArrow", ui, 380, 280);
			w.levelmenuArrow = Arrow("levelmenuArrow", ui, 460, 280);
			w.selectToolArrow = Arrow("selectToolArrow", ui, -450, -250);
			// These two arrows are placed in the world, not the UI, so Arrow gives them an
			// amplitude of 0.5 instead of 10.
			w.bombhereArrow1 = Arrow("bombhereArrow1", null, 3, 9);
			w.bombhereArrow2 = Arrow("bombhereArrow2", null, 3, 3);
			w.demolPercent = Label("demolPercent", ui, 0, 300, "demolition %").gameObject;
		}
		if (n == 2) {
			lev_cake c = Obj<lev_cake>("lev_cake", level);
			c.gameManager = gm;
			c.lookslikeBubble = Bubble("lookslikeBubble", ui, "Looks like a cake. Blow it up!");
			c.placeSeveral = Bubble("placeSeveral", ui, "Place several bombs, then detonate");
			c.detonateArrow = Arrow("detonateArrow", ui, -350, -250);
			c.selectToolArrow = Arrow("selectToolArrow", ui, -450, -250);
		}
		if (n == 3) Obj<lev_eiffel>("lev_eiffel", level);

		if (n > 0) {
			// The level file is read whole into a TextAsset and loaded at once, so the nodes and
			// cannons it creates exist for the framing below.
			lr.xmlFile = new TextAsset(File.ReadAllText(LevelFile(n)));
			lr.LoadLevel();
		} else gm.levelLoaded = false;
		// The view and its limits around what the level holds.
		Vector3[] ps = gm.nodes.Select(x => x.transform.position).Concat(Object.FindObjectsOfType(typeof(Cannon)).Select(x => ((Cannon)x).transform.position)).ToArray();
		// The camera is centred on the box around all points, raised 2, with a size of half the
		// height plus 6 or half the width over 1.333 plus 4, whichever is larger. For x -4 to 10
		// and y 0 to 12, that gives (3, 8) and max(12, about 9.25) = 12. With no points, the
		// camera keeps (3, 8) and size 16.
		if (ps.Length > 0) {
			float x0 = ps.Min(p => p.x), x1 = ps.Max(p => p.x), y0 = ps.Min(p => p.y), y1 = ps.Max(p => p.y);
			cam.transform.position = new Vector3((x0 + x1) / 2, (y0 + y1) / 2 + 2, -100);
			cam.orthographicSize = Mathf.Max((y1 - y0) / 2 + 6, (x1 - x0) / 2 / 1.333f + 4);
		}
		// The limits allow 20 units each way in x and 10 in y around the final camera position.
		lim.min = cam.transform.position - new Vector3(20, 10, 0);
		lim.max = cam.transform.position + new Vector3(20, 10, 0);
		return lr;
	}

	/// <summary>
	/// Bubbles sit 200 above the UI centre, with a speech_bubble sprite under a Text label that
	/// holds the given line.
	/// </summary>
	static SpeechBubble Bubble(string name, GameObject ui, string text) {
		SpeechBubble b = Obj<SpeechBubble>(name, ui, 0, 200);
		Sprite("bubble", b.gameObject, "speech_bubble");
		b.label = Label("Text", b.gameObject, 0, 0, text);
		return b;
	}

	static GameObject Arrow(string name, GameObject parent, float x, float y) {
		GameObject a = Obj(name, parent, x, y);
		Sprite("sprite", a, "arrow");
		SinPosition s = a.Add<SinPosition>();
		s.amplitude = parent == null ? 0.5f : 10; s.frequency = 1;
		return a;
	}
}

// Tests of jobs 1-22 (menu, purchase screen, playing the levels) through the start's scenes and typed commands.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Part1Tests : World {
	const string Plant = "click ToolButton; tap ";
	static float Scale(string name) { return Named(name).transform.localScale.x; }
	static bool Active(string name) { return Named(name) != null; }
	void Shoot(float x, float y) { Run("point -18 3; press; drag " + x + " " + y + "; release"); }

	// Job 1: the menu shows each level's name, best score and stars, locks the tenth level and restores the view.
	[Fact]
	public void Job01_MenuShowsSavedScoresStarsLocksAndView() {
		File.WriteAllText(Path.Combine(Data, "playinfos.xml"), "<ps><p><levelId>Easy as Cake</levelId><score>85</score>"
			+ "<starLimit1>80</starLimit1><starLimit2>100</starLimit2><time>3</time></p></ps>");
		PlayerPrefs.SetFloat("menu1camPosX", 120);
		Load("mainmenu");
		LevelButton[] b = FindAll<LevelButton>().OrderBy(x => x.levelNo).ToArray();
		Assert.Equal(10, b.Length);
		Assert.Equal("The Wicker Man", b[0].nameLabel.text);
		Assert.False(b[0].scoreLabel.enabled);
		Assert.Equal("85%", b[1].scoreLabel.text);
		Assert.Equal(new[] { true, true, false }, b[1].stars.Select(s => s.enabled));
		Assert.All(b.Take(9), x => Assert.False(x.locked));
		Assert.True(b[9].locked);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 }, b.Select(x => x.GetComponentsInChildren<UISprite>().Count(s => s.spriteName == "tex_lock" && s.enabled)));
		Assert.Equal(120, Named("ViewCamera").transform.localPosition.x);
		Assert.Contains("[2 Easy as Cake 85% **]", Run("show"));
		Run("point 0 0; press; drag -100 0; release");
		float x = Named("ViewCamera").transform.localPosition.x;
		Assert.True(x > 200);
		Assert.Contains("view: ViewCamera(" + x.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture), Run("show"));
		Run("click Level3");
		Assert.Equal(x, PlayerPrefs.GetFloat("menu1camPosX"));
	}

	// Job 2: an unlocked button opens its level, a locked one the purchase screen; unlock and editor buttons.
	[Fact]
	public void Job02_LevelButtonsOpenLevelsOrPurchaseScreen() {
		Load("mainmenu");
		Run("click Level7");
		Assert.Equal(7, Application.loadedLevel);
		Load("mainmenu");
		Run("click Level10");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Load("mainmenu");
		Run("click Unlock");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Load("mainmenu");
		Run("click Editor");
		Assert.Equal("LevelCreator", Application.loadedLevelName);
	}

	// Job 3: level scenes beyond index 9 open the purchase screen; no key is ever made by playing or purchasing.
	[Fact]
	public void Job03_LicenceCheckStaysInForce() {
		Load("5");
		Assert.Equal(5, Application.loadedLevel);
		Load("10");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Run("click Purchase; frames 5");
		Load("level10");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Load("CustomLevel");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		Assert.False(EntryPoint.fullversion);
		Assert.False(PlayerPrefs.HasKey("fullversion"));
		Load("1");
		Assert.StartsWith("can't set", Run("set LevelRead.LevelRead.loadFromFile true"));
	}

	// Job 4: the purchase screen inits billing, asks for the unlock product (unpaid) and goes back to lastScene once.
	[Fact]
	public void Job04_PurchaseScreen() {
		PlayerPrefs.SetString("lastScene", "level3");
		Load("InAppGooglePlay");
		Assert.True(Printed("billing: init"));
		Run("click Purchase");
		Assert.True(Printed("billing: purchase "));
		Assert.False(EntryPoint.fullversion);
		Run("click Back; frames 1");
		Assert.Equal("level3", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("lastScene"));
		Load("InAppGooglePlay");
		Run("click Back; frames 1");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	// Job 5: nodes by type and material, hinged sticks, walls, cannons by feature and tools come from the level file.
	[Fact]
	public void Job05_LevelLoading() {
		Load("6");
		GameManager gm = GM;
		Assert.Equal("Fire Starter", gm.levelName);
		Assert.Equal(70, gm.limit);
		Assert.Equal(5, gm.sticks.Count);
		Assert.Equal(5, gm.originalStickCount);
		Assert.Equal(5, gm.nodes.Count);
		Assert.Equal(2, gm.nodes.OfType<FireNode>().Count());
		Assert.Equal(2, gm.nodes.Count(n => (n.rigidbody.constraints & RigidbodyConstraints.FreezePositionY) != 0));
		Assert.Equal(StickMaterial.Iron, StickAt(3, 6).stickMaterial);
		foreach (Stick s in gm.sticks) {
			HingeJoint[] j = s.GetComponents<HingeJoint>();
			Assert.Equal(2, j.Length);
			Assert.Equal(new[] { s.node1.rigidbody, s.node2.rigidbody }, j.Select(x => x.connectedBody));
			Assert.Equal(2, j[0].breakForce);
			Assert.Contains(s, s.node1.connectedSticks);
		}
		Assert.Single(FindAll<ToolButton>());
		Assert.Equal("iconBomb_timed", FindAll<ToolButton>()[0].sprite.spriteName);
		Load("4");
		Assert.Single(FindAll<WallBlock>());
		Assert.Equal(9, Find<WallBlock>().transform.localScale.y, 3);
		Load("9");
		Assert.Equal(2, Find<Cannon>().availBullets);
		Assert.Equal("CannonClusterSource(Clone)", Find<Cannon>().name);
		Load("2");
		Assert.Single(FindAll<ButtonDetonate>());
		Assert.Equal(2, FindAll<ToolButton>()[0].transform.parent.childCount);
	}

	// Job 6: time scale 1, the name label tweens in and out, the score label in; OnLevelStarted is posted.
	[Fact]
	public void Job06_LevelStart() {
		Time.timeScale = 0;
		Load("1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("The Wicker Man", GM.levelnameLabel.text);
		Assert.Equal(0, Scale("LevelName"));
		Run("wait 1.5");
		Assert.Equal(64, Scale("LevelName"), 1);
		Assert.Equal(0, Scale("Score"));
		Run("wait 2");
		Assert.Equal(0, Scale("LevelName"), 1);
		Assert.Equal(64, Scale("Score"), 1);
	}

	// Job 7: pressing a tool button selects its tool; the button counts down and shrinks away when used up.
	[Fact]
	public void Job07_SelectTool() {
		Load("1");
		ToolButton tb = Find<ToolButton>();
		Run("click ToolButton");
		Assert.Same(tb.toolInfo, GM.activeTool);
		Assert.True(Printed("TOOL SELECTED"));
		Run("tap -8 14; " + Plant + "-8 14; frames 2");
		Assert.Equal("0", tb.countLabel.text);
		Run("wait 1.2");
		Assert.Equal(0, tb.transform.localScale.x, 2);
		Run("click ToolButton; tap 3 9");
		Assert.Equal(2, FindAll<BombTimed>().Length);
	}

	// Job 8: a timed bomb follows the pointer, is planted on release, and after its fuse frees the sticks in its radius.
	[Fact]
	public void Job08_TimedBomb() {
		Load("1");
		Run("click ToolButton; point 3 11; press; frames 1; point 4 11");
		BombTimed dummy = Find<BombTimed>();
		Assert.False(dummy.enabled);
		Assert.Equal(4, dummy.transform.position.x, 2);
		Run("release; frames 1");
		BombTimed bomb = FindAll<BombTimed>().Single();
		Assert.True(bomb.enabled);
		Assert.Equal(1, GM.activeTool == null ? Find<ToolButton>().toolInfo.count : -1);
		Run("wait 2.5");
		Assert.Equal(6, GM.sticks.Count);
		Run("wait 1");
		Assert.False(bomb.gameObject.active);
		Assert.Equal(4, GM.originalStickCount - GM.sticks.Count);
		Assert.True(StickAt(3, 9).isInvalid);
		Assert.Empty(StickAt(3, 9).GetComponents<HingeJoint>());
		Assert.False(StickAt(1.5f, 3).isInvalid);
		Assert.True(StickAt(3, 9).transform.position.x < 3);
		Assert.True(Printed("sound: explosion"));
		Load("1");
		Run("click ToolButton; point 3 11; press; drag 3 3; release; click ToolButton; point 3 11; press; release; frames 1");
		Assert.Equal(2, FindAll<BombTimed>().Count(x => x.enabled));
	}

	// Job 9 and the detonation order: remote bombs wait; the detonate button fires them oldest first, 0.5 s apart,
	// each cutting the sticks its horizontal line crosses into two halves; a second press during the batch is ignored.
	[Fact]
	public void Job09_RemoteBombsDetonateInOrder() {
		Load("2");
		Assert.False(Active("Detonate"));
		Run(Plant + "3 4.5; " + Plant + "3 1.5; wait 1");
		Assert.Equal(6, GM.sticks.Count);
		Assert.True(Active("Detonate"));
		Assert.Equal(2, FindAll<BombRemote>().Length);
		Run("click Detonate; frames 5");
		Assert.False(StickAt(0, 4.5f).gameObject.active);
		Assert.True(StickAt(0, 1.5f).gameObject.active);
		Run("click Detonate; wait 0.3");
		Assert.True(StickAt(0, 1.5f).gameObject.active);
		Run("wait 0.5");
		Assert.False(StickAt(0, 1.5f).gameObject.active);
		Run("frames 2");
		Assert.Equal(2, GM.sticks.Count);
		Assert.Equal(8, Commands.Named("HALF").Count);
		Assert.Empty(FindAll<BombRemote>());
	}

	// Job 10 and the cutter's distance: the held cutter follows the pointer and cuts a stick within 0.5 of its
	// segment (not its extension), one charge a stick; release ends it.
	[Fact]
	public void Job10_CutterDistance() {
		Load("4");
		Run("click ToolButton; point -3 3; press; drag 9 3; release");
		Assert.Equal(1, Find<ToolButton>().toolInfo.count);
		Load("4");
		Run("click ToolButton; point -3 3; press; frames 1; point -0.6 3; point 0 6.6");
		Cutter c = Find<Cutter>();
		Assert.Equal(0, c.transform.position.x, 2);
		Assert.Equal(3, GM.sticks.Count(s => !s.isInvalid));
		Run("point -0.4 3");
		Assert.True(StickAt(0, 3).isInvalid);
		Assert.Equal(2, Find<ToolButton>().toolInfo.count);
		Assert.Equal(2, Commands.Named("HALF").Count);
		Run("point 3 6.3");
		Assert.Equal(1, Find<ToolButton>().toolInfo.count);
		Run("release; frames 2");
		Assert.Null(Find<Cutter>());
		Assert.Null(GM.activeState);
		Assert.Equal(67, GM.score);
		Load("4");
		Run("click ToolButton");
		Find<ToolButton>().toolInfo.count = 1;
		Run("point 6 6; press; frames 1");
		Assert.Equal(0, Find<ToolButton>().toolInfo.count);
		Assert.NotEqual(StickAt(3, 6).isInvalid, StickAt(6, 3).isInvalid);
	}

	// Job 11: a ballbreaker is planted on release, frees the sticks it touches, fades and is switched off.
	[Fact]
	public void Job11_Ballbreaker() {
		Load("5");
		int n = Find<ToolButton>().toolInfo.count;
		Run("click ToolButton; point 20 20; press; frames 2");
		Assert.Equal(3, GM.sticks.Count);
		Run("release");
		Load("5");
		Run(Plant + "1.5 3; frames 2");
		Ballbreaker b = Find<Ballbreaker>();
		Assert.True(StickAt(1.5f, 3).isInvalid);
		Assert.Equal(1.5f, b.transform.position.x, 1);
		Assert.Empty(StickAt(1.5f, 3).GetComponents<HingeJoint>());
		Assert.Equal(n - 1, Find<ToolButton>().toolInfo.count);
		Assert.False(StickAt(4.5f, 3).isInvalid);
		Run("wait 3.5");
		Assert.InRange(b.renderer.material.color.a, 0.01f, 0.99f);
		Run("wait 1");
		Assert.False(b.transform.parent.gameObject.active);
	}

	// Job 12 and cannon power: pressing on the cannon aims it; power 1-4 by distance, barrel turned away, dotted
	// preview; release shoots with the power's speed; bullets counted; the empty cannon shrinks away.
	[Fact]
	public void Job12_CannonAimPowerAndShot() {
		Load("7");
		Cannon c = Find<Cannon>();
		Run("point -18 1.6; press; drag -18 0");
		Assert.True(c.isAiming);
		foreach (var (d, p) in new[] { (3f, 1), (5f, 2), (9f, 3), (13f, 4) }) {
			Run("point -18 " + (3 - d));
			Assert.Equal(p, c.cannonAim.power);
			Assert.Equal(p, c.cannonAim.ind.Count(i => i.active));
			Assert.Equal(new[] { 15f, 19.95f, 24.9f, 39.9f }[p - 1], c.GetAimForce().magnitude, 2);
		}
		Run("point -18 -7; frames 10");
		Assert.Equal(90, c.transform.localEulerAngles.z, 1);
		Assert.True(Find<BulletTrail>().i > 0);
		Run("release");
		Rigidbody b = Find<BulletTriggered>().rigidbody;
		Assert.Equal(24.9f, b.velocity.y, 0);
		Assert.Equal(2, c.availBullets);
		Assert.True(Printed("sound: cannon_shoot"));
		Assert.Equal(0, Find<CannonAim>().power);
		Shoot(-28, 3); Shoot(-28, 3);
		Assert.Equal(0, c.availBullets);
		Run("wait 3");
		Assert.Equal(0, c.transform.localScale.x, 2);
	}

	// Job 13: a triggered bullet explodes when tapped near; a floor bullet becomes a cut line; a cluster bullet
	// releases fragments that explode on contact.
	[Fact]
	public void Job13_Bullets() {
		Load("7");
		Shoot(-28, 3);
		Run("frames 13; tap 3 3");
		Assert.False(Find<BulletTriggered>() != null);
		Assert.True(StickAt(0, 3).isInvalid);
		Load("8");
		Shoot(-28, 3);
		Run("frames 13; tap 3 3; wait 0.5");
		Assert.True(StickAt(0, 4.5f).isInvalid && StickAt(6, 4.5f).isInvalid);
		Assert.Equal(67, GM.score);
		Load("9");
		Run("point -18 3; press; frames 1; drag -24 1; release; frames 14; tap -2 6");
		Assert.Equal(4, FindAll<Cluster>().Count(x => !x.rigidbody.isKinematic));
		Run("frames 30");
		Assert.True(Printed("Bomb Cluster"));
		Assert.True(GM.sticks.Count < 3);
	}

	// Job 14: fire nodes explode on contact, weak nodes break on contact, water frees a stick, a stick below -50 is
	// invalid, and a hinge that breaks posts OnStickJointBreak.
	[Fact]
	public void Job14_Hazards() {
		Load("6");
		FireNode[] fire = FindAll<FireNode>();
		Run(Plant + "3 7.5");
		Until(() => Printed("sound: fire_explosion"));
		Assert.Contains(fire, f => !f.gameObject.active);
		Load("5");
		WeakNode w = GM.nodes.OfType<WeakNode>().First(n => n.transform.position.y > 10);
		Run(Plant + "3 13.2; frames 2");
		Assert.False(w.gameObject.active);
		Assert.True(StickAt(3, 9).isInvalid);
		Assert.True(Active("WeakNodeDestructEffect"));
		Load("1");
		Stick s = StickAt(3, 9);
		Named("Water").transform.position = new Vector3(3, 9, 0);
		Run("frames 2");
		Assert.True(s.isInvalid);
		Assert.Empty(s.GetComponents<HingeJoint>());
		Assert.True(Active("SplashEffect"));
		Load("1");
		Named("Water").collider.enabled = false;
		s = StickAt(3, 13.5f);
		foreach (HingeJoint j in s.GetComponents<HingeJoint>()) Object.DestroyImmediate(j);
		Run("wait 2");
		Assert.False(s.isInvalid);
		Run("wait 2");
		Assert.True(s.isInvalid);
		Load("1");
		s = StickAt(0, 12);
		Run(Plant + "-6.8 12; wait 3.5");
		Assert.True(Printed("JointBreak"));
		Assert.Single(s.GetComponents<HingeJoint>());
		Assert.False(s.isInvalid);
		Assert.True(Active("WeakNodeDestructEffect"));
	}

	// Job 15, score and completion, stars: invalid sticks leave the count; score is the share removed; at the limit
	// the level completes, stars show at their limits, next shows, the best score is saved and shown in the menu.
	[Fact]
	public void Job15_ScoreStarsCompletionAndSaving() {
		Load("1");
		Run("frames 1");
		Assert.Equal(new[] { GM.limit, 80f, 100f }, FindAll<Star>().OrderBy(s => s.starIndex).Select(s => s.starLimit));
		Run(Plant + "3 11; wait 3.5");
		Assert.Equal(100 - (int)(2 * 100f / 6), GM.score);
		Assert.False(GM.levelCompleted);
		Assert.False(Active("Next"));
		Assert.Equal(0, FindAll<Star>().Count(s => s.sprite.enabled));
		GM.limit = 60;
		Run("frames 2");
		Assert.True(GM.levelCompleted);
		Assert.Equal("jump_01", Find<HelperGuy>().sprite.animation.playing);
		Assert.True(Active("Next"));
		Assert.False(GM.perfectLabel.enabled);
		Run(Plant + "3 3; wait 3.5");
		Assert.Equal(100, GM.score);
		Assert.Equal(3, FindAll<Star>().Count(s => s.sprite.enabled));
		Assert.True(GM.perfectLabel.enabled);
		Assert.Equal("emo_03", Find<HelperGuy>().nextAnimation);
		Assert.Null(Commands.Run("quit"));
		ReadSavedAnew();
		Load("mainmenu");
		Assert.Contains("[1 The Wicker Man 100% ***]", Run("show"));
		Assert.Contains("<score>100</score>", File.ReadAllText(Path.Combine(Data, "playinfos.xml"), System.Text.Encoding.Unicode));
		Assert.Contains("<starLimit2>100</starLimit2>", File.ReadAllText(Path.Combine(Data, "playinfos.xml"), System.Text.Encoding.Unicode));
	}

	// Job 16: a drag with no tool pans the camera within its limits; a press stops a running camera animation.
	[Fact]
	public void Job16_CameraPan() {
		Load("3");
		Transform cam = Camera.main.transform;
		CameraLimits lim = cam.GetComponent<CameraLimits>();
		Assert.Contains("playing intro", Run("show"));
		float x0 = cam.position.x;
		Run("point 6 9; press; drag -2 9; release");
		Assert.False(cam.GetComponent<Animation>().isPlaying);
		Assert.Equal(x0 + 8, cam.position.x, 1);
		Run("point 6 9; press; frames 1; drag -40 9; drag -80 9; release");
		Assert.Equal(lim.max.x, cam.position.x, 2);
	}

	// Job 17: Replay reloads the level, Next opens the following one, Menu the menu.
	[Fact]
	public void Job17_ReplayNextMenu() {
		Load("1");
		Run(Plant + "3 11; wait 3.5; click Replay");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(6, GM.sticks.Count);
		Assert.Contains("no active button", Run("click Next"));
		GM.limit = -1;
		Run("frames 2; click Next");
		Assert.Equal(2, Application.loadedLevel);
		Run("click Menu");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	// Job 18: events spawn their effect at their place and play their sound; effects remove themselves.
	[Fact]
	public void Job18_EffectsAndSounds() {
		Load("1");
		Run(Plant + "3 11; wait 3.1");
		ParticleSystem e = Find<ParticleSystem>();
		Assert.Equal("ExplosionEffect(Clone)", e.name);
		Assert.True(new Vector3(3, 11, -1) == e.transform.position);
		Assert.True(Printed("sound: explosion"));
		Run("wait 2");
		Assert.False(e);
		Load("8");
		Shoot(-28, 3);
		Run("frames 13; tap 3 3; wait 0.3");
		Assert.True(Active("CutStickEffect"));
		Assert.True(Vector3.Distance(new Vector3(0, 1.5f, -1), Named("CutStickEffect").transform.position) < 0.2f);
		Assert.True(Printed("sound: cannon_shoot"));
	}

	// Job 19: the helper idles, cheers on explosions and jumps on completion; bubbles show and hide on time.
	[Fact]
	public void Job19_HelperGuyAndBubbles() {
		Load("1");
		HelperGuy g = Find<HelperGuy>();
		Run("frames 2");
		Assert.StartsWith("idle_", g.sprite.animation.playing);
		Assert.DoesNotContain("[welcome", Run("show"));
		Run("wait 2");
		Assert.Contains("[welcome", Run("show"));
		Run("wait 2.5");
		Assert.False(Active("welcome"));
		Assert.Contains("[selectTool", Run("show"));
		Run(Plant + "3 11");
		Until(() => Printed("sound: explosion"));
		Assert.Matches("^(emo_08|jump_0[123])$", g.sprite.animation.playing);
		Assert.DoesNotContain("[place2BombHere", Run("show"));
		Run("wait 2.1");
		Assert.Contains("[place2BombHere", Run("show"));
	}

	// Job 20: the two tutorials follow tool selection, planting and explosions; level 1 shows its ending.
	[Fact]
	public void Job20_Tutorials() {
		Load("1");
		Run("frames 30");
		Assert.Equal(1, Scale("selectToolArrow"), 2);
		Assert.False(Active("bombhereArrow1"));
		Run("click ToolButton; wait 1");
		Assert.Equal(0, Scale("selectToolArrow"), 2);
		Assert.True(Active("place1BombHere"));
		Assert.Equal(1, Scale("bombhereArrow1"), 2);
		Run("tap 3 11; wait 1");
		Assert.Equal(0, Scale("bombhereArrow1"), 2);
		Run("wait 3; " + Plant + "-8 3; wait 4");
		Assert.True(Active("finishFail"));
		Assert.True(Active("replayArrow") && !Active("nextArrow"));
		Load("1");
		GM.limit = 60;
		Run(Plant + "3 11; wait 3.5; " + Plant + "-8 3; wait 4");
		Assert.True(Active("finishOk") && Active("nextArrow"));
		Load("1");
		Run(Plant + "3 11; wait 3.5; " + Plant + "3 3; wait 4");
		Assert.True(Active("finishPerfect"));
		Assert.True(Active("nextArrow"));
		Load("2");
		Run("frames 2");
		Assert.True(Active("lookslikeBubble") && Active("selectToolArrow"));
		Run(Plant + "3 4.5; wait 1");
		Assert.False(Active("lookslikeBubble"));
		Assert.True(Active("placeSeveral"));
		Assert.Equal(1, Scale("detonateArrow"), 2);
		Run(Plant + "3 1.5; frames 2");
		Assert.False(Active("placeSeveral"));
		Run("click Detonate; wait 2");
		Assert.Equal(0, Scale("detonateArrow"), 2);
	}

	// Job 21: the scene helpers move or fit their objects.
	[Fact]
	public void Job21_SceneHelpers() {
		Load("mainmenu");
		Transform bd = Named("Backdrop").transform;
		Run("wait 1");
		Assert.NotEqual(0, bd.position.x, 1);
		Camera view = Named("ViewCamera").GetComponent<Camera>();
		Assert.Equal(new Rect(12f / 1024, (384 - 300) / 768f, 1000f / 1024, 600f / 768), view.rect);
		Assert.Equal(384 * 600f / 768, view.orthographicSize, 2);
		Load("1");
		Transform bg = Named("Background").transform, cam = Camera.main.transform;
		Vector3 bg0 = bg.position, cam0 = cam.position;
		Run("point 6 9; press; frames 1; drag -2 9; release");
		Assert.Equal(bg0.x - (cam.position.x - cam0.x) * 0.5f, bg.position.x, 2);
		Assert.Equal(Named("HelperGuy").transform.localPosition, Named("HelperShadow").transform.localPosition);
		Vector3 tag = Camera.main.WorldToViewportPoint(Named("TagPoint").transform.position);
		Assert.Equal(Named("UICamera").GetComponent<Camera>().ViewportToWorldPoint(tag).x, Named("HelperTag").transform.position.x, 2);
		float y = Named("Cloud").transform.position.y;
		Run("wait 1");
		Assert.NotEqual(y, Named("Cloud").transform.position.y);
		float x = Named("selectToolArrow").transform.localPosition.x;
		Run("frames 3");
		Assert.NotEqual(x, Named("selectToolArrow").transform.localPosition.x);
		Run(Plant + "3 11; wait 3.1");
		Assert.NotEqual(0, Find<ParticleSystem>().transform.eulerAngles.z, 1);
		Transform debris = Named("Debris").transform;
		Vector3 d0 = debris.position;
		Run("frames 3");
		Assert.NotEqual(d0, debris.position);
	}

	// Job 22: with the full version (owned by test code alone), the custom level scene asks the level server for its
	// level, saves it in the data folder and plays it; without it the licence check opens the purchase screen.
	[Fact]
	public void Job22_CustomLevelIsFetchedSavedAndPlayed() {
		Scenes.CustomLevelId = "t1";
		Load("CustomLevel");
		Assert.Equal("InAppGooglePlay", Application.loadedLevelName);
		var server = StartServer();
		try {
			File.Copy(Scenes.LevelFile(2), Path.Combine(Store, "t1.xml"));
			Scenes.ServerUrl = ServerUrl;
			PlayerPrefs.SetString("fullversion", "1");
			// A level the server does not have is neither saved nor loaded.
			Scenes.CustomLevelId = "none";
			Load("CustomLevel");
			for (int i = 0; i < 300 && !Printed("404"); i++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
			Engine.Step();
			Assert.False(File.Exists(Path.Combine(Data, "none.xml")) || GM.levelLoaded);
			Scenes.CustomLevelId = "t1";
			Load("CustomLevel");
			for (int i = 0; i < 300 && !GM.levelLoaded; i++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
			Assert.Equal("CustomLevel", Application.loadedLevelName);
			Assert.Equal(File.ReadAllText(Scenes.LevelFile(2)), File.ReadAllText(Path.Combine(Data, "t1.xml")).TrimEnd());
			Assert.Equal("Easy as Cake", GM.levelName);
			Assert.Equal(GM.originalStickCount, GM.sticks.Count);
			Assert.True(GM.sticks.Count > 0);
		} finally {
			server.Stop();
		}
	}

	// The rule the remote bombs and floor bullets cut by: segment intersection.
	[Fact]
	public void LinesIntersectFindsCrossingsOnly() {
		float x = 9, y = 9;
		Assert.True(Cutter.LinesIntersect(0, 0, 2, 0, 1, -1, 1, 1, ref x, ref y));
		Assert.Equal((1f, 0f), (x, y));
		Assert.True(Cutter.LinesIntersect(0, 0, 0, 6, -15, 4.5f, 15, 4.5f, ref x, ref y));
		Assert.Equal(4.5f, y, 4);
		x = y = 9;
		Assert.False(Cutter.LinesIntersect(0, 3, 6, 3, -15, 3, 15, 3, ref x, ref y));
		Assert.False(Cutter.LinesIntersect(0, 0, 2, 0, 3, -1, 3, 1, ref x, ref y));
		Assert.False(Cutter.LinesIntersect(0, 0, 2, 0, 0, 0, 1, 1, ref x, ref y));
		Assert.False(Cutter.LinesIntersect(0, 0, 0, 0, 1, -1, 1, 1, ref x, ref y));
		Assert.Equal((9f, 9f), (x, y));
	}
}

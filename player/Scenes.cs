// The start: registers every scene and builds each in code, wired as the editor would have wired it.
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using static Build;

public static partial class Scenes {
	/// <summary>
	/// Height at which UIRoot places the UI camera and the UI root, so that the UI stays away from
	/// the world cameras, which MainMenu and Purchase place at y 0.
	/// </summary>
	public const float UIY = 5000;
	public static string ServerUrl = "http://127.0.0.1:8787/";
	/// <summary>
	/// When CUSTOM_LEVEL_ID is not set, this is "1". Custom hands this value to
	/// CustomLevel.levelId.
	/// </summary>
	public static string CustomLevelId = Environment.GetEnvironmentVariable("CUSTOM_LEVEL_ID") ?? "1";
	static bool registered;

	// Scene indexes: 0 mainmenu, 1-10 levels, 11 LevelCreator, 12 InAppGooglePlay, 13 CustomLevel, 14 Inventory.
	public static void Register() {
		// Register can be called more than once, but only the first call adds the scenes, so the
		// scene indexes listed above stay fixed.
		if (registered) return;
		registered = true;
		Engine.AddScene("mainmenu", MainMenu);
		for (int i = 1; i <= 10; i++) {
			// A for loop shares one variable across all its passes. Copying it into n gives each
			// lambda its own number; without the copy, every level scene would see 11 once the
			// loop ends.
			int n = i;
			Engine.AddScene("level" + n, () => Level(n));
		}
		Engine.AddScene("LevelCreator", SceneEditor.Build);
		Engine.AddScene("InAppGooglePlay", Purchase);
		Engine.AddScene("CustomLevel", Custom);
		Engine.AddScene("Inventory", SceneInventory.Build);
	}

	// levels/levelN.xml next to the program, or in the repository above it.
	public static string LevelFile(int n) {
		return DataFile(Path.Combine("levels", "level" + n + ".xml"));
	}

	// A file shipped with the start, found from the program's folder or the working folder upwards.
	public static string DataFile(string name) {
		// Searches the program folder and its parents first, then the working folder and its
		// parents, and the first folder holding name wins. For example, "levels/level3.xml" is
		// found in a parent folder when it is not beside the program. If neither chain holds the
		// file, this throws.
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, name))) return Path.Combine(d.FullName, name);
		throw new FileNotFoundException(name);
	}

	public static string LevelName(int n) {
		XmlDocument doc = new XmlDocument();
		doc.Load(LevelFile(n));
		// Each call loads the whole file, and the file must contain a level/name element. MainMenu
		// calls this once per button, which is ten loads.
		return doc.SelectSingleNode("level/name").InnerText;
	}

	// The UI root and its camera, far from the game world so that the two never meet.
	public static GameObject UIRoot() {
		// The UI camera and the UI root share the height UIY.
		Cam("UICamera", "UICamera", 0, UIY, 384);
		GameObject root = Obj("UIRoot", null, 0, UIY);
		root.Add<UIPanel>();
		return root;
	}

	static void MainMenu() {
		Camera main = Cam("MainCamera", "MainCamera", 0, 0, 384);
		Obj("EntryPoint").Add<EntryPoint>();
		Camera view = Cam("ViewCamera", "Untagged", 0, 0, 384);
		view.gameObject.Add<UIDraggableCamera>();
		// The viewport takes its picture from the main camera, and the rectangle runs from the
		// corner (-500, 300) to the corner (500, -300).
		UIViewport vp = view.gameObject.Add<UIViewport>();
		vp.sourceCamera = main;
		vp.topLeft = Obj("ViewTopLeft", null, -500, 300).transform;
		vp.bottomRight = Obj("ViewBottomRight", null, 500, -300).transform;
		vp.fullSize = 384;
		GameObject backdrop = Obj("Backdrop", null, 0, 0, 50);
		backdrop.Add<CFX_Demo_RotateCamera>().rotationCenter = Obj("BackdropCenter", null, 0, 0, 60).transform;
		Sprite("sky", backdrop, "menu_sky");

		LevelSelection ls = Obj<LevelSelection>("LevelSelection");
		ls.draggableCamera = view.GetComponent<UIDraggableCamera>();
		ls.viewCamera = view;
		ls.freeBounds = Obj("FreeBounds", ls.gameObject).transform;
		ls.paidBounds = Obj("PaidBounds", ls.gameObject).transform;
		Box(Obj("FreeArea", ls.freeBounds.gameObject, 0, 0), 900, 500);
		Box(Obj("PaidArea", ls.paidBounds.gameObject, 0, -100), 900, 700);
		for (int i = 1; i <= 10; i++) {
			// The buttons sit five to a row, 160 apart from x -320, and the rows are 250 apart
			// from y 150. For level 7, (7-1)%5 = 1 gives x -160, and (7-1)/5 = 1 gives y -100.
			GameObject b = Button("Level" + i, ls.gameObject, -320 + 160 * ((i - 1) % 5), 150 - 250 * ((i - 1) / 5), ls.gameObject, "LevelSelected", 140, 200);
			LevelButton lb = b.Add<LevelButton>();
			lb.levelNo = i;
			lb.levelName = LevelName(i);
			lb.nameLabel = Label("Name", b, 0, 70);
			lb.scoreLabel = Label("Score", b, 0, -70);
			lb.stars = new UISprite[3];
			// The three stars sit at x -40, 0 and 40, each at y -40.
			for (int s = 0; s < 3; s++) lb.stars[s] = Sprite("Star" + (s + 1), b, "star", -40 + 40 * s, -40);
			// Only level 10 gets a lock sprite.
			if (i > 9) lb.lockSprite = Sprite("Lock", b, "tex_lock");
		}
		ls.unlockBtn = Button("Unlock", null, 400, -330, ls.gameObject, "UnlockClicked");
		Button("Editor", null, -400, -330, ls.gameObject, "LevelEditorClicked");
	}

	static void Purchase() {
		Cam("MainCamera", "MainCamera", 0, 0, 384);
		GameObject ui = UIRoot();
		InAppGooglePlay p = Obj<InAppGooglePlay>("InAppGooglePlay");
		Label("Title", ui, 0, 200, "Unlock all levels");
		Button("Purchase", ui, 0, 0, p.gameObject, "PurchaseClicked", 200, 80);
		Button("Back", ui, -400, -330, p.gameObject, "BackClicked");
	}

	static void Custom() {
		// Custom reuses Level with the number 0, then points CustomLevel at the returned LevelRead
		// and at its game manager.
		LevelRead lr = Level(0);
		CustomLevel c = Obj<CustomLevel>("CustomLevel");
		c.levelRead = lr;
		c.gameManager = lr.gameManager;
		c.levelId = CustomLevelId;
		// The script name is appended to ServerUrl, so the base URL must end with a slash.
		c.serverUrl = ServerUrl + "queryLevel.php";
	}
}

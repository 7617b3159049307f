// The start: the typed commands, each doing what a person does (pointer, buttons, time) or showing what they would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands {
	static Vector3 pointer;
	static int shown;

	// Runs one command line; returns what to print ("" for nothing), null for quit.
	public static string Run(string line) {
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		try {
			switch (a[0]) {
			case "point": Point(F(a[1]), F(a[2])); return "";
			case "press": Input.SetButton(true); Engine.Step(); return "";
			case "release": Input.SetButton(false); Engine.Step(); return "";
			case "drag": Drag(F(a[1]), F(a[2])); return "";
			case "tap": Point(F(a[1]), F(a[2])); Run("press"); Run("release"); return "";
			case "click": return Click(a[1]);
			case "frames": Frames(int.Parse(a[1])); return "";
			case "wait": Frames((int)Math.Ceiling(F(a[1]) / Engine.FrameTime - 0.001f)); return "";
			case "set": return Set(a[1], string.Join(" ", a.Skip(2)));
			case "load": return Load(a[1]);
			case "show": return Show();
			case "quit": Engine.Quit(); return null;
			}
			return "unknown command: " + a[0] + " (point X Y, press, release, drag X Y, tap X Y, click NAME[:K], frames N, wait S, set OBJ.Component.field VALUE, load SCENE, show, quit)";
		} catch (Exception e) {
			return "error: " + e.GetType().Name + ": " + e.Message;
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

	// Moves the pointer to the screen point of world point (x, y), then runs one frame.
	static void Point(float x, float y) {
		pointer = new Vector3(x, y, 0);
		Input.SetMouse(Camera.main.WorldToScreenPoint(pointer));
		Engine.Step();
	}

	// Moves a held finger to world point (x, y): it rests a frame, then goes in steps of at most half a unit, each the screen
	// point of (x, y) as the camera stood when the drag began, so that a dragged point stays under the finger.
	static void Drag(float x, float y) {
		Engine.Step();
		Camera cam = Camera.main;
		Vector3 from = cam.WorldToScreenPoint(pointer), to = cam.WorldToScreenPoint(new Vector3(x, y, 0));
		int n = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(new Vector2(pointer.x, pointer.y), new Vector2(x, y)) / 0.5f));
		pointer = new Vector3(x, y, 0);
		for (int i = 1; i <= n; i++) {
			Input.SetMouse(from + (to - from) * ((float)i / n));
			Engine.Step();
		}
	}

	static string Load(string scene) {
		int i;
		if (int.TryParse(scene, out i)) Application.LoadLevel(i); else Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
		return "scene " + Application.loadedLevelName;
	}

	static string Plain(string n) { return n.EndsWith("(Clone)") ? n.Substring(0, n.Length - 7) : n; }

	// Active scene objects named name (or name without "(Clone)"), in creation order.
	public static List<GameObject> Named(string name, bool activeOnly = true) {
		return Engine.SceneObjects.Where(g => (g.active || !activeOnly) && (g.name == name || Plain(g.name) == name)).ToList();
	}

	// A button a finger can hit: shown, with its collider on.
	static bool Hittable(GameObject g) {
		return g.collider != null && g.collider.enabled && g.transform.lossyScale.x != 0;
	}

	// click NAME[:K] presses the K-th (from 1) button of that name that a finger can hit, a frame after the last command.
	static string Click(string arg) {
		int k = 1, c = arg.LastIndexOf(':');
		if (c > 0) { k = int.Parse(arg.Substring(c + 1)); arg = arg.Substring(0, c); }
		Engine.Step();
		List<GameObject> l = Named(arg).Where(Hittable).ToList();
		if (l.Count < k) return "no active button " + arg;
		GameObject b = l[k - 1];
		b.SendMessage("OnPress", true);
		b.SendMessage("OnClick");
		b.SendMessage("OnPress", false);
		Engine.Step();
		return "";
	}

	static readonly string[] authorTools = { "WriteLocations", "LevelCleanUp", "MeshTest", "IndDistance", "RadiusInd" };

	// set OBJECT.Component.field VALUE: an inspector field of a scene author's tool, or typing into a label (UILabel.text).
	static string Set(string path, string value) {
		string[] p = path.Split('.');
		string obj = string.Join(".", p.Take(p.Length - 2)), comp = p[p.Length - 2], field = p[p.Length - 1];
		if (!authorTools.Contains(comp) && !(comp == "UILabel" && field == "text"))
			return "can't set " + comp + "." + field + ": only " + string.Join(", ", authorTools) + " fields and UILabel.text";
		GameObject go = Named(obj, false).FirstOrDefault();
		if (go == null) return "no object " + obj;
		Component cp = go.GetComponents(typeof(Component)).FirstOrDefault(x => x.GetType().Name == comp);
		if (cp == null) return "no component " + comp + " on " + obj;
		FieldInfo f = cp.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return "no inspector field " + field;
		Type t = f.FieldType;
		object v = t == typeof(bool) ? bool.Parse(value) : t == typeof(int) ? int.Parse(value) : t == typeof(float) ? F(value)
			: t.IsEnum ? Enum.Parse(t, value, true) : (object)value;
		f.SetValue(cp, v);
		return "";
	}

	static string Pos(Component c) {
		Vector3 p = c.transform.position;
		return string.Format(CultureInfo.InvariantCulture, "{0}({1:0.#},{2:0.#})", Plain(c.name), p.x, p.y);
	}

	static IEnumerable<T> All<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>();
	}

	// What a player would see and hear now, and what was printed since the last show.
	public static string Show() {
		StringBuilder s = new StringBuilder();
		s.Append("scene: " + Application.loadedLevelName + " (" + Application.loadedLevel + ")");
		Camera main = Camera.main;
		if (main != null) s.Append("  camera: " + Pos(main) + (main.animation != null && main.animation.isPlaying ? " playing " + main.animation.playing : ""));
		foreach (LevelSelection ls in All<LevelSelection>()) s.Append("  view: " + Pos(ls.viewCamera));
		s.Append("\n");
		GameManager gm = All<GameManager>().FirstOrDefault();
		if (gm != null) {
			s.AppendFormat("level: {0}  score: {1}  sticks left: {2} of {3}  limit: {4}  completed: {5}\n", gm.levelName, (int)gm.score,
				gm.sticks.Count, gm.originalStickCount, gm.limit, gm.levelCompleted);
			s.Append("tools:" + string.Concat(All<ToolButton>().Select((t, i) => string.Format(" [{0}] {1} {2} x{3}{4}", i + 1,
				t.toolInfo.tooltype, t.toolInfo.feature, t.toolInfo.count, t.transform.localScale.x == 0 ? " (gone)" : ""))) + "\n");
			s.Append("stars: " + All<Star>().Count(x => x.sprite.enabled) + "\n");
		}
		if (All<LevelButton>().Any()) s.Append("levels:" + string.Concat(All<LevelButton>().Select(b => " [" + b.levelNo + " " + b.nameLabel.text
			+ (b.scoreLabel.enabled ? " " + b.scoreLabel.text + " " + new string('*', b.stars.Count(x => x.enabled)) : "") + (b.locked ? " locked" : "") + "]")) + "\n");
		foreach (Cannon c in All<Cannon>()) s.Append("cannon: " + Pos(c) + " bullets " + c.availBullets + (c.isAiming ? " aiming power " + c.cannonAim.power : "") + "\n");
		s.Append("labels:" + string.Concat(All<UILabel>().Where(l => l.enabled && l.text != "" && l.transform.localScale.x != 0).Select(l => " [" + Plain(l.name) + ": " + l.text + "]")) + "\n");
		s.Append("buttons:" + string.Concat(All<UIButtonMessage>().Where(b => Hittable(b.gameObject)).Select(b => " " + Plain(b.name))) + "\n");
		var things = All<Bomb>().Cast<Component>().Concat(All<CannonBullet>()).Concat(All<Cutter>()).Concat(All<Ballbreaker>()).Concat(All<ParticleSystem>());
		s.Append("objects:" + string.Concat(things.Select(c => " " + Pos(c))) + "\n");
		foreach (HelperGuy h in All<HelperGuy>()) s.Append("helper: " + h.sprite.animation.playing + "\n");
		s.Append("bubbles:" + string.Concat(All<SpeechBubble>().Where(b => b.label == null || b.label.gameObject.active).Select(b => " [" + Plain(b.name) + (b.label != null ? ": " + b.label.text : "") + "]")) + "\n");
		foreach (MeshTest m in All<MeshTest>().Where(x => x.shapes != null)) {
			Mesh mesh = m.shapes.GetComponent<MeshFilter>().mesh;
			s.Append("ground mesh: " + mesh.vertices.Length + " vertices, " + mesh.triangles.Length / 3 + " triangles\n");
		}
		foreach (RadiusInd r in All<RadiusInd>()) s.Append("indicator: " + Pos(r) + " dots " + r.transform.childCount + "\n");
		foreach (IndDistance d in All<IndDistance>()) s.Append("indicator: " + Pos(d) + " dots " + (d.circle != null ? d.circle.transform.childCount : 0) + "\n");
		foreach (InvAttachmentPoint p in All<InvAttachmentPoint>()) s.Append("attachment point: " + Pos(p) + string.Concat(p.transform.Cast<Transform>().Select(t => " " + Pos(t))) + "\n");
		s.Append(SceneEditor.Describe());
		if (shown > Engine.Output.Count) shown = 0;
		string last = null;
		int n = 0;
		for (int i = shown; i <= Engine.Output.Count; i++) {
			string o = i < Engine.Output.Count ? Engine.Output[i] : null;
			if (o == last) { n++; continue; }
			if (last != null) s.Append("| " + last + (n > 1 ? " (x" + n + ")" : "") + "\n");
			last = o;
			n = 1;
		}
		shown = Engine.Output.Count;
		return s.ToString().TrimEnd('\n');
	}
}

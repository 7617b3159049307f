// The start: the shared templates (prefabs) as assets, built once and again after Engine.Reset.
using System;
using UnityEngine;
using static Build;

/// <summary>
/// Builds every shared game template in one constructor and keeps the set in a static cache that
/// Get hands out. The constructor runs in dependency order. The effects and the dot sprite come
/// first, because sticks, indicators and the trajectory store them as fields. Bullets come before
/// the cannons that take them, items before the catalogue that lists them, and the state templates
/// last. Helpers such as Construct, Node, Bullet, Cannon and BombTimed each assemble one object
/// with its children and mark it with Asset, so scene builders reference or copy these instead of
/// building their own.
/// </summary>
public class Prefabs {
	static Prefabs current;

	public GameObject wood, iron, stone;
	public GameObject cannon, cannonFloor, cannonCluster;
	public GameObject bulletTriggered, bulletFloor, bulletCluster;
	public GameObject wall, dot;
	public GameObject bombTimed, bombInstant, bombRemote, cutter, ballbreaker;
	public ToolSelection catalogue;
	public StateInsertBomb stateInsertBomb;
	public StateCutter stateCutter;
	public StateInsertBallbreaker stateInsertBallbreaker;
	public StateShootCannon stateShootCannon;
	public StatePanZoom statePanZoom;
	public GameObject explosion, remoteExplosion, fireGround, fireExplosion, weakDestruct, cutStick, splash, stickCollide;

	// The templates, built anew when a reset has destroyed them.
	public static Prefabs Get() {
		// The cached set counts as gone when wood tests false, as a destroyed Unity object does;
		// only wood is checked, so the set is treated as destroyed or kept as a whole.
		if (current == null || !current.wood) current = new Prefabs();
		return current;
	}

	Prefabs() {
		dot = Asset(Sprite("Dot", null, "dot").gameObject);
		explosion = Effect("ExplosionEffect");
		explosion.Add<CFX_Demo_RandomDir>().max = new Vector3(0, 0, 360);
		// Debris is parented under explosion before the Asset call two lines down, so it is inside
		// the subtree that call marks.
		CFX_Demo_RandomDirectionTranslate debris = Obj<CFX_Demo_RandomDirectionTranslate>("Debris", explosion);
		debris.speed = 3; debris.axis = new Vector3(1, 1, 0);
		Asset(explosion);
		remoteExplosion = Asset(Effect("RemoteExplosionEffect"));
		fireGround = Asset(Effect("FireGroundEffect"));
		fireExplosion = Asset(Effect("FireExplosionEffect"));
		weakDestruct = Asset(Effect("WeakNodeDestructEffect"));
		cutStick = Asset(Effect("CutStickEffect"));
		splash = Asset(Effect("SplashEffect"));
		stickCollide = Asset(Effect("StickCollideEffect"));
		// Constructs come after weakDestruct because Construct stores it as each stick's
		// joint-break effect; built earlier, that field would be null.
		wood = Construct(StickMaterial.Wood);
		iron = Construct(StickMaterial.Iron);
		stone = Construct(StickMaterial.Stone);

		wall = Obj("Wall").Tagged("ground");
		wall.Add<WallBlock>().wallSprite = Sprite("sprite", wall, "wall").gameObject;
		Box(wall, 0.5f, 1, 2);
		Asset(wall);

		bulletTriggered = Bullet<BulletTriggered>("BulletTriggered");
		BulletTriggered bt = bulletTriggered.GetComponent<BulletTriggered>();
		bt.radius = 6; bt.force = 50;
		bulletFloor = Bullet<BulletFloor>("BulletFloor");
		bulletCluster = Bullet<BulletCluster>("BulletCluster");
		BulletCluster bc = bulletCluster.GetComponent<BulletCluster>();
		bc.radius = 3; bc.force = 15;
		// Four cluster children sit on the corners of a 1.2-unit square: i 0 at (-0.6, -0.6), 1 at
		// (0.6, -0.6), 2 at (-0.6, 0.6), 3 at (0.6, 0.6), each with a kinematic body.
		bc.clusters = new Cluster[4];
		for (int i = 0; i < 4; i++) {
			GameObject c = Obj("Cluster", bulletCluster, i % 2 == 0 ? -0.6f : 0.6f, i < 2 ? -0.6f : 0.6f);
			bc.clusters[i] = c.Add<Cluster>();
			Body(c, true);
			Sphere(c, 0.25f);
		}
		// Bullet marked this object before the clusters existed, so it is marked again to take
		// them in.
		Asset(bulletCluster);
		cannon = Cannon("CannonSource", bulletTriggered);
		cannonFloor = Cannon("CannonFloorSource", bulletFloor);
		cannonCluster = Cannon("CannonClusterSource", bulletCluster);

		bombTimed = BombTimed("BombTimed", 3);
		bombInstant = BombTimed("BombInstant", 0);
		bombRemote = Obj("BombRemote");
		BombRemote br = bombRemote.Add<BombRemote>();
		br.reach = 15;
		Sprite("sprite", bombRemote, "bomb_remote");
		IndDistance ind = Obj<IndDistance>("IndDistance", bombRemote);
		ind.source = dot; ind.target = bombRemote.transform; ind.radius = 15;
		ind.circle = Obj("Distance Indicator", ind.gameObject);
		// Remote-bomb dots run along x from -15 in steps of 30 / NrOfPoints, stopping one step
		// short of +15; each is moved one unit toward the camera, which looks along +z.
		for (int i = 0; i < ind.NrOfPoints; i++) Sprite("Dot", ind.circle, "dot", -15 + 30f * i / ind.NrOfPoints).transform.localPosition += new Vector3(0, 0, -1);
		Asset(bombRemote);

		cutter = Obj("Cutter");
		cutter.Add<Cutter>();
		Sprite("sprite", cutter, "cutter");
		Asset(cutter);

		// Away from the level: the preview made from it keeps its collider until the end of its first frame.
		ballbreaker = Obj("Ballbreaker", null, 0, -1000);
		GameObject pivot = Obj("pivot", ballbreaker, 0, 4);
		GameObject ball = Obj("ball", ballbreaker);
		Ballbreaker bb = ball.Add<Ballbreaker>();
		bb.pivot = pivot.transform;
		bb.chain = Sprite("chain", ballbreaker, "chain", 0, 2).gameObject;
		ball.Add<MeshRenderer>();
		Body(ball);
		Sphere(ball, 1.5f);
		ball.Add<HingeJoint>().axis = new Vector3(0, 0, 1);
		Asset(ballbreaker);

		catalogue = Obj<ToolSelection>("ToolCatalogue");
		Tool("BombTool", "Timed", bombTimed);
		Tool("BombTool", "Instant", bombInstant);
		Tool("BombTool", "Remote", bombRemote);
		Tool("CutterTool", "Normal", cutter);
		Tool("BallBreakerTool", "Normal", ballbreaker);
		Asset(catalogue.gameObject);

		stateInsertBomb = State<StateInsertBomb>();
		stateCutter = State<StateCutter>();
		stateInsertBallbreaker = State<StateInsertBallbreaker>();
		statePanZoom = State<StatePanZoom>();
		GameObject sc = Obj("StateShootCannon");
		sc.Add<SimTrajectory>().dotSource = dot;
		stateShootCannon = sc.Add<StateShootCannon>();
		Asset(sc);
		// Turns off collisions between layer 25 and each of layers 0 to 31, itself included.
		for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(25, i);
	}

	static T State<T>() where T : StateBase {
		T s = Obj<T>(typeof(T).Name);
		Asset(s.gameObject);
		return s;
	}

	/// <summary>
	/// Each tool becomes a catalogue child named type plus feature, such as BombToolTimed, in call
	/// order; the editor lays them out and names their icons and buttons from that name.
	/// </summary>
	void Tool(string type, string feature, GameObject item) {
		ToolInfo t = Obj<ToolInfo>(type + feature, catalogue.gameObject);
		t.tooltype = type; t.feature = feature; t.itemPrefab = item;
	}

	/// <summary>
	/// Names follow the enum value, so Wood gives WoodConstruct, the sound joint_break_wood and the
	/// sprite stick_wood; the four node children differ only in component and type, _StrongNode
	/// being a plain Node with type Strong.
	/// </summary>
	GameObject Construct(StickMaterial m) {
		GameObject c = Obj(m + "Construct");
		GameObject s = Obj("_Stick", c);
		Stick st = s.Add<Stick>();
		st.stickMaterial = m;
		st.jointBreakEffect = weakDestruct;
		st.jointBreakSound = Clip("joint_break_" + m.ToString().ToLower());
		st.sprite = Sprite("sprite", s, "stick_" + m.ToString().ToLower()).gameObject;
		Body(s);
		Box(s, 0.3f, 4.8f, 0.6f);
		Node<Node>(c, "_Node", m, "Normal");
		FireNode f = Node<FireNode>(c, "_FireNode", m, "Fire");
		f.radius = 5; f.force = 40;
		Node<WeakNode>(c, "_WeakNode", m, "Weak");
		Node<Node>(c, "_StrongNode", m, "Strong");
		return Asset(c);
	}

	static T Node<T>(GameObject c, string name, StickMaterial m, string type) where T : Node {
		GameObject g = Obj(name, c);
		T n = g.Add<T>();
		n.stickMaterial = m;
		// The type string is matched to NodeType ignoring case; a string with no such member makes
		// Enum.Parse throw. Sprite names are node plus the lowercased name, as node_firenode.
		n.type = (NodeType)Enum.Parse(typeof(NodeType), type, true);
		Sprite("sprite", g, "node" + name.ToLower());
		Body(g);
		Sphere(g, 0.5f);
		return n;
	}

	GameObject Bullet<T>(string name) where T : CannonBullet {
		GameObject b = Obj(name);
		T cb = b.Add<T>();
		cb.sprite = Sprite("sprite", b, name.ToLower()).gameObject;
		Body(b);
		Sphere(b, 0.5f);
		return Asset(b);
	}

	GameObject Cannon(string name, GameObject bullet) {
		GameObject g = Obj(name).Tagged("cannon");
		Cannon c = g.Add<Cannon>();
		c.bulletPrefab = bullet;
		Sprite("sprite", g, "cannon");
		Sphere(g, 1.5f);
		c.cannonAim = Obj<CannonAim>("Aim", g);
		c.cannonAim.ind = new GameObject[4];
		// Four aim indicators, ind1 to ind4, line up left of the aim at x -2, -3, -4 and -5.
		for (int i = 0; i < 4; i++) c.cannonAim.ind[i] = Sprite("ind" + (i + 1), c.cannonAim.gameObject, "aim_ind", -2 - i).gameObject;
		return Asset(g);
	}

	GameObject BombTimed(string name, float time) {
		GameObject g = Obj(name);
		BombTimed b = g.Add<BombTimed>();
		b.radius = 4.5f; b.force = 40; b.time = time;
		b.sprite = Sprite("sprite", g, name.ToLower()).gameObject;
		RadiusInd r = Obj<RadiusInd>("RadiusInd", g);
		r.source = dot; r.target = g.transform; r.Radius = 4.5f;
		// Ring dots sit at angle 2πi/NrOfPoints on a circle of radius 4.5, the same figure given
		// to the bomb and to the indicator; i 0 lands at (4.5, 0).
		for (int i = 0; i < r.NrOfPoints; i++) {
			float a = 2 * Mathf.PI * i / r.NrOfPoints;
			Sprite("Dot", r.gameObject, "dot", 4.5f * Mathf.Cos(a), 4.5f * Mathf.Sin(a)).transform.localPosition += new Vector3(0, 0, -1);
		}
		b.radiusIndicator = r.gameObject;
		TimedProgress tp = Obj<TimedProgress>("TimedProgress", g, 0, 1.5f);
		tp.bomb = b;
		tp.green = Sprite("green", tp.gameObject, "progress_green");
		b.timeIndicator = tp.gameObject;
		return Asset(g);
	}
}

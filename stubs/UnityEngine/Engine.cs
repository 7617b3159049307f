// Stand-in of the engine's host: object registry, frame loop, messages, destroy and Instantiate, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static float FrameTime = 1f / 30f;
		public static List<string> Output = new List<string>();
		public static IEnumerable<GameObject> SceneObjects { get { return Live().ToList(); } }

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string name, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int frame, defer, pendingLevel = -1;
		static bool inFrame, quiet;
		static float fixedAcc;

		public static void Print(string line) {
			Output.Add(line);
			Console.WriteLine(line);
		}

		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

		public static void MakeAsset(GameObject go) {
			List<GameObject> l = new List<GameObject>();
			go.Subtree(l, true);
			foreach (GameObject g in l) g.asset = true;
		}

		public static void Reset() {
			quiet = true;
			foreach (GameObject g in all.ToArray()) if (g.transform == null || g.transform.parent == null) DestroyNow(g);
			all.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingWake.Clear();
			Output.Clear();
			pendingLevel = -1; defer = 0; fixedAcc = 0f; inFrame = quiet = false;
			Time.time = 0f; Time.deltaTime = 0f; Time.timeScale = 1f;
			Input.Reset();
			Application.loadedLevel = 0; Application.loadedLevelName = scenes.Count > 0 ? scenes[0].name : "";
		}

		// ---- registry ----
		internal static void Register(GameObject go) { all.Add(go); }
		internal static IEnumerable<GameObject> Live() { return all.Where(g => !g.destroyed && !g.asset); }
		internal static List<Object> FindAll(Type t) {
			List<Object> l = new List<Object>();
			foreach (GameObject g in all)
				if (!g.destroyed && !g.asset && g.activeFlag)
					foreach (Component c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) l.Add(c);
			return l;
		}

		// Scene behaviours: roots in creation order, each followed by its children, components in order added.
		static List<MonoBehaviour> Behaviours() {
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && !g.asset && (g.transform == null || g.transform.parent == null)) g.Subtree(l, true);
			return l.SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>().ToList();
		}
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.go.activeFlag && !mb.go.asset && mb.enabled; }

		// ---- messages ----
		static MethodInfo Find(Type t, string name, bool withArg) {
			if (methods.TryGetValue((t, name, withArg), out MethodInfo m)) return m;
			MethodInfo zero = null, one = null;
			for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name) {
						int n = mi.GetParameters().Length;
						if (n == 0 && zero == null) zero = mi;
						if (n == 1 && one == null) one = mi;
					}
			m = withArg ? one ?? zero : zero ?? one;
			methods[(t, name, withArg)] = m;
			return m;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg, bool withArg = false) {
			MethodInfo m = Find(mb.GetType(), name, withArg || arg != null);
			if (m == null) return null;
			object r = Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			return r is IEnumerator e ? StartCo(mb, e) : r;
		}

		static object Invoke(object target, MethodInfo m, object[] args) {
			try {
				return m.Invoke(target, args);
			} catch (Exception e) {
				Exception x = e is TargetInvocationException ? e.InnerException ?? e : e;
				Print("Exception: " + x.GetType().Name + ": " + x.Message + " (in " + m.DeclaringType.Name + "." + m.Name + ")");
				Console.Error.WriteLine(x);
				return null;
			}
		}

		internal static void Wake(MonoBehaviour mb) {
			if (!mb.awoken && defer > 0) {
				if (!pendingWake.Contains(mb)) pendingWake.Add(mb);
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && !mb.destroyed && mb.go.activeFlag) Call(mb, "OnEnable", null);
		}

		internal static void Created(MonoBehaviour mb) {
			mb.createdFrame = frame;
			if (defer > 0) pendingWake.Add(mb);
			else if (mb.go.activeFlag && !mb.go.asset) Wake(mb);
		}

		static void FlushWake() {
			if (defer > 0) return;
			MonoBehaviour[] l = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (MonoBehaviour mb in l) if (!mb.destroyed && !mb.awoken && mb.go.activeFlag && !mb.go.asset) Wake(mb);
		}

		// A new component's null serialized strings and arrays/lists become "" and empty ones.
		internal static void SerializerDefaults(MonoBehaviour mb) {
			foreach (FieldInfo f in SerializedFields(mb.GetType())) {
				if (f.GetValue(mb) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(mb, "");
				else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
			}
		}

		static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> SerializedFields(Type type) {
			if (serialized.TryGetValue(type, out List<FieldInfo> l)) return l;
			l = new List<FieldInfo>();
			for (Type b = type; b != null && b.Assembly != typeof(Object).Assembly; b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
						l.Add(f);
			serialized[type] = l;
			return l;
		}
		/// <summary>
		/// Only primitives, strings, enums, engine objects and engine structs count here. Fields of
		/// user-defined [Serializable] classes are therefore neither defaulted nor copied by
		/// Instantiate, unlike Unity, which serializes them; a clone keeps their initializer
		/// values.
		/// </summary>
		static bool Plain(Type t) {
			return t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly);
		}
		static bool Serializable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}

		// ---- Instantiate ---- (engine components: every instance field but [NonSerialized] runtime state)
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			defer++;
			try {
				GameObject root = CopyTree(src, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map.ToList())
					if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
				root.transform.par = null;
				if (pos.HasValue) root.transform.localPosition = pos.Value;
				if (rot.HasValue) root.transform.localRotation = rot.Value;
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Value is MonoBehaviour mb) Created(mb);
				return map[original];
			} finally {
				defer--;
				FlushWake();
			}
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag; g.layer = src.layer; g.activeFlag = src.activeFlag;
			map[src] = g;
			foreach (Component c in src.comps) {
				if (c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				if (n is Transform t) g.SetTransform(t);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children.ToArray())
				if (!ch.gameObject.destroyed) CopyTree(ch.gameObject, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
			if (src is MonoBehaviour && src.GetType().Assembly != typeof(Object).Assembly) {
				foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				return;
			}
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a) {
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(CopyValue(x, map));
				return r;
			}
			return v;
		}

		// ---- destroy ----
		internal static void DestroyLater(Object obj, float t) {
			if ((object)obj != null) destroys.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj) {
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject g) {
				if (g.transform != null) {
					foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
					g.transform.par?.children.Remove(g.transform);
					g.transform.par = null;
				}
				foreach (Component c in g.comps.ToArray()) DestroyComponent(c);
				g.destroyed = true;
				all.Remove(g);
			} else if (obj is Component c) {
				// Destroying a Transform here destroys its whole GameObject; Unity refuses to
				// destroy a Transform and logs an error instead.
				if (c is Transform) DestroyNow(c.go);
				else {
					DestroyComponent(c);
					c.go.comps.Remove(c);
				}
			} else obj.destroyed = true;
		}

		/// <summary>
		/// Only OnDisable is sent, and only to an enabled, awake, active behaviour; no OnDestroy
		/// message ever reaches a destroyed behaviour here, unlike Unity.
		/// </summary>
		static void DestroyComponent(Component c) {
			if (!quiet && c is MonoBehaviour mb && mb.enabled && mb.go.activeFlag && !mb.go.asset && mb.awoken) Call(mb, "OnDisable", null);
			c.destroyed = true;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator it) {
			Coroutine co = new Coroutine { owner = mb, it = it };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co) {
			co.lastFrame = frame;
			bool more;
			try {
				more = co.it.MoveNext();
			} catch (Exception x) {
				Print("Exception: " + x.GetType().Name + ": " + x.Message + " (in coroutine of " + co.owner.GetType().Name + ")");
				Console.Error.WriteLine(x);
				more = false;
			}
			if (!more) co.done = true;
			else if (co.it.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		/// <summary>
		/// Any yielded value other than WaitForSeconds, WWW or a Coroutine resumes after the next
		/// frame's Update. Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at other points
		/// of the frame.
		/// </summary>
		static bool Ready(Coroutine co) {
			object y = co.it.Current;
			if (y is WaitForSeconds) return Time.time >= co.until;
			if (y is WWW w) return w.isDone;
			if (y is Coroutine c) return c.done;
			return true;
		}

		internal static void StopCoroutinesOn(GameObject g) {
			foreach (Coroutine co in coroutines) if (co.owner.go == g) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float t) { invokes.Add((mb, name, Time.time + t)); }

		// ---- the frame ----
		public static void Step() {
			frame++;
			inFrame = true;
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			Time.deltaTime = dt;
			Input.NewFrame();

			for (bool again = true; again; ) {
				again = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.started && mb.awoken && Runs(mb)) {
						mb.started = true;
						again = true;
						Call(mb, "Start", null);
					}
			}

			fixedAcc += FrameTime * Time.timeScale;
			while (Time.fixedDeltaTime > 0f && fixedAcc >= Time.fixedDeltaTime - 1e-5f) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Phase("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;

			Phase("Update");

			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed || !co.owner.go.activeFlag) co.done = true;
				else if (co.lastFrame < frame && Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);

			foreach (var inv in invokes.ToArray())
				if (inv.due <= Time.time + 1e-5f) {
					invokes.Remove(inv);
					if (!inv.mb.destroyed) Call(inv.mb, inv.name, null);
				}

			Phase("LateUpdate");

			foreach (var d in destroys.ToArray())
				if (d.due <= Time.time + 1e-5f) {
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			coroutines.RemoveAll(co => co.owner.destroyed);
			inFrame = false;
			if (pendingLevel >= 0) {
				int l = pendingLevel;
				pendingLevel = -1;
				LoadNow(l);
			}
		}

		static void Phase(string name) {
			// Calls go in the fixed hierarchy order that Behaviours() builds. Unity guarantees no
			// order between scripts unless an execution order is set, so code that works here may
			// rely on this order.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.createdFrame < frame && Runs(mb)) Call(mb, name, null);
		}

		// ---- scenes ----
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
		internal static void RequestLoad(int i) {
			if (i < 0 || i >= scenes.Count) {
				Print("LoadLevel: no scene " + i);
				return;
			}
			if (inFrame) pendingLevel = i;
			else LoadNow(i);
		}

		// Ends the scene: its root objects go (but the templates, and on a load those kept), so OnDisable runs.
		static void EndScene(bool load) {
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && !g.asset && !(load && g.keep) && g.transform.parent == null) DestroyNow(g);
		}

		static void LoadNow(int i) {
			EndScene(true);
			coroutines.RemoveAll(co => co.owner.destroyed);
			Application.loadedLevel = i;
			Application.loadedLevelName = scenes[i].name;
			Build(scenes[i].build);
		}

		// The program ends, and the scene with it.
		public static void Quit() { EndScene(false); }

		// Runs build as a scene load does: Awake/OnEnable of what it creates come after it returns (assets get none).
		public static void Build(Action build) {
			defer++;
			try {
				build();
			} finally {
				defer--;
				FlushWake();
			}
		}
	}
}

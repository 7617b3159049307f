// Stand-in of the engine's GameObject, written from its callers in src/ and stubs/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeFlag = true, asset, keep;
		Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			Engine.Register(this);
			if (withTransform) AddComponent(typeof(Transform));
		}

		public Transform transform { get { return tr; } }
		internal void SetTransform(Transform t) { tr = t; }
		public GameObject gameObject { get { return this; } }

		public bool active {
			get { return activeFlag; }
			set {
				if (activeFlag == value) return;
				activeFlag = value;
				if (asset || destroyed) return;
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) {
						if (value) Engine.Wake(mb);
						else if (mb.enabled && mb.awoken) Engine.Call(mb, "OnDisable", null);
					}
				if (!value) Engine.StopCoroutinesOn(this);
			}
		}
		public void SetActiveRecursively(bool v) {
			active = v;
			foreach (Transform c in tr.children.ToArray()) c.gameObject.SetActiveRecursively(v);
		}

		public bool CompareTag(string t) { return tag == t; }
		/// <summary>
		/// Returns null for a tag that was never defined, unlike Unity, which throws a
		/// UnityException for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string t) {
			foreach (GameObject g in Engine.Live()) if (g.activeFlag && g.tag == t) return g;
			return null;
		}
		/// <summary>
		/// The whole string is compared with each name, so a slash-separated path never matches
		/// here, whereas Unity walks such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string n) {
			foreach (GameObject g in Engine.Live()) if (g.activeFlag && g.name == n) return g;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType t) {
			GameObject g = new GameObject(t.ToString());
			Primitives.Build(g, t);
			return g;
		}

		public Component AddComponent(Type t) {
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (c is Transform t2) tr = t2;
			if (c is MonoBehaviour mb) {
				Engine.SerializerDefaults(mb);
				Engine.Created(mb);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t) {
			foreach (Component c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type t) {
			return comps.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
		}
		public T[] GetComponents<T>() where T : class { return comps.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		internal void Subtree(List<GameObject> l, bool includeInactive) {
			if (!includeInactive && !activeFlag) return;
			l.Add(this);
			foreach (Transform c in tr.children) c.gameObject.Subtree(l, includeInactive);
		}
		List<Component> InChildren(Type t, bool includeInactive) {
			List<GameObject> l = new List<GameObject>();
			Subtree(l, includeInactive);
			return l.SelectMany(g => g.comps).Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToList();
		}
		public Component GetComponentInChildren(Type t) { return InChildren(t, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component[] GetComponentsInChildren(Type t) { return InChildren(t, false).ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : class { return InChildren(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string m) { SendMessage(m, null); }
		public void SendMessage(string m, object arg) {
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && !asset) Engine.Call(mb, m, arg, true);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}
}

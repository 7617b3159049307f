// Stand-in of the engine's Object, written from its callers in src/ and stubs/.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !this); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void DestroyObject(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Given a child object, this stub keeps its whole root hierarchy; Unity's
			// DontDestroyOnLoad only works on root GameObjects.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
		public static Object[] FindSceneObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
		public static Object FindObjectOfType(Type type) {
			List<Object> l = Engine.FindAll(type);
			return l.Count > 0 ? l[0] : null;
		}
	}
}

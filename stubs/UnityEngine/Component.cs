// Stand-in of the engine's Component, written from its callers in src/ and stubs/.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		/// <summary>
		/// A component with no GameObject reads its name as null and ignores a set here; in Unity
		/// every component belongs to a GameObject.
		/// </summary>
		public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }
		public bool CompareTag(string t) { return go.CompareTag(t); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public HingeJoint hingeJoint { get { return go.hingeJoint; } }

		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		bool en = true;
		public bool enabled {
			get { return en; }
			set {
				if (en == value) return;
				en = value;
				if (go != null && go.active && !go.asset && !destroyed && this is MonoBehaviour mb && mb.awoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}
}

// The start: helpers that build scene objects and templates in code, as the editor would have.
using System;
using UnityEngine;

public static class Build {
	public const int UILayer = 9;

	// A new object under parent at local position (x, y, z).
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(this GameObject go) where T : Component {
		return go.AddComponent(typeof(T)) as T;
	}

	// An object with one component of type T.
	public static T Obj<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component {
		return Obj(name, parent, x, y, z).Add<T>();
	}

	public static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

	public static GameObject Layer(this GameObject go, int layer) { go.layer = layer; return go; }

	public static GameObject Scaled(this GameObject go, float x, float y, float z = 1) {
		go.transform.localScale = new Vector3(x, y, z);
		return go;
	}

	// Marks go (and its subtree) as a template outside the scene.
	public static GameObject Asset(GameObject go) {
		Engine.MakeAsset(go);
		return go;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d = 1, bool trigger = false) {
		BoxCollider b = go.Add<BoxCollider>();
		b.size = new Vector3(w, h, d);
		b.isTrigger = trigger;
		return b;
	}

	public static SphereCollider Sphere(GameObject go, float r, bool trigger = false) {
		SphereCollider s = go.Add<SphereCollider>();
		s.radius = r;
		s.isTrigger = trigger;
		return s;
	}

	public static Rigidbody Body(GameObject go, bool kinematic = false, bool gravity = true) {
		Rigidbody r = go.Add<Rigidbody>();
		r.isKinematic = kinematic;
		r.useGravity = gravity;
		r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		return r;
	}

	public static AudioClip Clip(string name) {
		return new AudioClip(name);
	}

	public static UILabel Label(string name, GameObject parent, float x, float y, string text = "") {
		UILabel l = Obj<UILabel>(name, parent, x, y);
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName, float x = 0, float y = 0) {
		UISprite s = Obj<UISprite>(name, parent, x, y);
		s.spriteName = spriteName;
		return s;
	}

	// A UI button: a message to target's function on click, a collider on the UI layer, a blank sprite.
	public static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string function, float w = 100, float h = 60) {
		GameObject go = Obj(name, parent, x, y).Layer(UILayer);
		UIButtonMessage m = go.Add<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		Box(go, w, h);
		Sprite("Background", go, "btn_" + name);
		return go;
	}

	// A camera tagged tag, looking along +z, orthographic.
	public static Camera Cam(string name, string tag, float x, float y, float size) {
		GameObject go = Obj(name, null, x, y, -100).Tagged(tag);
		Camera c = go.Add<Camera>();
		c.orthographicSize = size;
		return c;
	}

	// An effect template: particles that end by themselves and then remove their object.
	public static GameObject Effect(string name) {
		GameObject go = Obj(name);
		go.Add<ParticleSystem>();
		go.Add<CFX_AutoDestructShuriken>();
		go.Add<CFX_ShurikenThreadFix>();
		return go;
	}
}

// Stand-in of the NotificationCenter script library, written from the callers in src/.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Observers of a name get each posted notification by SendMessage(name, notification) to their
// object. Observers whose object is gone (e.g. after a scene load) are dropped.
public class NotificationCenter {
	public class Notification {
		public Component sender;
		public Hashtable data;

		public Notification(Component sender, string name, Hashtable data) {
			this.sender = sender;
			this.data = data;
		}
	}

	static NotificationCenter defaultCenter;
	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter {
		get {
			if (defaultCenter == null) defaultCenter = new NotificationCenter();
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
		list.RemoveAll(o => o == null);
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void PostNotification(Component sender, string name) {
		PostNotification(sender, name, null);
	}

	public void PostNotification(Component sender, string name, Hashtable data) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) return;
		list.RemoveAll(o => o == null);
		Notification n = new Notification(sender, name, data);
		foreach (Component o in list.ToArray()) {
			if (o != null) o.gameObject.SendMessage(name, n);
		}
	}
}

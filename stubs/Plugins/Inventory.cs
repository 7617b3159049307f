// Stand-in of NGUI's example inventory (items, databases, equipment, storage and item slots), written from the callers in src/;
// compiled with the game's scripts (src/Game.csproj), as the library's examples are.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body, Boots }

	public int id16;
	public string name = "";
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
}

[System.Serializable]
public class InvGameItem {
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem) {
		this.baseItem = baseItem;
	}

	public string name {
		get { return baseItem == null ? null : quality + " " + baseItem.name; }
	}
}

// An item ID is the database ID in the high 16 bits and the item's id16 in the low 16 bits.
public class InvDatabase : MonoBehaviour {
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list {
		get {
			Object[] found = Object.FindObjectsOfType(typeof(InvDatabase));
			InvDatabase[] dbs = new InvDatabase[found.Length];
			for (int i = 0; i < found.Length; i++) dbs[i] = (InvDatabase)found[i];
			return dbs;
		}
	}

	public static InvBaseItem FindByID(int id32) {
		foreach (InvDatabase db in list) {
			if (db.databaseID != (id32 >> 16)) continue;
			foreach (InvBaseItem item in db.items) {
				if (item.id16 == (id32 & 0xFFFF)) return item;
			}
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour {
	InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		return mItems[(int)slot];
	}

	// Puts item in the slot and returns what was there; an item of another slot is handed back.
	// The slot's attachment points below this object then show the item's attachment.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		foreach (InvAttachmentPoint p in GetComponentsInChildren<InvAttachmentPoint>())
			if (p.slot == slot) p.Attach(item != null ? item.baseItem.attachment : null);
		return prev;
	}

	public InvGameItem Equip(InvGameItem item) {
		return Replace(item.baseItem.slot, item);
	}
}

public class UIItemStorage : MonoBehaviour {
	public int maxItemCount = 8;
	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) {
		return slot >= 0 && slot < mItems.Count ? mItems[slot] : null;
	}

	public InvGameItem Replace(int slot, InvGameItem item) {
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}

// A slot shows its item's name on label; a click swaps the item held by the pointer with the slot's.
public abstract class UIItemSlot : MonoBehaviour {
	public UILabel label;
	public static InvGameItem held;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick() {
		if (held != null || observedItem != null) held = Replace(held);
		Update();
	}

	protected void Update() {
		if (label != null) {
			InvGameItem item = observedItem;
			label.text = item != null ? item.name : "";
		}
	}
}

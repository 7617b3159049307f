// The start: a small scene for the NGUI inventory example scripts: a database of a few items, equipment and slots.
using UnityEngine;
using static Build;

/// <summary>
/// Builds a stand-alone scene around a hero with InvEquipment. Sword, Shield, Armor and Boots go
/// into an InvDatabase with ids 0 to 3, one slot each and a sprite template as the attached model.
/// The hero gets an attachment point per slot and EquipItems with ids 0 and 2. The screen gets a
/// random-equip button, four equipment slots and two bag slots, each with a label and an 80 by 80
/// box.
/// </summary>
public static class SceneInventory {
	public static void Build() {
		Cam("Main Camera", "MainCamera", 0, 0, 384);
		InvDatabase db = Obj<InvDatabase>("ItemDatabase");
		string[] names = { "Sword", "Shield", "Armor", "Boots" };
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
		GameObject hero = Obj("Hero");
		InvEquipment eq = hero.Add<InvEquipment>();
		hero.Add<EquipItems>().itemIDs = new[] { 0, 2 };
		for (int i = 0; i < 4; i++) {
			GameObject model = Asset(Sprite(names[i] + "Model", null, "item_" + names[i].ToLower()).gameObject);
			db.items.Add(new InvBaseItem { id16 = i, name = names[i], slot = slots[i], minItemLevel = 1, maxItemLevel = 10, attachment = model });
			// Attachment points are named after their slot, as in WeaponPoint, and step down 30
			// units from y 40.
			Obj<InvAttachmentPoint>(slots[i] + "Point", hero, 1, 40 - 30 * i).slot = slots[i];
		}
		Button("EquipRandom", null, 0, -300, null, "", 160, 60).Add<EquipRandomItem>().equipment = eq;
		UIItemStorage bag = Obj<UIItemStorage>("Bag");
		for (int i = 0; i < 4; i++) {
			UIEquipmentSlot s = Obj<UIEquipmentSlot>(slots[i] + "Slot", null, -300, 200 - 100 * i);
			s.equipment = eq; s.slot = slots[i]; s.label = Label(s.name + "Item", s.gameObject, 0, 0);
			Box(s.gameObject, 80, 80);
		}
		for (int i = 0; i < 2; i++) {
			UIStorageSlot s = Obj<UIStorageSlot>("BagSlot" + i, null, 100 + 100 * i, 0);
			s.storage = bag; s.slot = i; s.label = Label(s.name + "Item", s.gameObject, 0, 0);
			Box(s.gameObject, 80, 80);
		}
	}
}

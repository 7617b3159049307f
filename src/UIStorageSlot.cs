/*
 * Backs a UIItemSlot with a UIItemStorage, reading and replacing the item at an integer slot
 * index.
 */
using UnityEngine;

/// <summary>
/// Item slot is a UI element representing an inventory slot.
/// Clicking on an item slot opens up a selection menu showing all items that can be applied to this slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Storage container this slot will be pulling values from.
	/// </summary>

	public UIItemStorage storage;
	/// <summary>
	/// Without storage assigned, the slot shows nothing and Replace returns the given item
	/// unchanged.
	/// </summary>
	public int slot;

	/// <summary>
	/// Inventory that will be used to perform sanity checks.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Try to equip the specified item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}

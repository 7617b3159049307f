/*
 * Connects a UIItemSlot to one slot of an InvEquipment: the shown item is read from equipment for
 * that slot, and a replacement is passed to equipment.Replace.
 */
using UnityEngine;

/// <summary>
/// Item slot is a UI element representing a slot of an InvEquipment object.
/// Clicking on an item slot opens up a selection menu showing all items that can be applied to this slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{

    /// <summary>
    /// Equipment this slot will be pulling values from.
    /// </summary>

    public InvEquipment equipment;
    /// <summary>
    /// Without equipment assigned, observedItem is null and Replace hands the offered item straight
    /// back, so nothing is stored.
    /// </summary>
    public InvBaseItem.Slot slot;

    /// <summary>
    /// Equipment that will be used to perform sanity checks.
    /// </summary>

    protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

    /// <summary>
    /// Try to equip the specified item.
    /// </summary>

    protected override InvGameItem Replace(InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}

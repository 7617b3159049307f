/*
 * On click, picks a random base item from the first InvDatabase and equips a new InvGameItem of
 * random quality and level into the assigned equipment.
 */
using UnityEngine;

/// <summary>
/// Test script showing how can a random item be granted the player.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Equipment that will be receiving the items.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// When the object is clicked, give the player a random item.
	/// </summary>

	void OnClick ()
	{
		// No equipment specified, nothing to do
		if (equipment == null) return;

		// Get the item database
		var list = InvDatabase.list[0].items;
		// Returning here keeps Random.Range from indexing an empty list.
		if (list.Count == 0) return;

		int qualityLevels = 12;

		// Pick a random base item from the database
		int i = Random.Range(0, list.Count);
		// The list index i also serves as the new item's ID.
		InvBaseItem baseItem = list[i];

		// Create a new item
		InvGameItem gameItem = new InvGameItem(i, baseItem);
		// Integer Random.Range excludes 12, giving quality indexes 0 to 11.
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(gameItem);
	}
}

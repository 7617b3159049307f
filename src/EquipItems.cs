/*
 * At Start, each listed ID is looked up in InvDatabase and wrapped in an InvGameItem with random
 * quality and a level between the base item's minItemLevel and maxItemLevel. Each item is equipped
 * into an InvEquipment on the same object, which is added if absent, and the component then
 * removes itself.
 */
using UnityEngine;

/// <summary>
/// The idea behind this script is that you should never hard-code item IDs.
/// You should instead find items using their name: InvDatabase.FindItem("name").
/// The short-hand way of doing this is using indexer syntax:
/// InvDatabase database = InvDatabase.list[0];
/// InvBaseItem item = database["Shield of Light"];
/// This script only exists only for when you need to give hard-coded item IDs
/// to something such as a building materials that must give out a specific item upon completion.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();
			if (inv == null) inv = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes its upper bound, so quality indexes run from 0 to 11.
			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					inv.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Runs even when no IDs are given, so this component always removes itself after one Start
		// while the object and its equipment remain.
		Destroy(this);
	}
}

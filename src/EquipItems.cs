using UnityEngine;

/// <summary>
/// Example script showing how items can be equipped to a character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;
	
	/// <summary>
	/// Runs once; at the end only this component is destroyed and the game object stays.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Item has to be equipable in order for this to work
			// Make sure there is an "inventory"
			InvEquipment inventory = GetComponent<InvEquipment>();
			// Adds the inventory component when absent so Equip always has a target.
			if (inventory == null) inventory = gameObject.AddComponent<InvEquipment>();
			
			// Random.Range with ints excludes the upper bound, so quality falls in 0 to 11.
			int matLen = 12;
			
			// Go through the IDs
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				// Unknown IDs are skipped with a warning.
				InvBaseItem bi = InvDatabase.FindByID(id);
				
				if (bi != null)
				{
					// Create a new equipment
					InvGameItem item = new InvGameItem(id, bi);
					// Give it some random quality
					item.quality = (InvGameItem.Quality)Random.Range(0, matLen);
					// Give it some random item level
					item.itemLevel = NGUITools.RandomRange( bi.minItemLevel, bi.maxItemLevel);
					// Equip this item
					inventory.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		
		// Destroy this script since we don't need it anymore
		Destroy(this);
	}
}

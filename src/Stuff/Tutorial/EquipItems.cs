using UnityEngine;

/// <summary>
/// Simple script helper that equips the items with the specified IDs.
/// This allows to easily equip items in the editor by dragging this script onto the game object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			
			// InvEquipment is added when missing, so the items always have a target.
			if (eq == null) 
				eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range(int,int) excludes the max, so qualities fall in 0..11.
			var qualities = 12;
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem template = InvDatabase.FindByID(id);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(id, template);

					item.quality = (InvGameItem.Quality)Random.Range(0,qualities);
					// The level is drawn from the template's own min/max item levels.
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// The component removes itself after one run, even with no IDs.
		Destroy(this);
	}
}

// Stand-in for NGUI's example inventory (InvDatabase, InvBaseItem, InvGameItem, InvEquipment): a database
// of item templates by id and an equipment that holds what it equips.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public int id;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Sturdy }
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	public readonly int baseItemID;
	public readonly InvBaseItem baseItem;
	public InvGameItem(int id, InvBaseItem bi) { baseItemID = id; baseItem = bi; }
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in FindObjectsOfType<InvDatabase>())
			foreach (InvBaseItem item in db.items) if (item.id == id) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	public readonly List<InvGameItem> equipped = new List<InvGameItem>();
	public InvGameItem Equip(InvGameItem item) { equipped.Add(item); return item; }
}

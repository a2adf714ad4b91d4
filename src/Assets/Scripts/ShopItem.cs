/*
 * Holds a price label and the consumable kind of one shop entry.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public UILabel price;

	public ConsumableType type;

	public enum ConsumableType
	{
		Mana,
		Ant,
		Gears,
		SmallHP,
		BigHP,
	}
}

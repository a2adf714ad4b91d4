/*
 * Returns the UnitCharacteristics component of newClassPrefab, or null when it has none.
 */
using UnityEngine;

public class UpgradeToClass : MonoBehaviour 
{
	public GameObject newClassPrefab;
	
	
	public UnitCharacteristics getCharacteristics()
	{
		return newClassPrefab.GetComponent<UnitCharacteristics>();
	}
}

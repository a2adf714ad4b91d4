/*
 * In Start, passes power, which is 10, to changeHitPoints on the same object's
 * UnitCharacteristics, then removes itself.
 */
using UnityEngine;

public class InstantlyEffect : MonoBehaviour
{
    int power = 10;
    private UnitCharacteristics stats;
	
	// Use this for initialization
	void Start () 
    {
		stats = GetComponent<UnitCharacteristics>();
        stats.changeHitPoints(power);
        DestroyObject(this);
	}
}

/*
 * Holds the level and the upgrade class that a turret level button stands for.
 */
using UnityEngine;

public class TurretLevelButton : MonoBehaviour
{
	public int level;
	public TurretUpgradeData.UpgradeClass turretClass;
}

using System.Runtime.CompilerServices;
using UnityEngine;


/// <summary>
/// Struct pairing an upgrade class with a level. As a struct, it is copied by value, and its
/// default equality compares both fields.
/// </summary>
public struct TurretUpgradeKey
{
    public TurretUpgradeData.UpgradeClass upgradeClass;
    public int level;
	
    public TurretUpgradeKey (TurretUpgradeData.UpgradeClass upgradeClass_, int level_) {
        upgradeClass = upgradeClass_;
        level = level_;
    }
}

/*
 * A Puddle tied to a turret type, which subclasses use to look up upgrades and name the attacker.
 */
using UnityEngine;

public abstract class TurretPuddle : Puddle
{
    public Turret.Type turretType;
}

/*
 * Serializable pair of a turret type and the level number it is tied to.
 */
using System;
using UnityEngine;

[Serializable]
public class TurretUnlockLevel
{
	public int level;
	public Turret.Type type;
}

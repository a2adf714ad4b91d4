/*
 * Asset that stores one building's title, icon, type, level, cost, combat numbers, prefab, next
 * prefabs and shell.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingData : ScriptableObject {
    public string title;
    public Texture icon;

    /// <summary>
    /// An unset type reads as Other, the enum's first member, with value 0.
    /// </summary>
    public BuildingData.BuildingType type;
    public int level;
    public int cost;
    public int attack;
    public int defence;
    public int frequency;

    public GameObject prefab;
    public List<GameObject> nextPrefabs;
    public GameObject shell;

    public enum BuildingType {
        Other,
        ArchersTower,
        Barracks,
        MagiciansTower,
        ArtilleryTower,
    }

    public enum DamageType {
        Physical,
        Magical
    }

    public enum AttackType {
        Single,
        Area
    }
}

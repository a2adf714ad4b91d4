/*
 * Serializable amount of one resource type, with iconName picking the UI sprite name for that
 * type.
 */
using System;
using UnityEngine;


[Serializable]
public class ResourceData {
    public ResourceType type;
    public int count;

    public enum ResourceType {
        Red,
        Blue,
        Gear,
        Hammer,
        Gold
    }

    /// <summary>
    /// Gold and any value outside the enum both map to the gold icon, so a new type added to the
    /// enum shows the gold icon until a case is added here.
    /// </summary>
    public string iconName
    {
        get
        {
            switch (type)
            {
                case ResourceType.Blue:
                    return "icon_blue";
                case ResourceType.Red:
                    return "icon_red";
                case ResourceType.Gear:
                    return "icon_zubec";
                case ResourceType.Hammer:
                    return "icon_molot";
                default:
                    return "icon_gold";
            }
        }
    }
}

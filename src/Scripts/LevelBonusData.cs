/*
 * Weighted bonus option with a jackpot flag. findResource returns the first resource of the given
 * type, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBonusData : ScriptableObject {

    public bool isJackpot;

    public int weight;

    public List<ResourceData> resources;

    public ResourceData findResource(ResourceData.ResourceType res)
    {
        return resources.Find(item => item.type == res);
    }
	
}

/*
 * Asset recommending one armor, sword, fence or trap item, with its item level, for a given level.
 */
using UnityEngine;

public class RecommendedItemData : ScriptableObject {

    public int level;
    public KingUpgradesWindow.SkillType skillType;

    public KingArmorData armor;
    public KingSwordData sword;
    public KingFenceData fence;
    public TrapData trap;

    public int itemLevel = 0;
    public bool isSkill = true;
}

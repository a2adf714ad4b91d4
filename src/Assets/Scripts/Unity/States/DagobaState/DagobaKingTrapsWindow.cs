/*
 * Shows buy icons for up to four offers: a trap, a sword, an armor and a fence, each passed with
 * its level and skipped when null. showItems builds parallel lists of sprite, cost, prefab, trap
 * flag and skill type in that fixed order, then picks a layout by how many offers there are.
 * showIcons places one icon at each position of that layout, and OK goes to PDagobaKingTrapsState.
 */
using UnityEngine;
using System.Collections.Generic;

public class DagobaKingTrapsWindow : MonoBehaviour {
    public UILabel text;

    public List<Transform> onePos;
    public List<Transform> twoPos;
    public List<Transform> threePos;

    public GameObject roundPrefab;
    public GameObject rectPrefab;
    
    public void showItems(TrapData trap, int trapLevel, KingSwordData sword, int swordLevel, 
                          KingArmorData armor, int armorLevel, KingFenceData fence, int fenceLevel) {
        // These lists stay index-aligned: entry i in each list describes the same offer.
        List<string> items = new List<string>();
        List<int> costs = new List<int>();
        List<GameObject> prefabs = new List<GameObject>();
        List<bool> trapsList = new List<bool>();
        List<KingUpgradesWindow.SkillType> skillsList = new List<KingUpgradesWindow.SkillType>();
        if (trap != null) {
            items.Add(trap.traps[trapLevel].spriteName);
            costs.Add(trap.getLevelCost(trapLevel));
            // The trap uses the round prefab, and the king upgrades use the rectangular one.
            prefabs.Add(roundPrefab);
            trapsList.Add(true);
            skillsList.Add(KingUpgradesWindow.SkillType.Armor);
        }
        if (sword != null) {
            items.Add(sword.levels[swordLevel].spriteName);
            costs.Add(sword.getLevelCost(swordLevel));
            prefabs.Add(rectPrefab);
            trapsList.Add(false);
            skillsList.Add(KingUpgradesWindow.SkillType.Sword);
        }
        if (armor != null) {
            items.Add(armor.levels[armorLevel].spriteName);
            costs.Add(armor.getLevelCost(armorLevel));
            prefabs.Add(rectPrefab);
            trapsList.Add(false);
            skillsList.Add(KingUpgradesWindow.SkillType.Armor);
        }
        if(fence != null) {
            items.Add(fence.levels[fenceLevel].spriteName);
            costs.Add(fence.getLevelCost(fenceLevel));
            prefabs.Add(rectPrefab);
            trapsList.Add(false);
            skillsList.Add(KingUpgradesWindow.SkillType.Fence);
        }


        // For example, with only a sword and a fence there are two items, so twoPos is used, with
        // the sword at index 0 and the fence at index 1. Any count other than one or two uses
        // threePos.
        if (items.Count == 1) {
            showIcons(onePos, prefabs, items, costs, trapsList, skillsList);
        } else if (items.Count == 2) {
            showIcons(twoPos, prefabs, items, costs, trapsList, skillsList);
        } else {
            showIcons(threePos, prefabs, items, costs, trapsList, skillsList);
        }

    }

    private void showIcons(List<Transform> positions, List<GameObject> prefabs, List<string> items, List<int> costs,
                           List<bool> traps, List<KingUpgradesWindow.SkillType> skills) {
        // The loop runs over the positions, so every list must hold at least as many entries as
        // the chosen layout has positions.
        for (int i = 0; i < positions.Count; i++) {
            Transform pos = positions[i];
            GameObject prefab = prefabs[i];
            string name = items[i];
            int cost = costs[i];

            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            // Passing false keeps the prefab's local position, rotation and scale, so the icon
            // sits at the anchor.
            go.transform.SetParent(pos, false);

            DagobaKingTrapIcon icon = go.GetComponent<DagobaKingTrapIcon>();
            icon.sprite.spriteName = name;
            icon.cost.text = cost.ToString();
            icon.isTrap = traps[i];
            icon.skillType = skills[i];
        }
    }

    public void onOkClick() {
        States.State<PDagobaKingTrapsState>().onOkClick();
    }
}

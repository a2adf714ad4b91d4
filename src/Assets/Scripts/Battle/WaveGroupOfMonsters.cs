/*
 * Lists the ways to fill a hit-point budget with a list of monster types, either counting the
 * combinations or returning one by index. init must run first to read each prefab's
 * characteristics, which are kept in the same order as the monsters array. Each type except the
 * last takes 0, 1, 2, ... units while their hit points fit the remaining budget. The last type
 * takes enough units to cover what is left, rounding up. WaveMonstersSet is one entry of a
 * combination: a prefab, its characteristics and a unit count.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveGroupOfMonsters : MonoBehaviour
{
    public GameObject[] monsters;

    List<UnitCharacteristics> _monsters = new List<UnitCharacteristics>();
    void Awake()
    {

    }

    public void init()
    {
        foreach (GameObject m in monsters)
        {
            _monsters.Add(m.GetComponent<UnitCharacteristics>());
        }
    }

    void Update()
    {

    }

    public int findVariationsRecursive(int hpToSpend)
    {
        int startIndex = 0;
        int counts = findVariationsRecursive(hpToSpend, startIndex);
        Debug.Log("<color=cyan>total variants : " + counts + "</color>");
        return counts;
    }

    /// <summary>
    /// Every leaf counts as one combination, including a leaf with no units of the earlier types.
    /// Example: types of 100 and 40 hit points with a budget of 250 allow counts 0, 1 and 2 of the
    /// first type, so there are 3 combinations.
    /// </summary>
    public int findVariationsRecursive(int hpToSpend, int index)
    {
        int counts = 0;
        int unitsCount = 0;
        UnitCharacteristics currentUnit = _monsters[index];
        // Zero hit points would let the loop below run forever, so such a type is reported and
        // yields nothing.
        if (currentUnit.maxHitPoints == 0)
        {
            Debug.LogError("Invalid unit hitPoints : " + currentUnit.name);
            return 0;
        }
        //if it's the last one
        if (index == _monsters.Count - 1)
        {
            return 1;
        }
        //for example, we have only imp, so we isnert imp to formation;
        while (canInsertUnit(currentUnit, unitsCount, hpToSpend))
        {
            counts += findVariationsRecursive(hpToSpend - (currentUnit.maxHitPoints * unitsCount), index + 1);

            unitsCount++;
        }
        return counts;
    }

    public List<WaveMonstersSet> getVariantRecursive(int hpToSpend, int variant)
    {
        int currentIndex = 0;
        int currentVariant = 0;
        List<WaveMonstersSet> result = getVariantRecursive(hpToSpend, currentIndex, variant, ref currentVariant);
        if (result == null)
        {
            Debug.Log("<color=red>variant " + variant + " not found!</color>");
        }
        return result;
    }

    /// <summary>
    /// currentVariantIndex is shared by reference and advances at each leaf that is not the target,
    /// so leaves are numbered in the order the loops reach them.
    /// </summary>
    public List<WaveMonstersSet> getVariantRecursive(int hpToSpend, int index, int targetVariant, ref int currentVariantIndex)
    {

        int counts = 0;
        UnitCharacteristics currentUnit = _monsters[index];

        //if it's the last one
        if (index == _monsters.Count - 1)
        {
            if (currentVariantIndex == targetVariant)
            {
                Debug.Log("<color=green> target variant found! index=" + currentVariantIndex + ", totalHP = " + hpToSpend + "</color>");
                List<WaveMonstersSet> subResult = new List<WaveMonstersSet>();
                WaveMonstersSet forVariant = new WaveMonstersSet();
                forVariant.monster = monsters[index];
                // Example: with a budget of 250 and types of 100 and 40 hit points, target 0 takes
                // no 100s and gives 250 / 40 = 6.25, rounded up to 7; target 1 takes one 100 and
                // gives 150 / 40, rounded up to 4.
                forVariant.count = Mathf.CeilToInt((float)hpToSpend / (float)currentUnit.maxHitPoints);
                forVariant.chars = currentUnit;

                Debug.Log(forVariant.ToString());
                subResult.Add(forVariant);

                return subResult;
            }
            currentVariantIndex++;
            return null;
        }

        //for example, we have only imp, so we isnert imp to formation;
        while (canInsertUnit(currentUnit, counts, hpToSpend))
        {
            List<WaveMonstersSet> subResult = getVariantRecursive(hpToSpend - (currentUnit.maxHitPoints * counts), index + 1, targetVariant, ref currentVariantIndex);
           
            if (subResult != null)
            {
                // Sets are appended while unwinding, so the last type comes first; a zero count
                // adds no entry.
                if (counts > 0)
                {
                    WaveMonstersSet forVariant = new WaveMonstersSet();
                    forVariant.monster = monsters[index];
                    forVariant.count = counts;
                    forVariant.chars = currentUnit;
                    Debug.Log(forVariant.ToString());
                    subResult.Add(forVariant);
                }
                return subResult;
            }
            counts++;
        }
        return null;
    }

    /// <summary>
    /// True while count units of this type fit within the remaining hit points.
    /// </summary>
    bool canInsertUnit(UnitCharacteristics u, int count, int lastHP)
    {
        return ((u.maxHitPoints * count) <= lastHP);
    }
}

public class WaveMonstersSet : IClonable
{
    public int count;
    public GameObject monster;
    public UnitCharacteristics chars;

    public WaveMonstersSet()
    {

    }

    /// <summary>
    /// Shallow copy: the new set refers to the same prefab and characteristics objects.
    /// </summary>
    public IClonable clone()
    {
        return new WaveMonstersSet { count = this.count, monster = this.monster, chars = this.chars };
    }

    public override string ToString()
    {
        // Uses rich-text color tags for the Unity console, and needs both monster and chars to be
        // set.
        return "\tMonster : <color=yellow>" + monster.name + ", count : " + count + ", </color><color=purple>power: " + chars.power + "</color>";
    }
}

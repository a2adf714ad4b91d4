/*
 * Builds one enemy formation from a power budget, then releases its members onto wave tracks as
 * time passes. init places a formation prefab, spends part of the budget on one commander, and
 * lists every way to spend the rest on the slave types. It then picks one of those combinations at
 * random and pre-builds a hidden, disabled unit for each active position. The hidden units sit in
 * _cachedUnits under a key built from each position's delay and track, and spawnEnemy later pulls
 * them out by that key and hands them to the formation. init must therefore run before spawnEnemy,
 * and the search relies on _monstersForSpawn and monstersForSpawn holding the slaves in the same
 * descending-power order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FormationSpawn : EnemySpawn
{
    //----------------------------
    //      PUBLIC VARS
    //----------------------------

    public int xlsId;
    public GameObject formationPrefab;
    /// <summary>
    /// Budget before scaling; init multiplies it by the difficulty and then subtracts the
    /// commander's power, leaving what the slaves may use.
    /// </summary>
    public int _groupPower = 10;

    public GameObject[] commanders;
    public GameObject[] slaves;

    //----------------------------
    //      PRIVATE VARS
    //----------------------------

    Formation _formation;
    /// <summary>
    /// Slowest speed among the units spawned so far; int.MaxValue means none has spawned yet, which
    /// turns off the per-position delay offset in spawnEnemy.
    /// </summary>
    int _formationSpeed = int.MaxValue;
    /// <summary>
    /// Slave prefabs in the same order as _monstersForSpawn, so one index picks both a prefab and
    /// its characteristics.
    /// </summary>
    List<GameObject> monstersForSpawn = new List<GameObject>();
    List<UnitCharacteristics> _monstersForSpawn = new List<UnitCharacteristics>();

    /// <summary>
    /// Pre-built hidden units, keyed by (int)(delay * 100) + trackId of their formation position.
    /// </summary>
    Dictionary<int, GameObject> _cachedUnits = new Dictionary<int, GameObject>();

    public void init(float difficulty)
    {
        GameObject gm = (GameObject)Instantiate(formationPrefab);
        gm.transform.parent = transform;
        gm.transform.position = transform.position;
        _formation = gm.GetComponent<Formation>();

        // The cast truncates toward zero; for example, difficulty 1.5 with a budget of 10 gives
        // 15.
        _groupPower =(int)(difficulty * _groupPower);

        FormationPosition commanderSpawn = _formation.getCommanderSpawn();
        if (commanderSpawn != null)
        {
            enemyPrefab = null;

            UnitCharacteristics[] uc = new UnitCharacteristics[commanders.Length];
            for (int c=0; c<commanders.Length; c++)
            {
                uc[c] = commanders[c].GetComponent<UnitCharacteristics>();
            }
            // Strongest first, so the loop below takes the most powerful commander that still
            // fits.
            Array.Sort(uc, (UnitCharacteristics a, UnitCharacteristics b) =>
            {
                return (int)(b.power - a.power);
            });

            // Example: with a budget of 15 and commander powers 20, 8 and 5, the 20 is skipped,
            // the 8 is chosen and 7 is left for slaves.
            for( int c=0; c<uc.Length; c++)
            {
                if(uc[c].power <= _groupPower)
                {
                    this._groupPower -= (int)uc[c].power;
                    enemyPrefab = uc[c].gameObject;
                    break;
                }
            }
            // When no commander fits, the weakest is taken anyway, so the remaining budget can go
            // below zero and no slave combination is then found.
            if(enemyPrefab == null && uc.Length > 0)
            {
                this._groupPower -= (int)uc[uc.Length - 1].power;
                enemyPrefab = uc[uc.Length - 1].gameObject;
            }


       } 
        
        // Only these positions receive slaves, so their number caps how many slaves are placed.
        List<FormationPosition> nonCommanderSpawns = _formation.getNonCommanderSpawns();
        int bugsWithoutCommander = nonCommanderSpawns.Count;

        foreach (GameObject g in slaves)
        {
            UnitCharacteristics u = g.GetComponent<UnitCharacteristics>();
            _monstersForSpawn.Add(u);
        }

        // The recursive search walks this descending order, and the last, weakest type absorbs
        // whatever budget remains.
        _monstersForSpawn.Sort((UnitCharacteristics x, UnitCharacteristics y) => {
            return (int)(y.power - x.power);
        });
        foreach (UnitCharacteristics u in _monstersForSpawn)
        {
            monstersForSpawn.Add(u.gameObject);
        }

        // Example with slave powers 5 and 3 and a budget of 11: the search yields {3×3}, {1×5,
        // 2×3} and {2×5, 0×3}, with unit totals of 3, 3 and 2.
        var variants = new List<List<WaveMonstersSet>>();
        findAllVariantsRecursive(_groupPower, variants);

        // hasAnyVariants means some combination has at least two units; hasManyVariants means some
        // combination has at least three.
        bool hasManyVariants = false;
        bool hasAnyVariants = false;
        foreach (List<WaveMonstersSet> l in variants)
        {
            int i = bugsCount(l);
            if (i > 1)
            {
                hasAnyVariants = true;
            }
            if (i > 2)
            {
                hasManyVariants = true;
                break;
            }
        }

        // Drops small combinations when bigger ones exist; in the example above, {2×5} is removed.
        // The Count > 1 check keeps the last one standing, so a non-empty list never ends up
        // empty.
        for (int i = variants.Count - 1; i >= 0; i--)
        {
            if (variants.Count > 1)
            {
                int count = bugsCount(variants[i]);
                if ((count < 3 && hasManyVariants) || (count < 2 && hasAnyVariants))
                {
                    variants.RemoveAt(i);
                }
            }
        }

        // Range with int arguments excludes the upper bound; with no combinations it returns 0,
        // and the empty list is used.
        int variant = UnityEngine.Random.Range(0, variants.Count);
        List<WaveMonstersSet> monsterSets = variant < variants.Count ? variants[variant] : new List<WaveMonstersSet>();

        // When nothing was chosen and there is no commander to spawn, a single weakest slave is
        // placed instead.
        if (monsterSets.Count == 0)
        {
            if (commanderSpawn == null || enemyPrefab == null)
            {
                WaveMonstersSet monstersSet = new WaveMonstersSet();
                monstersSet.monster = monstersForSpawn[monstersForSpawn.Count - 1];
                monstersSet.count = 1;

                monsterSets.Add(monstersSet);
            }
        }

        // Units beyond the number of slave positions are dropped.
        List<GameObject> commonList = new List<GameObject>();

        foreach (WaveMonstersSet monsterSet in monsterSets)
        {
            for (int i = 0; i < monsterSet.count; i++)
            {
                if (commonList.Count < bugsWithoutCommander)
                {
                    commonList.Add(monsterSet.monster);
                }
            }
        }

        // Shuffles which slave lands on which position.
        Utils.Randomize(commonList);

        if (commonList.Count > bugsWithoutCommander)
        {
            Debug.LogWarning("Invalid formation generation");
        }
        else
        {
            // bugIndex counts the commander positions passed so far, so k - bugIndex is the
            // running index among slave positions.
            int bugIndex = 0;
            for (int k = 0; k < _formation.spawns.Length; k++)
            {
                FormationPosition pos = _formation.spawns[k];

                if (pos.isCommander)
                {
                    pos.prefabForSpawn = this.enemyPrefab;
                    pos.isActive = this.enemyPrefab != null;
                    bugIndex++;
                }
                else
                {
                    // Slave positions past the end of the list are emptied and deactivated; the
                    // others keep their current isActive value.
                    if ((k - bugIndex) < commonList.Count)
                    {
                        pos.prefabForSpawn = commonList[k - bugIndex];
                    }
                    else
                    {
                        pos.prefabForSpawn = null;
                        pos.isActive = false;
                    }
                }

                // Each position still active here gets its hidden unit built now, so spawnEnemy
                // only has to wake it later.
                if (pos.isActive)
                    pushCachedUnit(pos);
            }
       }
    }

    /// <summary>
    /// Total number of units in a combination, summing the count of every set.
    /// </summary>
    int bugsCount(List<WaveMonstersSet> list)
    {
        int count = 0;
        foreach(WaveMonstersSet set in list)
        {
            count += set.count;
        }
        return count;
    }

    /// <summary>
    /// Builds the hidden unit for a position: instantiated at (0, 10, 0), renamed without the clone
    /// suffix, deactivated, and with its PlayMakerFSM disabled until pullCachedUnit wakes it.
    /// </summary>
    void pushCachedUnit(FormationPosition pos)
    {
        GameObject monster = null;
        if (pos.isCommander)
        {
            monster = (GameObject)Instantiate(this.enemyPrefab, new Vector3(0f, 10f, 0f), Quaternion.identity);
            Utils.removeCloneInName(monster);
        }
        else
        {
            GameObject prefab = pos.prefabForSpawn;

            monster = (GameObject)Instantiate(prefab, new Vector3(0f, 10f, 0f), Quaternion.identity);
            Utils.removeCloneInName(monster);
        }

        monster.SetActive(false);
        PlayMakerFSM fsm = monster.GetComponent<PlayMakerFSM>();
        fsm.enabled = false;

        // Example: delay 0.5 on track 2 gives key 52, and delay 0.51 on track 1 also gives 52. A
        // position whose key is already taken has its unit destroyed and is itself deactivated, so
        // it never spawns.
        int randomValue = (int)(pos.delay * 100f) + pos.trackId;
        if (_cachedUnits.ContainsKey(randomValue))
        {
            Debug.LogError("Formation Spawn " + name + " already contains cached unit: delay=" + pos.delay + ", track=" + pos.trackId);
            Destroy(monster);
            pos.isActive = false;
        }
        else
        {
            _cachedUnits.Add(randomValue, monster);
        }
    }

    /// <summary>
    /// Recomputes the key used by pushCachedUnit, removes the unit from the cache, re-enables its
    /// state machine and activates it; returns null when nothing is stored under that key.
    /// </summary>
    GameObject pullCachedUnit(FormationPosition pos)
    {

        GameObject g; 
        int randomValue = (int)(pos.delay * 100f) + pos.trackId;
        if (_cachedUnits.TryGetValue(randomValue, out g))
        {
            _cachedUnits.Remove(randomValue);
            PlayMakerFSM fsm = g.GetComponent<PlayMakerFSM>();
            fsm.enabled = true;
            g.SetActive(true);
            return g;
        }
        return null;
    }

    /// <summary>
    /// Called with the wave's running time. Returns the units released by this call, and marks the
    /// spawn inactive once no position is left waiting.
    /// </summary>
    public override List<GameObject> spawnEnemy(WavePath path, float timer)
    {
        List<GameObject> result = new List<GameObject>();
        bool isAlreadyEmpty = true;
        
        // get all positions 
        for (int i=0; i<_formation.spawns.Length; i++)
        {
            FormationPosition pos = _formation.spawns[i];

            float additionalSeconds = 0;
            // Once a unit has spawned, each position gets an extra delay derived from the slowest
            // speed so far, converted from pixels to game units; before that the extra delay is
            // zero.
            if(_formationSpeed != int.MaxValue)
            {
                float speedInGameUnits = BaseGameSettings.pixelsToUnits(_formationSpeed);
                additionalSeconds = pos.getDelayInSeconds(speedInGameUnits);
            }


            // A position spawns once its extra delay plus this spawn's delaySeconds has elapsed.
            // It is deactivated first, so it is released only once.
            if (pos.isActive && (additionalSeconds + delaySeconds) <= timer)
            {         
                pos.isActive = false;
                Unit u = spawnFormatPosition(path, pos);
                if (u != null)
                {
                    // Keeps the minimum speed, so later offsets follow the slowest member.
                    if (this._formationSpeed > u.charasteristics.speed)
                    {
                        this._formationSpeed = u.charasteristics.speed;
                    }
                    result.Add(u.gameObject);
                }
            }
            else if (pos.isActive)
            {
                isAlreadyEmpty = false;
            }
        }
        // Positions spawned in this call do not count as waiting, so the last release also ends
        // the spawn.
        if(isAlreadyEmpty)
        {
            _isActive = false;
        }

        return result;
    }

    /// <summary>
    /// Wakes the cached unit for a position and places it at the first point of the track given by
    /// the position's trackId. It then registers the unit with the battle's orientation system and
    /// records first encounters. Returns null and warns when there is no orientation system.
    /// </summary>
    Unit spawnFormatPosition(WavePath path, FormationPosition pos)
    {

        OrientationSystem playerSystem = States.State<BattleState>().orientationSystem;
        if (playerSystem != null)
        {
            GameObject monster = pullCachedUnit(pos);
            
            Monster m = monster.AddComponent<Monster>();
            Unit unit = monster.GetComponent<Unit>();

            Track t = path.getTrack(pos.trackId);

            m.init(unit, t, t.getPoint(0));
            unit.init("Monster", m);

            playerSystem.unitCreated(monster);
            if(Global.instance.playerManager.isNewMonster(monster.name))
            {
                Global.instance.playerManager.addEncounteredMonster(monster.name);
                States.State<BattleState>().onNewBug(monster);
            }
           
            // The commander leads. Slaves take the commander prefab's speed when the formation has
            // a commander position, and their own speed otherwise.
            if (pos.isCommander)
            {
                _formation.setCommander(unit);
            }
            else
            {
                GameObject commanderPrefab = getCommanderPrefab();
                float speed = 0f;
                if(commanderPrefab != null)
                {
                    speed = commanderPrefab.GetComponent<UnitCharacteristics>().stats.speed;
                }
                else
                {
                    speed = unit.charasteristics.speed;
                }
                _formation.addSlave(unit, speed);
            }
            return unit;
        }
        else
        {
            Debug.LogWarning("Invalid orientation system!");
        }
        return null;
    }
    
    /// <summary>
    /// Returns the chosen commander prefab if the formation has any commander position; this can
    /// still be null when init chose none.
    /// </summary>
    GameObject getCommanderPrefab()
    {
        foreach(FormationPosition pos in _formation.spawns)
        {
            if(pos.isCommander)
            {
                return this.enemyPrefab;
            }
        }
        return null;     
    }

    /// <summary>
    /// Fills variants with every combination for the given budget, starting from the strongest
    /// slave type; with no slave types it adds nothing.
    /// </summary>
    void findAllVariantsRecursive(float powerToSpend, List<List<WaveMonstersSet>> variants)
    {
        int currentIndex = 0;
        if (_monstersForSpawn.Count > 0)
            findVariationsRecursive(powerToSpend, currentIndex, 0, variants, new List<WaveMonstersSet>());
    }

    /// <summary>
    /// Counts the combinations the list-building search below would produce, using the same loop
    /// and the same rejection rule. A zero-power type is reported and yields nothing, because zero
    /// times any count always fits and the loop would never stop.
    /// </summary>
    int findVariationsRecursive(float powerToSpend, int index, int totalUnits)
    {
        int variants = 0;
        int unitsCount = 0;
        UnitCharacteristics currentUnit = _monstersForSpawn[index];
        if(currentUnit.power == 0)
        {
            Debug.LogError("Invalid unit power : " + currentUnit.name);
            return 0;
        }
        //if it's the last one
        if (index == _monstersForSpawn.Count - 1)
        {
            //if we spend all power without bugs
            if(((int)(powerToSpend / currentUnit.power)) == 0 && totalUnits == 0)
            {
                return 0;
            }
            return 1;
        }
        //for example, we have only imp, so we isnert imp to formation;
        while (canInsertUnit(currentUnit, unitsCount, powerToSpend))
        {
            variants += findVariationsRecursive(powerToSpend - (currentUnit.power * unitsCount), index + 1, totalUnits + unitsCount);
            unitsCount++;
        }
        return variants;
    }

    /// <summary>
    /// Returns the combination at the given index in the search's enumeration order, or logs and
    /// returns null when the index is past the end.
    /// </summary>
    List<WaveMonstersSet> getVariantRecursive(float powerToSpend, int variant)
    {
        int currentIndex = 0;
        int currentVariantIndex = 0;
        List<WaveMonstersSet> result = getVariantRecursive(powerToSpend, currentIndex, variant, ref currentVariantIndex, 0);
        if(result == null)
        {
            Debug.Log("<color=red>variant " + variant + " not found!</color>");
        }
        return result;
    }

    /// <summary>
    /// currentVariantIndex is shared by reference across the recursion and grows by one at each
    /// accepted leaf that is not the target. Rejected zero-unit leaves are skipped without
    /// counting, which matches the counting search. Sets are appended while unwinding, so the
    /// weakest type comes first in the returned list.
    /// </summary>
    List<WaveMonstersSet> getVariantRecursive(float powerToSpend, int index, int targetVariant, ref int currentVariantIndex, int totalUnits)
    {
        int count = 0;
        UnitCharacteristics unit = _monstersForSpawn[index];

        //if it's the last one
        if (index == _monstersForSpawn.Count - 1)
        {
            //if we spend all power without bugs
            if (((int)(powerToSpend / unit.power)) == 0 && totalUnits == 0)
            {
                return null;
            }
            // Example with powers 5 and 3 and a budget of 11: target 1 skips {3×3}, then with one
            // 5-power unit returns [{2×3}, {1×5}].
            if (currentVariantIndex == targetVariant)
            {
                List<WaveMonstersSet> subResult = new List<WaveMonstersSet>();
                WaveMonstersSet forVariant = new WaveMonstersSet();
                forVariant.monster = monstersForSpawn[index];
                forVariant.count = (int)(powerToSpend / unit.power);
                forVariant.chars = unit;

                subResult.Add(forVariant);
                return subResult;
            }
            currentVariantIndex++;
            return null;
        }

        while (canInsertUnit(unit, count, powerToSpend))
        {
            List<WaveMonstersSet> subResult = getVariantRecursive(powerToSpend - (unit.power * count), index + 1, targetVariant, ref currentVariantIndex, totalUnits + count);
            if (subResult != null)
            {
                if (count > 0)
                {
                    WaveMonstersSet forVariant = new WaveMonstersSet();
                    forVariant.monster = monstersForSpawn[index];
                    forVariant.count = count;
                    forVariant.chars = unit;
                    subResult.Add(forVariant);
                }
                return subResult;
            }
            count++;
        }
        return null;
   }

    /// <summary>
    /// Each type except the last tries counts 0, 1, 2, ... while they fit the remaining budget, and
    /// each branch works on its own clone so sibling counts share no entries. A count of zero adds
    /// no set. The last type takes the remaining budget divided by its power, rounded down,
    /// possibly as a set of zero; any leftover below one last-type unit is discarded.
    /// </summary>
    void findVariationsRecursive(float powerToSpend, int index, int totalUnits, List<List<WaveMonstersSet>> variants, List<WaveMonstersSet> currentVariant)
    {
        int unitsCount = 0;
        UnitCharacteristics currentUnit = _monstersForSpawn[index];
        if (currentUnit.power == 0)
        {
            Debug.LogError("Invalid unit power : " + currentUnit.name);
            return;
        }
        //if it's the last one
        if (index == _monstersForSpawn.Count - 1)
        {
            //if we spend all power without bugs
            if (((int)(powerToSpend / currentUnit.power)) == 0 && totalUnits == 0)
            {
                // Example: with slave powers 5 and 3 and a budget of 2, zero 5-power units leave
                // 2, which buys no 3-power unit, so no combination exists and init falls back to
                // one weakest slave.
                return;
            }

            WaveMonstersSet forVariant = new WaveMonstersSet();
            forVariant.monster = monstersForSpawn[index];
            forVariant.count = (int)(powerToSpend / currentUnit.power);
            forVariant.chars = currentUnit;
            currentVariant.Add(forVariant);

            variants.Add(currentVariant);
            return;
        }
        //for example, we have only imp, so we isnert imp to formation;
        while (canInsertUnit(currentUnit, unitsCount, powerToSpend))
        {
            List<WaveMonstersSet> currentVariantCopy = Utils.clone<WaveMonstersSet>(currentVariant);
            if (unitsCount > 0)
            {
                WaveMonstersSet forVariant = new WaveMonstersSet();
                forVariant.monster = monstersForSpawn[index];
                forVariant.count = unitsCount;
                forVariant.chars = currentUnit;
                currentVariantCopy.Add(forVariant);
            }
            findVariationsRecursive(powerToSpend - (currentUnit.power * unitsCount), index + 1, totalUnits + unitsCount, variants, currentVariantCopy);
            unitsCount++;
        }
    }

    /// <summary>
    /// True while count units of this type cost no more than what is left; with a negative
    /// remainder even zero units fail, so no combination is built.
    /// </summary>
    bool canInsertUnit(UnitCharacteristics u, int count, float lastPower)
    {
        return ((u.power * count) <= lastPower);
    }
}

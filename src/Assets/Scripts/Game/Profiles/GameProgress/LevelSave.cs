/*
 * Serializable save records for achievements, king equipment and per-level results, where each
 * level keeps up to three difficulty modes.
 */
using System.Collections.Generic;

using System;

[Serializable]
public class AchievementsProgressSave {
    public List<Turret.Type> turretTopLevels = new List<Turret.Type>();

    /// <summary>
    /// Records a turret type once per pair with its alternate; returns false if either is already
    /// listed, true after adding.
    /// </summary>
    public bool addSpec(Turret.Type type) {
        foreach (var tt in turretTopLevels) {
            if (tt == type || tt == type.getAlterTurret()) {
                return false;
            }
        }

        turretTopLevels.Add(type);
        return true;
    }
	
}

[Serializable]
public class KingArmorSave {
    public string type;
    public int level;
}

[Serializable]
public class KingFenceSave {
    public string type;
    public int level;
}

[Serializable]
public class KingSwordSave {
    public string type;
    public int level;
}

[Serializable]
public class LevelResultSave {
    public int stars;
    public MapFlag.ResourceType resource;
    public bool boughtGears;
    public int boughtGearsCount;
}

[Serializable]
public class LevelSave {
    public int id;
    public List<LevelResultSave> modes = new List<LevelResultSave>();
    public bool isHidden = true;

    public LevelResultSave findOrCreateMode(int difficultyLevel) {
        if (difficultyLevel >= 3) return null;

        // Pads with empty results up to the requested index; with no modes and difficulty 2, three
        // entries are added and the third is returned.
        while (modes.Count <= difficultyLevel && modes.Count < 3) {
            modes.Add(new LevelResultSave());
        }

        return modes[difficultyLevel];
    }

    public LevelResultSave findMode(int difficultyLevel) {
        if (difficultyLevel >= 3) return null;

        if (modes.Count <= difficultyLevel) return null;

        return modes[difficultyLevel];
    }

    /// <summary>
    /// Returns the highest-difficulty mode with stars, falling back to the first mode; an empty
    /// list gets mode 0 created.
    /// </summary>
    public LevelResultSave getLastMode() {
        if (modes.Count == 0) {
            return findOrCreateMode(0);
        }

        for (int i = modes.Count - 1; i >= 0; i--) {
            if (modes[i].stars > 0) {
                return modes[i];
            }
        }

        return modes[0];
    }
}

/*
 * Drives one level slot (levels 1 to 3) of a sword, armor or fence skill in the upgrades window.
 * Each init overload stores its level data and reads from PlayerManager the player's save, whether
 * the skill can be bought, and which skill is in use. From these, setIcons derives the bought,
 * locked, saleable, in-use and max-level flags; init then looks up the gold cost for its level and
 * redraws through setView. The icon subscribes to PlayerManager's static skill events in Start and
 * leaves them in OnDestroy. An upgrade event only updates the bought flag, while a use event
 * re-runs the matching init.
 */
using UnityEngine;

public class SkillLevelIcon : MonoBehaviour {
    public UISprite icon;
    public UISprite lvlSign;
    public UISprite useSign;
    public GameObject lockSign;
    /// <summary>
    /// Tells which of the three data fields is valid; onUseNewSkill uses it to pick the data set by
    /// the last init.
    /// </summary>
    private KingUpgradesWindow.SkillType skillType;
    private KingSwordLevelData swordData;
    private KingArmorLevelData armordData;
    private KingFenceLevelData fenceData;
    private int _level;
    private bool _isMaxLevel;
    private bool _isBought;
    private bool _inUse;
    private bool _isAble;
    private bool _isLocked;
    private int _cost;
    /// <summary>
    /// Skill identifier string, compared with event names and with the player's used skill.
    /// </summary>
    private string type;
	private string spriteName;
	
	void Start(){
		PlayerManager.onSkillUpgrade += onSkillUpgrade;
		PlayerManager.onUseNewSkill += onUseNewSkill;		
    }

	
	/// <summary>
	/// Removing the handlers keeps the static events from calling into a destroyed icon.
	/// </summary>
	void OnDestroy(){
		PlayerManager.onSkillUpgrade -= onSkillUpgrade;
		PlayerManager.onUseNewSkill -= onUseNewSkill;
	}
	
    /// <summary>
    /// _isBought and _inUse are reset before setIcons because setIcons only ever sets them to true.
    /// A missing save counts as level 0. The cost switch covers levels 1 to 3; any other level
    /// leaves _cost at its previous value.
    /// </summary>
    public void init(KingSwordLevelData data_, string dataType, int level_) {
        swordData = data_;
        type = dataType;
        skillType = KingUpgradesWindow.SkillType.Sword;
        _level = level_;
		spriteName = data_.spriteName;
		
		_isBought = false;
		_inUse = false;
		
		KingSwordSave swordDt = Global.instance.playerManager.getSwordSave(type);
		KingSwordData swordBase = Global.instance.findKingSwordData(data_);
		PlayerManager pl = Global.instance.playerManager;
		int saveLevel_ = swordDt == null ? 0 : swordDt.level;
		// The slot counts as in use only when this skill is the player's used sword and this slot
		// is the saved level, so only the highest bought slot gets the use mark.
		setIcons (swordDt != null, saveLevel_, pl.canBuySkillUpgrade(swordBase), pl.getUsedSwordSkill() == type && _level == swordDt.level);
        switch (_level) {
            case 1:
                _cost = swordBase.buyGoldCost;
                break;
            case 2:
                _cost = swordBase.level2GoldCost;
                break;
            case 3:
                _cost = swordBase.level3GoldCost;
                break;
        }
		setView();
    }

    /// <summary>
    /// Same steps as the sword overload, with the armor save, data and costs.
    /// </summary>
    public void init(KingArmorLevelData data_, string dataType, int level_) {
        armordData = data_;
        type = dataType;
        skillType = KingUpgradesWindow.SkillType.Armor;
        _level = level_;
		spriteName = data_.spriteName;
		
		_isBought = false;
		_inUse = false;
		
		KingArmorSave armorDt = Global.instance.playerManager.getArmorSave(type);
		KingArmorData armorBase = Global.instance.findKingArmorData(data_);
		PlayerManager pl = Global.instance.playerManager;
		int saveLevel_ = armorDt == null ? 0 : armorDt.level;
		setIcons (armorDt != null, saveLevel_, pl.canBuySkillUpgrade(armorBase), pl.getUsedArmorSkill() == type && _level == armorDt.level);
        switch (_level) {
            case 1:
                _cost = armorBase.buyGoldCost;
                break;
            case 2:
                _cost = armorBase.level2GoldCost;
                break;
            case 3:
                _cost = armorBase.level3GoldCost;
                break;
        }
		setView();
    }

    /// <summary>
    /// Same steps as the sword overload, with the fence save, data and costs.
    /// </summary>
    public void init(KingFenceLevelData data_, string dataType, int level_) {
        fenceData = data_;
        type = dataType;
        skillType = KingUpgradesWindow.SkillType.Fence;
        _level = level_;
		spriteName = data_.spriteName;
		
		_isBought = false;
		_inUse = false;
		
		KingFenceSave fenceDt = Global.instance.playerManager.getFenceSave(type);
		KingFenceData fenceBase = Global.instance.findKingFenceData(data_);
		PlayerManager pl = Global.instance.playerManager;
		int saveLevel_ = fenceDt == null ? 0 : fenceDt.level;
		setIcons (fenceDt != null, saveLevel_, pl.canBuySkillUpgrade(fenceBase), pl.getUsedFenceSkill() == type && _level == fenceDt.level);
        switch (_level) {
            case 1:
                _cost = fenceBase.buyGoldCost;
                break;
            case 2:
                _cost = fenceBase.level2GoldCost;
                break;
            case 3:
                _cost = fenceBase.level3GoldCost;
                break;
        }
		setView();
    }
	
	/// <summary>
	/// With a saved level of 2, slots 1 and 2 are bought and slot 2 is the max level. With a saved
	/// level of 1, slot 2 is buyable when canbuy is true, and slot 3 is locked because it is two
	/// steps ahead. Without a save, only slot 1 can be bought and slots 2 and 3 are locked.
	/// </summary>
	private void setIcons(bool hasSave, int saveLevel , bool canbuy, bool used ){
		if (hasSave) {
			_isMaxLevel = saveLevel == _level;
			if (saveLevel >= _level) {
				//is bought
				_isBought = true;
				_isLocked = false;
				if (used) {
					_inUse = true;
				}
			} else if (_level - saveLevel == 2){
				//is locked
				_isAble = false;
				_isLocked = true;
			} else if (_level - saveLevel == 1){
				_isLocked = false;
				//can buy
				_isAble = canbuy;
			}
		} else {
			_isMaxLevel = false;
			if (_level > 1){
				//level 2
				_isAble = false;
				_isLocked = true;
			} else {
				_isLocked = false;
				//has no save, can buy
				_isAble = canbuy;
			}
		}
	}
	
    public int level {
        get { return _level; }
    }

    public KingUpgradesWindow.SkillType SkillType {
        get { return skillType; }
    }
    public bool isBought {
        get { return _isBought; }
    }
    public bool inUse {
        get { return _inUse; }
    }
    /// <summary>
    /// Saleable needs the purchase check to have passed and the slot not to be owned yet.
    /// </summary>
    public bool isSaleable {
        get { return _isAble && !_isBought; }
    }
    public bool isMaxLevel {
        get { return _isMaxLevel; }
    }

    public int cost {
        get { return _cost; }
    }
    
    /// <summary>
    /// Owned slots show the plain sprite and no lock. Other slots show the lock only when locked,
    /// and use the sprite name with "_cb" appended unless the slot is buyable.
    /// </summary>
    private void setView () {
        
        lvlSign.gameObject.SetActive(_isBought);
        useSign.gameObject.SetActive(_inUse);
        if (_isBought) {
            icon.spriteName = spriteName;
            lockSign.SetActive(false);
        }	else {
            lockSign.SetActive(_isLocked);
			if (_isLocked){
				icon.spriteName = spriteName + "_cb";
			}	else {
	            if (_isAble) {
	                icon.spriteName = spriteName;
	            }	else {
	                icon.spriteName = spriteName + "_cb";
	            }
			}
        }
    }
	
	
	/// <summary>
	/// Reacts only to events for this skill type and identifier. Example: newLvl 2 marks slots 1
	/// and 2 bought and slot 3 not. The locked, saleable and in-use flags stay as they were until
	/// the next init.
	/// </summary>
	private void onSkillUpgrade(KingUpgradesWindow.SkillType sType, string name, int newLvl) {
		if (skillType == sType && type == name) {
			if (newLvl >= _level) {
				_isBought = true;
			} else {
				_isBought = false;
			}
			setView ();
		}
	}

	/// <summary>
	/// Re-running init with the stored data recomputes every flag, including which slot is in use.
	/// </summary>
	private void onUseNewSkill(KingUpgradesWindow.SkillType sType) {
		if (skillType == sType) {
			switch (skillType) {
				case KingUpgradesWindow.SkillType.Sword:
					init(swordData, type, _level);
					break;
				case KingUpgradesWindow.SkillType.Armor:
					init(armordData, type, _level);
					break;
				case KingUpgradesWindow.SkillType.Fence:
					init(fenceData, type, _level);
					break;
			}
		}
	}
}

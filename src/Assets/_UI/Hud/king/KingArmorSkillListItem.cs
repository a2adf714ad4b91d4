/*
 * List entry for one armor skill. init reads the player's saved armor level and shows either that
 * level with its in-use mark, or a locked view built from the first level's data. The entry
 * re-runs init when its own armor is upgraded and whenever any armor is equipped.
 */
using UnityEngine;

public class KingArmorSkillListItem : KingSkillListItem
{
	private KingArmorData _data;
	
	private KingArmorLevelData _level;
	
	/// <summary>
	/// Handlers are attached to static PlayerManager events here and detached in OnDestroy, which
	/// removes them from those events.
	/// </summary>
	void Start() {
		PlayerManager.onSkillUpgrade += onSkillUpgrade;
		PlayerManager.onUseNewSkill += onUseSkill;
	}
	
	void OnDestroy() {
		PlayerManager.onSkillUpgrade -= onSkillUpgrade;
		PlayerManager.onUseNewSkill -= onUseSkill;
	}
	
	public void init(KingArmorData data_) {
		_data = data_;
		
		KingArmorSave save = Global.instance.playerManager.getArmorSave(_data.type);
		if (save != null) {
			showedLevel = save.level;
			// Saved levels start at 1, so level 2 reads levels[1].
			_level = _data.levels[showedLevel - 1];
			_inUse = Global.instance.playerManager.getUsedArmorSkill() == _data.type;
			
			setView( _level.spriteName );
		} else {
			showedLevel = 0;
			_level = _data.levels[0];
			_inUse = false;
			
			setLockedView( _level.spriteName );
		}
	}
	
	public KingArmorData getArmorData {
		get {
			return _data;
		}
	}
	
	override protected void setProperties(int index) {
		properties[0].init( SkillPropertyView.PropertyType.Defence, _level.protection);
		properties[0].gameObject.SetActive(true);
		properties[1].gameObject.SetActive(false);
		properties[2].gameObject.SetActive(false);
		properties[3].gameObject.SetActive(false);
	}
	
	void onSkillUpgrade (KingUpgradesWindow.SkillType sType, string type, int newLvl){
		if (sType == KingUpgradesWindow.SkillType.Armor &&
		    type == _data.type) {
			init(_data);
		}
	}
	
	public void onUseSkill(KingUpgradesWindow.SkillType sType) {
		if (sType == KingUpgradesWindow.SkillType.Armor) {
			init(_data);
		}
	}
}

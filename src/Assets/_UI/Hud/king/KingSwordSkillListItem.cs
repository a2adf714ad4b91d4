/*
 * List entry for one sword skill. init reads the saved sword level and shows either that level
 * with its in-use mark, or a locked view built from the first level's data. The entry re-runs init
 * when its own sword is upgraded and whenever any sword is equipped.
 */
using UnityEngine;

public class KingSwordSkillListItem : KingSkillListItem
{
	private KingSwordData _data;
	
	private KingSwordLevelData _level;
	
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
	
	public void init(KingSwordData data_) {
		_data = data_;
		
		KingSwordSave save = Global.instance.playerManager.getSwordSave(_data.type);
		if (save != null) {
			showedLevel = save.level;
			// Saved levels start at 1, so level 1 reads levels[0].
			_level = _data.levels[showedLevel - 1];
			_inUse = Global.instance.playerManager.getUsedSwordSkill() == _data.type;
			
			setView( _level.spriteName );
		} else {
			showedLevel = 0;
			_level = _data.levels[0];
			_inUse = false;
			
			setLockedView( _level.spriteName );
		}
	}
	
	public KingSwordData getSwordData {
		get {
			return _data;
		}
	}
	
	/// <summary>
	/// Rows 0 and 1 show the damage and cooldown of _level; rows 2 and 3 are hidden.
	/// </summary>
	override protected void setProperties(int index) {
		properties[0].init( SkillPropertyView.PropertyType.Attack, _level.damage);
		properties[0].gameObject.SetActive(true);
		properties[1].init( SkillPropertyView.PropertyType.Cooldown, _level.cooldown);
		properties[1].gameObject.SetActive(true);
		properties[2].gameObject.SetActive(false);
		properties[3].gameObject.SetActive(false);
	}
	
	void onSkillUpgrade (KingUpgradesWindow.SkillType sType, string type, int newLvl){
		if (sType == KingUpgradesWindow.SkillType.Sword &&
		    type == _data.type) {
			init(_data);
		}
	}
	
	public void onUseSkill(KingUpgradesWindow.SkillType sType) {
		if (sType == KingUpgradesWindow.SkillType.Sword) {
			init(_data);
		}
	}
}

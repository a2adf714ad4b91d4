/*
 * List entry for one fence skill. init reads the saved fence level and shows either that level
 * with its in-use mark, or a locked view built from the first level. It also keeps the level's
 * prefab for the returned-damage lookup, and re-runs init when its fence is upgraded or any fence
 * is equipped.
 */
using UnityEngine;

public class KingFenceSkillListItem : KingSkillListItem
{
	private KingFenceData _data;
	
	private KingFenceLevelData _level;
	
	/// <summary>
	/// The shown level's prefab, kept so that setProperties can look up SpikeShieldEffect on it.
	/// </summary>
	private GameObject _prefab;
	
	void Start() {
		PlayerManager.onSkillUpgrade += onSkillUpgrade;
		PlayerManager.onUseNewSkill += onUseSkill;
	}
	
	void OnDestroy() {
		PlayerManager.onSkillUpgrade -= onSkillUpgrade;
		PlayerManager.onUseNewSkill -= onUseSkill;
	}
	
	public void init(KingFenceData data_) {
		_data = data_;
		
		KingFenceSave save = Global.instance.playerManager.getFenceSave(_data.type);
		if (save != null) {
			showedLevel = save.level;
			_level = _data.levels[showedLevel - 1];
			_inUse = Global.instance.playerManager.getUsedFenceSkill() == _data.type;
			
			_prefab = _level.prefab;
			setView( _level.spriteName );
		} else {
			showedLevel = 0;
			_level = _data.levels[0];
			_inUse = false;
			
			_prefab = _level.prefab;
			setLockedView( _level.spriteName );
		}
	}
	
	public KingFenceData getFenceData {
		get {
			return _data;
		}
	}
	
	override protected void setProperties(int index) {
		properties[0].init(SkillPropertyView.PropertyType.Defence, _level.protection);
		
		// With no SpikeShieldEffect, the Attack row shows 0. Row 3 is hidden; rows 0 to 2 are
		// initialized but not activated here.
		SpikeShieldEffect effect = _prefab.GetComponent< SpikeShieldEffect >();
		
		properties[1].init(SkillPropertyView.PropertyType.Attack, (effect == null)? 0.0f : effect.returningDamage, true);
		properties[2].init(SkillPropertyView.PropertyType.Flight, _level.flightProtect);
		properties[3].gameObject.SetActive(false);
	}
	
	void onSkillUpgrade (KingUpgradesWindow.SkillType sType, string type, int newLvl){
		if (sType == KingUpgradesWindow.SkillType.Fence &&
		    type == _data.type) {
			init(_data);
		}
	}
	
	public void onUseSkill(KingUpgradesWindow.SkillType sType) {
		if (sType == KingUpgradesWindow.SkillType.Fence) {
			init(_data);
		}
	}
}

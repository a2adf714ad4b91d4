/*
 * Shows the equipped skill for one skill kind: sword, armor or fence. Start subscribes to
 * PlayerManager events and runs init, which dispatches on skillType to the matching init method.
 * That method reads the equipped name, finds its data in the matching database and takes the icon
 * from the saved level. The slot refreshes when a skill of its kind is equipped, or when the skill
 * shown is upgraded.
 */
using UnityEngine;

public class KingSkillInventoryItem : MonoBehaviour
{
	public UISprite icon;
	public KingUpgradesWindow.SkillType skillType;
	
	/// <summary>
	/// Type name of the skill shown; it stays empty until a skill has been loaded.
	/// </summary>
	private string type = string.Empty;
	
	void Start() {
		PlayerManager.onSkillUpgrade += onUpgradeSkill;
		PlayerManager.onUseNewSkill += onUseNewSkill;
		init();
	}
	
	void OnDestroy() {
		PlayerManager.onSkillUpgrade -= onUpgradeSkill;
		PlayerManager.onUseNewSkill -= onUseNewSkill;
	}
	
	public void onRemoveClick() {
		if (type == string.Empty) {return;}
		
		Debug.Log("Remove skill?");
	}
	
	private void init() {
		switch (skillType) {
		case KingUpgradesWindow.SkillType.Sword:
			initSword();
			break;
		case KingUpgradesWindow.SkillType.Armor:
			initArmor();
			break;
		case KingUpgradesWindow.SkillType.Fence:
			initFence();
			break;
		}
	}
	
	/// <summary>
	/// This method also sets skillType, so calling it retypes the slot. An empty name returns early
	/// and leaves icon and type unchanged. Saved levels start at 1: level 3 uses levels[2].
	/// </summary>
	public void initSword() {
		skillType = KingUpgradesWindow.SkillType.Sword;
		
		PlayerManager playerManager = Global.instance.playerManager;
		string name = playerManager.getUsedSwordSkill();
		
		if (name == string.Empty) {return;}
		
		KingSwordData data = Global.instance.kingSwordsDB.Find(item => item.type == name );
		KingSwordSave save = playerManager.getSwordSave( data.type );
		icon.spriteName = data.levels[save.level - 1].spriteName;
		type = data.type;
	}
	
	public void initArmor() {
		
		skillType = KingUpgradesWindow.SkillType.Armor;
		
		PlayerManager playerManager = Global.instance.playerManager;
		string name = playerManager.getUsedArmorSkill();
		
		if (name == string.Empty) {return;}
		
		KingArmorData data = Global.instance.kingArmorDB.Find(item => item.type == name );
		KingArmorSave save = playerManager.getArmorSave( data.type );
		icon.spriteName = data.levels[save.level - 1].spriteName;
		type = data.type;
	}
	
	public void initFence() {
		
		skillType = KingUpgradesWindow.SkillType.Fence;
		
		PlayerManager playerManager = Global.instance.playerManager;
		string name = playerManager.getUsedFenceSkill();
		
		if (name == string.Empty) {return;}
		
		KingFenceData data = Global.instance.kingFenceDB.Find(item => item.type == name );
		KingFenceSave save = playerManager.getFenceSave( data.type );
		icon.spriteName = data.levels[save.level - 1].spriteName;
		type = data.type;
	}
	
	private void onUseNewSkill(KingUpgradesWindow.SkillType sType) {
		if (sType == skillType) {
			init();
		}
	}
	
	/// <summary>
	/// Only an upgrade of the skill shown here refreshes the slot.
	/// </summary>
	private void onUpgradeSkill (KingUpgradesWindow.SkillType sType, string sName, int newLevel){
		if (sType == skillType &&
		    type == sName) {
			init();
		}
	}
}

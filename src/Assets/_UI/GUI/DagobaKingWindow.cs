/*
 * Fills a detail panel for one king item (sword, armor or fence) or a trap at a given level, and
 * forwards the Buy and OK clicks to PDagobaKingState. Each show method indexes its data's level
 * list with lvl, writes the title, level and description through fillInfo, and shows either the
 * item icon frame or the trap icon frame. It then fills the property rows and prints the level
 * cost. The item methods write four property rows, so the properties list needs at least four
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DagobaKingWindow : MonoBehaviour
{
    public UILabel text;
    public UILabel title;
    public UILabel level;
    public UILabel desc;
    public UILabel cost;
    public List< SkillPropertyView > properties;
    public UISprite itemIconBack;
    public UISprite itemIcon;
    public UISprite trapIconBack;
    public UISprite trapIcon;

	/// <summary>
	/// lvl is zero-based here: data.levels[lvl] is read directly, and fillInfo prints lvl + 1, so
	/// lvl 0 appears as level 1.
	/// </summary>
	public void showSword(KingSwordData data, int lvl) {
		KingSwordLevelData levelData = data.levels[lvl];
		fillInfo(levelData.type, lvl);

		trapIconBack.gameObject.SetActive(false);
		itemIconBack.gameObject.SetActive(true);

		itemIcon.spriteName = levelData.spriteName;

		properties[0].init(SkillPropertyView.PropertyType.Attack, levelData.damage); 
		properties[1].init(SkillPropertyView.PropertyType.Cooldown, levelData.cooldown);
		properties[2].init(SkillPropertyView.PropertyType.Radius, 0);
		properties[3].init(SkillPropertyView.PropertyType.Flight, false);

		cost.text = data.getLevelCost(lvl).ToString();
	}

	public void showArmor(KingArmorData data, int lvl) {
		KingArmorLevelData levelData = data.levels[lvl];
		fillInfo(levelData.type, lvl);

		trapIconBack.gameObject.SetActive(false);
		itemIconBack.gameObject.SetActive(true);
		
		itemIcon.spriteName = levelData.spriteName;
		
		properties[0].init(SkillPropertyView.PropertyType.Defence, levelData.protection); 
		properties[1].init(SkillPropertyView.PropertyType.Cooldown, 0);
		properties[2].init(SkillPropertyView.PropertyType.Radius, 0);
		properties[3].init(SkillPropertyView.PropertyType.Flight, false);
		
		cost.text = data.getLevelCost(lvl).ToString();
	}

	public void showFence(KingFenceData data, int lvl) {
		KingFenceLevelData levelData = data.levels[lvl];
		fillInfo(levelData.type, lvl);

		trapIconBack.gameObject.SetActive(false);
		itemIconBack.gameObject.SetActive(true);
		
		itemIcon.spriteName = levelData.spriteName;
		
		properties[0].init(SkillPropertyView.PropertyType.Defence, levelData.protection); 
		
		// A fence prefab with no SpikeShieldEffect shows 0 in the Attack row instead of failing.
		SpikeShieldEffect effect = levelData.prefab.GetComponent<SpikeShieldEffect>();
		
		properties[1].init(SkillPropertyView.PropertyType.Attack, (effect == null)? 0.0f : effect.returningDamage, true);
		properties[2].init(SkillPropertyView.PropertyType.Flight, levelData.flightProtect);
		properties[3].init(SkillPropertyView.PropertyType.Cooldown, 0);
		
		cost.text = data.getLevelCost(lvl).ToString();
	}

	/// <summary>
	/// For traps only rows 0 and 1 are written; this method does not touch rows 2 and 3.
	/// </summary>
	public void showTrap(TrapData data, int lvl) {
		TrapLevelData levelData = data.traps[lvl];
		fillInfo(levelData.type, lvl);

		trapIconBack.gameObject.SetActive(true);
		itemIconBack.gameObject.SetActive(false);
		
		trapIcon.spriteName = levelData.spriteName;
		
		properties[0].init(SkillPropertyView.PropertyType.Attack, levelData.damage); 
		properties[1].init(SkillPropertyView.PropertyType.Cooldown, levelData.cooldown);
		
		cost.text = data.getLevelCost(lvl).ToString();
	}

	/// <summary>
	/// Localization keys are built from the level's type: type "x" reads "#x" for the title and
	/// "#x_desc" for the description.
	/// </summary>
	private void fillInfo(string type, int lvl) {
		title.text = LocDB.Get("#" + type);
		level.text = (lvl + 1).ToString();
		desc.text = LocDB.Get("#" + type + "_desc");
	}

	public void onBuyClick() {
		States.State< PDagobaKingState >().onBuyClick();
	}

	public void onOkClick() {
		States.State< PDagobaKingState >().onOkClick();
	}
}

/*
 * Dagoba popup that asks playerManager for the first trap, sword, armor and fence to buy and shows
 * them together. Its buttons send the player to the anthill with either the traps popup or the
 * king upgrade popup queued, or with nothing queued for OK.
 */
using UnityEngine;

public class PDagobaKingTrapsState : PDagobaState
{
	public override void OnEntered()
	{
		base.OnEntered();

	GameObject prefab = Resources.Load<GameObject>("dagoba/dagoba_king_traps");
			_gui.window.createFromPrefab(prefab);

		DagobaKingTrapsWindow d = _gui.window.instantiated.GetComponent<DagobaKingTrapsWindow>();
		d.text.text = LocDB.Get("#dagoba_king_traps_desc");

		TrapData trap = null;
		int trapLevel = 0;
		Global.instance.playerManager.getFirstTrapToBuy(ref trap, ref trapLevel);
		// A trap returned with level 0 is treated as none, so showItems receives null for it; the
		// king items are passed as returned.
		if (trapLevel == 0)
			trap = null;

		KingSwordData sword = null;
		int swordLevel = 0;
		Global.instance.playerManager.getFirstSwordToBuy(ref sword, ref swordLevel);

		KingArmorData armor = null;
		int armorLevel = 0;
		Global.instance.playerManager.getFirstArmorToBuy(ref armor, ref armorLevel);

		KingFenceData fence = null;
		int fenceLevel = 0;
		Global.instance.playerManager.getFirstFenceToBuy(ref fence, ref fenceLevel);

		d.showItems(trap,trapLevel,sword,swordLevel,armor,armorLevel,fence,fenceLevel);

		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void onBuyTrapClick()
	{
		States.State<AnthillState>().popupOnEnter = States.State<PTrapsState>();
		States.Change<AnthillState>();
	}

	public void onBuySkillClick(KingUpgradesWindow.SkillType skillType)
	{
		// skillType selects the tab that the upgrade popup opens on when the anthill is entered.
		PKingUpgradeState s = States.State<PKingUpgradeState>();
		s.tabType = skillType;

		States.State<AnthillState>().popupOnEnter = s;
		States.Change<AnthillState>();
	}

	public void onOkClick()
	{
		States.Change<AnthillState>();
	}
}

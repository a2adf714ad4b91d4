/*
 * Dagoba popup recommending one king upgrade or trap. recommendedItem must be set before entering:
 * OnEntered shows the armor, sword, fence or trap it names with its level. OK or buy sends the
 * player to the anthill with the matching upgrade or trap popup queued, while cancel continues to
 * battle.
 */
using UnityEngine;

public class PDagobaKingState : PDagobaState
{
	public RecommendedItemData recommendedItem;

	public override void OnEntered()
	{
		base.OnEntered();

	var prefab = Resources.Load<GameObject>("dagoba/dagoba_king");
			_gui.window.createFromPrefab(prefab);

		DagobaKingWindow d = _gui.window.instantiated.GetComponent<DagobaKingWindow>();
		d.text.text = LocDB.Get("#dagoba_king_desc");
		_gui.window.cancelLabel.text = LocDB.Get("#bttn_skip");
		// Skill items choose their view by skillType; a skill type outside the three cases shows
		// no item.
		if (recommendedItem.isSkill)
		{
			switch (recommendedItem.skillType)
			{
				case KingUpgradesWindow.SkillType.Armor:
					d.showArmor(recommendedItem.armor,recommendedItem.itemLevel);
					break;
				case KingUpgradesWindow.SkillType.Sword:
					d.showSword(recommendedItem.sword,recommendedItem.itemLevel);
					break;
				case KingUpgradesWindow.SkillType.Fence:
					d.showFence(recommendedItem.fence,recommendedItem.itemLevel);
					break;
			};
		}
		else
		{
			d.showTrap(recommendedItem.trap,recommendedItem.itemLevel);
		}


		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void onBuyClick()
	{
		onOkClick();
	}

	public void onOkClick()
	{
		if (recommendedItem.isSkill)
		{
			// For skills, the upgrade state's tab is set to the item's skill type before it is
			// queued, so it opens on that tab.
			PKingUpgradeState s = States.State<PKingUpgradeState>();
			s.tabType = recommendedItem.skillType;

			States.State<AnthillState>().popupOnEnter = s;
		}
		else
		{
			PTrapsState ts = States.State<PTrapsState>();
			States.State<AnthillState>().popupOnEnter = ts;
		}

		States.Change<AnthillState>();
	}

		public override void onCancelClick()
		{
				// Unlike the base cancel, which pops once, this pops two states and then continues
				// to battle through MapState.
				States.Pop();
				States.Pop();
				States.State<MapState>().onToBattleClick();
		}
}

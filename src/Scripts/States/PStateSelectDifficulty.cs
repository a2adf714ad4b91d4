/*
 * Difficulty picker for the level chosen on the map. OK stores the difficulty on the battle state,
 * then either pushes a recommended-item popup or pops and starts the battle through MapState.
 */
using UnityEngine;

public class PStateSelectDifficulty : BaseState
{
	public SelectDifficultyBttn.Difficulty selected;

	public int levelId;

	public int difficulty;

	SelectDifficultyGUI gui;

	public PStateSelectDifficulty()
		: base()
	{
		
	}
	
	public override void OnEntered()
	{
		base.OnEntered();
		gui = GameObject.FindObjectOfType<SelectDifficultyGUI>();
		gui.window.show(levelId);
	}
	
	public override void OnExit()
	{
		base.OnExit();
		if(gui != null)
		{
			gui.window.hide();
			gui = null;
		}
	}

	

	public void onOKClick()
	{
		States.State<BattleState>().difficultyLevel = difficulty;

		RecommendedItemData recommendedItem = Global.instance.findRecommendedItem(levelId);
		// The recommendation appears only when this level was the last one lost or is the player's
		// last level, an item exists for it and isActualItem accepts it. Otherwise the battle
		// starts.
		if(States.State<PBattleLoseState>().level == levelId || Global.instance.playerManager.getLastLevel() == levelId)
		{
			if(recommendedItem != null)
			{
				if(Global.instance.playerManager.isActualItem(recommendedItem))
				{
					PDagobaKingState dagoba = States.State<PDagobaKingState>();
					dagoba.recommendedItem = recommendedItem;
					States.Push<PDagobaKingState>();
					return;
				}
			}
		}

		// Popped before onToBattleClick, which then pushes or changes states from the map.
		States.Pop();
		States.State<MapState>().onToBattleClick();
	}

	public void onCancelClick()
	{
		States.Pop();
	}



}

/*
 * Runs the world map screen. Entering shows the map GUI and then pushes at most one follow-up: a
 * queued popup, a tip popup picked after repeated losses, or the map tutorial when neither
 * applies. Other states set popupOnEnter, showTipAfterLose and showInterstitialOnEnter before
 * changing to this one. A flag click stores the level id and pushes difficulty selection, which
 * later calls onToBattleClick to start that level, sometimes through a pre-battle dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapState : BaseState 
{
	/// <summary>
	/// Consumed on the next entry and cleared, so a queued popup shows only once.
	/// </summary>
	[HideInInspector]
	public BaseState popupOnEnter;
	[NonSerialized]
	[HideInInspector]
	public bool showInterstitialOnEnter = false;
	[NonSerialized]
	[HideInInspector]
	public bool showTipAfterLose = false;

	/// <summary>
	/// Tips already pushed. They are dropped from the candidates on later entries until none
	/// remain.
	/// </summary>
	List<PDagobaState> _alreadyShown = new List<PDagobaState>();
	
	MapGUI _gui;
	/// <summary>
	/// Level id from the last flag click, reused by onToBattleClick.
	/// </summary>
	int _flagId ;

	public override void  OnEntered ()
	{
		base.OnEntered ();
		
		_gui = GameObject.FindObjectOfType<MapGUI>();
		_gui.show();

		if(popupOnEnter != null)
		{
			States.Push(popupOnEnter);
			popupOnEnter = null;
		}
		else if(showTipAfterLose)
		{
			showTipAfterLose = false;

			bool isPayingPlayer = PlayerManager.isPayingPlayer();
			bool canBuyUpgrade = Global.instance.playerManager.canBuyAnyUpgrade();
			bool facebookIsLoggedIn = FB.IsLoggedIn;
			bool canBuyCrystals = Global.instance.playerManager.crystalsCount > 0;


			// Each condition that holds adds its tip to the candidates.
			List<PDagobaState> all = new List<PDagobaState>();
			if(isPayingPlayer)
			{
				all.Add(States.State<PDagobaAntsState>());
			}
			if(canBuyUpgrade)
			{
				all.Add(States.State<PDagobaKingTrapsState>());
			}
			if(facebookIsLoggedIn == false)
			{
				all.Add(States.State<PDagobaTipsState>());
			}
			if(canBuyCrystals)
			{
				all.Add(States.State<PDagobaTurretsState>());
			}

			// The flags tip is always added, so both lists below have at least one entry.
			all.Add(States.State<PDagobaFlagsState>());

			// Unfiltered copy, used once every candidate has already been shown.
			List<PDagobaState> original = new List<PDagobaState>();
			foreach(PDagobaState state in all)
			{
				original.Add(state);
			}
	
			foreach(PDagobaState alreadyState in _alreadyShown)
			{
				all.Remove(alreadyState);
			}

			PDagobaState pushedDagobaState = null;

			if(all.Count > 0)
			{
				// Range with int bounds excludes the upper one, so three candidates give an index
				// of 0, 1 or 2.
				pushedDagobaState = all[UnityEngine.Random.Range(0,all.Count)];
				_alreadyShown.Add(pushedDagobaState);
			}
			else
			{
				pushedDagobaState = original[UnityEngine.Random.Range(0,original.Count)];
			}

			States.Push(pushedDagobaState);
		}
		else
		{
			// The tutorial runs only when no popup was pushed on this entry.
			_gui.mapTutorial.onWorldMapOpened(_gui.mapScroller);
		}
	}

	public override void  OnExit ()
	{
		base.OnExit ();
		_gui.hide();
		_gui = null;
	}
	
	//--------------------------------------------------
	// Events
	//--------------------------------------------------
	public void onFlagClick(int id)
	{
		_flagId = id;
		States.State<PStateSelectDifficulty>().levelId = id;
		States.Push<PStateSelectDifficulty>();
		_gui.mapTutorial.onDifficultyWindowOpened();
	}
	
	public void onToBattleClick()
	{
		BattleState state = States.State<BattleState>();
		state.levelToLoad = _flagId;
		// The dialog plays only on difficulty 0 when one exists for this level. Skipping it
		// changes to the battle state just as the direct path does.
		DialogData dialogData = Global.instance.findDialog(DialogData.DialogTime.BeforeBattle, _flagId);
		if(state.difficultyLevel == 0 &&  dialogData != null)
		{
			PDialogState dialogState = States.State<PDialogState>();
			dialogState.onSkip = () =>
			{
				States.Change(States.State<BattleState>());
			};
			dialogState.dialogData = dialogData;
			States.Push<PDialogState>();
		}
		else
		{
			States.Change<BattleState>();
		}

	}

	public override void OnPaused ()
	{
		base.OnPaused ();
		_gui.mapTutorial.destroyAllHints();
	}

	public override void OnResume ()
	{
		base.OnResume ();
		// Old hints are removed before the tutorial runs again, after a popup pops off this state.
		_gui.mapTutorial.destroyAllHints();
		_gui.mapTutorial.onWorldMapOpened(_gui.mapScroller);
	}

	public void onAnthillClick()
	{
		_gui.mapTutorial.destroyAllHints();
		States.Change<AnthillState>();
	}
	
}

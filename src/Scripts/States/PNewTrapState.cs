/*
 * Popup announcing a new trap. Entering shows trapData and increments the tutorial's trap-open
 * counter. View changes to the anthill with the traps window queued to open on this trap; close
 * pops back. Both buttons bring up the rate popup while the app_rated preference is 0.
 */
using UnityEngine;
using System;

public class PNewTrapState : BaseState
{
	private NewTrapGUI gui;

	[NonSerialized]
	[HideInInspector]
	public TrapData trapData;


	public override void  OnEntered ()
	{
		base.OnEntered ();
		gui = GameObject.FindObjectOfType<NewTrapGUI>();
		gui.show(trapData);

		Global.instance.playerManager.tutorial.trapsWasOpened ++;

	}
	
	public override void  OnExit ()
	{
		base.OnExit ();
		gui.hide();
		gui = null;
	}
	
	
	public void onViewClick()
	{
		int rate = PlayerPrefs.GetInt("app_rated", 0);
		if(rate == 0)
		{
			MapState mapState = States.State<MapState>();
			PRateState rateState = States.State<PRateState>();
			// Queued on the map state, so it appears the next time the map is entered rather than
			// on the anthill.
			mapState.popupOnEnter = rateState;

		}

		AnthillState anthillState = States.State<AnthillState>();
		PTrapsState trapstState = States.State<PTrapsState>();
		trapstState.openAtTrap = this.trapData;
		anthillState.popupOnEnter = States.State<PTrapsState>();
		States.Change<AnthillState>();
	}

	public void onCloseClick()
	{
		States.Pop();
		int rate = PlayerPrefs.GetInt("app_rated", 0);
		if(rate == 0)
		{
			// Pushed after the pop, so the rate popup sits on the state below this one.
			States.Push<PRateState>();
		}
	}
}

/*
 * Pause menu over a battle. Resume pops back to the battle; restart and exit change to the battle
 * state (passing true) or the map.
 */
using UnityEngine;

public class PPauseState : BaseState 
{
	public PauseGUI gui;


	public override void OnEnter ()
	{
		base.OnEnter ();
		gui = GameObject.FindObjectOfType<PauseGUI>();
		gui.show();
	}

	public override void  OnExit ()
	{
		base.OnExit ();
		gui.hide();
		gui = null;
	}

	public void onRestartBattle()
	{
		States.Change<BattleState>(true);
	}

	public void onExitBattle()
	{
		States.Change<MapState>();
	}

	public void onResumeBattle()
	{
		States.Pop();
	}
}

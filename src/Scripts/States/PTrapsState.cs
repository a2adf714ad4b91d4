/*
 * Traps window on the anthill. Entering shows it, opened at openAtTrap when a caller set one, then
 * clears that field so later entries open without it. Upgrades and inventory changes go to the
 * player manager, and after an upgrade the window is refreshed with the trap's saved level.
 */
using UnityEngine;
using System;

public class PTrapsState : BaseState
{

	[NonSerialized]
	[HideInInspector]
	public TrapData openAtTrap;

	private TrapsWindow trapsWindow;

	public override void  OnEnter ()
	{

		if(trapsWindow == null)
			trapsWindow = GameObject.FindGameObjectWithTag("MainObject").GetComponent<TrapsWindow>();

		trapsWindow.show(openAtTrap);
		openAtTrap = null;
	}

	public override void OnEntered ()
	{
		base.OnEntered ();
		if(Global.instance.playerManager.tutorial.tutorIsActive)
		{
			trapsWindow.gameObject.GetComponent<AnthillController>().anthillTutorail.onTrapsOpened();
		}
	}

	public override void  OnExit ()
	{
		trapsWindow.hide();
		trapsWindow = null;
	}
	

	public void upgradeTrap(TrapData data)
	{
		Global.instance.playerManager.upgradeTrap(data);
		// Read after upgradeTrap, so the window shows the level that call left in the save.
		TrapSave save = Global.instance.playerManager.findOrCreateTrapSave(data.type);
		trapsWindow.updateTrap(data, save.level);
	}


	public void setTrapToInventory(TrapSave save, int newLvl)
	{

		// The new inventory entry copies only the trap type; its level comes from the caller.
		TrapInInventorySave trap = new TrapInInventorySave();
        trap.type = save.type;
        trap.level = newLvl;
        
		Global.instance.playerManager.putTrapToInventory(trap);
	}


	public void changeTrapInInventory(TrapSave save, int newLvl)
	{

		TrapInInventorySave trap = new TrapInInventorySave();
        trap.type = save.type;
        trap.level = newLvl;
        
		Global.instance.playerManager.changeTrapInInventory(trap);
	}

	public void removeTrapFromInventory(TrapInInventorySave save)
	{
		Global.instance.playerManager.removeTrapFromInventory(save);
	}




}

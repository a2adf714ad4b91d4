/*
 * Turret upgrade window. Entering looks up the GUI, notifies the anthill tutorial when it is
 * active and shows the window. Buy and reset requests go straight to the player manager.
 */
using UnityEngine;

public class PTowersUpgradeState : BaseState
{
	[HideInInspector]
	public TurretUpgradesGUI _gui;

	public override void  OnEntered ()
	{
		base.OnEntered ();
		_gui = GameObject.FindObjectOfType<TurretUpgradesGUI>();

		if(Global.instance.playerManager.tutorial.tutorIsActive)
		{
			_gui.anthillController.anthillTutorail.onUpgradesOpened();
		}

		_gui.window.show();
	}

	public void onBuyUpgrade(string type)
	{
		Global.instance.playerManager.buyTurretUpgrade(type);
	}

	public void onResetUpgrades()
	{
		 Global.instance.playerManager.resetTurretUpgrades();
	}

	public override void OnExit ()
	{
		// Guarded because _gui is set only in OnEntered.
		if(_gui != null)
		{
			_gui.window.hide();
			_gui = null;
		}
	}

}

/*
 * Settings popup that shows the window, telling it through fromMainMenu where it was opened from,
 * and lets the player restore earlier purchases through the billing library.
 */
using UnityEngine;

public class PSettingsState : BaseState 
{
	public SettingsGUI gui;

	public bool fromMainMenu = true;

	public override void  OnEnter ()
	{
		base.OnEnter ();
		gui = GameObject.FindObjectOfType<SettingsGUI>();
		gui.settingsWindow.show(fromMainMenu);
	}
	
	public override void  OnExit ()
	{
		base.OnExit ();
		gui.settingsWindow.hide();
		gui = null;
	}

	public void restorePurchases()
	{
		Unibiller.restoreTransactions();
	}
}

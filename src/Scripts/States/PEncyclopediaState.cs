/*
 * Shows the encyclopedia GUI once entered, then hides and releases it on exit.
 */
using UnityEngine;

public class PEncyclopediaState : BaseState 
{
	private EncyclopediaGUI _gui;

	public override void OnEntered ()
	{
		base.OnEntered ();
		_gui = GameObject.FindObjectOfType<EncyclopediaGUI>();
		_gui.show();

	}

	public override void  OnExit ()
	{
		base.OnExit ();
		_gui.hide();
		_gui = null;
	}
}

/*
 * Credits popup that shows and hides the credits window. Its support button opens the Russian
 * support page when the current language id is RU and the English one otherwise.
 */
using UnityEngine;

public class PCreditsState : BaseState
{
	CreditsGUI gui;

	public override void  OnEnter ()
	{
		base.OnEnter ();
		gui = GameObject.FindObjectOfType<CreditsGUI>();
		gui.window.show();
	}

	public override void  OnExit ()
	{
		base.OnExit ();
		gui.window.hide();
	}

	public void onCloseClick()
	{
		States.Pop();
	}

	public void onSupportClick()
	{
		if(LocDB.Instance().curLangID == "RU")
		{
			Application.OpenURL("http://support.example/ru/support/ask");
		}
		else
		{
			Application.OpenURL("http://support.example/en/support/ask");
		}
	}
}

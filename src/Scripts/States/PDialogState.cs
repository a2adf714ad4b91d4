/*
 * Steps through dialogData's replies one click at a time, from reply 0 on each entry. Going past
 * the last reply, or pressing skip, calls onSkip, which the caller must set; cancel only pops.
 */
using UnityEngine;
using System;

public class PDialogState : BaseState
{
	[HideInInspector]
	public DialogData dialogData;

	public Action onSkip;

	private DialogGUI gui;

	private int currentReply = 0;

	public override void  OnEnter()
	{
		base.OnEnter();
		gui = GameObject.FindObjectOfType<DialogGUI>();
		currentReply = 0;
		showReply();
	}

	public override void  OnExit ()
	{
		base.OnExit ();
		if(gui != null)
		{
			gui.dialogWindow.close();
		}
		gui = null;
	}
	
	private void showReply()
	{
		gui.dialogWindow.showReply(dialogData, currentReply);
	}

	public void onNextClick()
    {
		currentReply++;
		// With 3 replies, the click that moves past index 2 finishes the dialog.
		if(currentReply >= dialogData.replies.Count)
		{
			onSkipClick();
		}
		else
		{
			showReply();
		}
    }

	public void onSkipClick()
	{
		onSkip();
	}

	public void onCancelClick()
	{
		States.Pop();
	}
}

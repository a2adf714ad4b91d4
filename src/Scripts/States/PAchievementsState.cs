/*
 * Immediate-mode screen listing every achievement from the database with its saved state and
 * progress in a scroll view. The scroll position resets on each entry, and Exit pops the state.
 */
using UnityEngine;

public class PAchievementsState : BaseState
{

	private Vector2 pos = Vector2.zero;

	public override void  OnEnter ()
	{
		base.OnEnter ();
		pos = Vector2.zero;
	}
	
	public override void  OnExit ()
	{
		base.OnExit ();
	}

	void OnGUI()
	{
		GUILayout.Label("Achievements state");

		pos = GUILayout.BeginScrollView(pos);
		
		foreach(AchievementData ac in Global.instance.achievementsDB)
		{
			AchievementSave save = Global.instance.playerManager.findAchievementSave(ac.type);
			if(save != null)
			{
				GUILayout.Label(string.Format("{0}: {1}, {2} ({3}/{4})", ac.order, ac.type, save.state.ToString(), save.progress, ac.maxProgress));
			}
			else
			{
				// Achievements without a save show None and zero progress, e.g. 0/5 when
				// maxProgress is 5.
				GUILayout.Label(string.Format("{0}: {1}, None (0/{2})", ac.order, ac.type, ac.maxProgress));
			}
		}

		GUILayout.EndScrollView();
		
		if(GUILayout.Button("Exit"))
		{
			onCloseClick();
		}
	}


	public void onCloseClick()
	{
		States.Pop();
	}

}

/*
 * Scene-loading state with a battle progress screen. Scene loading fills the first 75% of the bar,
 * and additionalLoadingCompleted fills the last 25% and shows a button. onNextClick then hands off
 * to stateToLoad.OnFullyLoaded, and the GUI object survives the scene change through
 * DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;

public class BattleLoadingState : LoadSceneState
{
	public string [] bugsToLoad;
	public string [] turretsToLoad;
	
	BattleLoadingGUI gui;
	
	public BattleLoadingState()
	{
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
		if (!stateToLoad.needCustomLoading)
		{
			hideGUI();
		}
	}

	void hideGUI()
	{
		if (gui != null)
		{
			gui = null;
		}
		Resources.UnloadUnusedAssets();
	}

	protected override void init()
	{
		gui = FindObjectOfType<BattleLoadingGUI>();
		gui.init();
		DontDestroyOnLoad(gui.gameObject);
	}

	protected override void setProgress(float progress)
	{
		// Scene progress maps onto 0 to 0.75 of the bar, so a progress of 0.4 shows 0.3.
		gui.setProgress(progress*0.75f);
	}
	
	protected override void loadingCompleted()
	{
		StartCoroutine(changeStateAtNextFrame());
	}

	public override IEnumerator additionalLoadingCompleted() 
	{
		float curProgress = 0;
		while ( curProgress < 1)
		{
			// maxStep comes from the base class; a step of 0.1, for example, would fill the last
			// quarter over ten frames.
			curProgress += maxStep;
			gui.setProgress(0.75f+curProgress*0.25f);
			yield return null;
		}
		gui.setProgress(1);
		gui.showButton();
	}
	
	public void onNextClick()
	{
		Destroy(gui.gameObject);
		hideGUI();
		stateToLoad.OnFullyLoaded();
	}

	IEnumerator changeStateAtNextFrame()
	{
		// Restores normal time before the switch, and the one-frame wait lets the loaded scene run
		// once before the GUI is destroyed and the state changes.
		Time.timeScale = 1;
		yield return null;
		if (!stateToLoad.needCustomLoading)
		{
			Destroy(gui.gameObject);
		}
		States.Change(stateToLoad);
	}
}

/*
 * Loading state that first adds the loading scene additively and tells its GUI to close over the
 * current view. startLoading then loads the target state's scene, resets the time scale, tells the
 * GUI to open and changes to that state. startLoading uses gui, so it must run after the first
 * coroutine has set it.
 */
using UnityEngine;
using System.Collections;

public class SimpleLoadingState : LoadSceneState
{
	private SimpleLoadingGUI gui;

	public override void OnEnter()
	{
		StartCoroutine(loadLoadingScene());
	}

	private IEnumerator loadLoadingScene()
	{
		Application.LoadLevelAdditive(stateScene);
		// Waiting one frame lets the additive load finish so that FindObjectOfType can see the
		// GUI.
		yield return null;

		Global.instance.resourcesCache.clear();

		gui = FindObjectOfType<SimpleLoadingGUI>();
		// Keeping objectToDestroy across loads lets the GUI survive the later LoadLevel that
		// replaces the scene.
		DontDestroyOnLoad(gui.objectToDestroy);

		gui.startClosing();
	}

	public void startLoading()
	{
		if (States.IsLogEnabled())
			Debug.Log(string.Format("[SimpleLoadingState] Loading scene \"{0}\" for state {1} ({2})", stateToLoad.stateScene, stateToLoad, asyncLoad ? "async mode" : "sync mode"));

		StartCoroutine(changeStateAtNextFrame());
	}

	public override void OnExit()
	{
		gui = null;
	}

	private IEnumerator changeStateAtNextFrame()
	{
		Application.LoadLevel(stateToLoad.stateScene);
		yield return null;
		// Resets the time scale so the new state starts at normal speed whatever the previous
		// scene set.
		Time.timeScale = 1;
		gui.startOpening();
		States.Change(stateToLoad);
	}
}

using UnityEngine;
using System.Collections;

// Loads the scene of stateToLoad behind a loading screen (the scene stateScene of the loading state itself),
// reports the progress over the bundles the state needs, then hands over (loadingCompleted).
public class LoadSceneState : BaseState
{
	[System.NonSerialized]
	public BaseState stateToLoad;
	// How much the progress may grow in one frame of the additional loading.
	public float maxStep = 0.1f;

	public override void OnEnter()
	{
		base.OnEnter();
		StartCoroutine(load());
	}

	private IEnumerator load()
	{
		if (!string.IsNullOrEmpty(stateScene))
		{
			Application.LoadLevelAdditive(stateScene);
		}
		yield return null;

		init();
		setProgress(0);

		Application.LoadLevel(stateToLoad.stateScene);
		yield return null;

		int count = stateToLoad.neededBundlesCount;
		for (int i = 0; i < count; ++i)
		{
			setProgress((float)(i + 1) / count);
			yield return null;
		}
		setProgress(1);
		loadingCompleted();
	}

	protected virtual void init()
	{
	}

	protected virtual void setProgress(float progress)
	{
	}

	protected virtual void loadingCompleted()
	{
		States.Change(stateToLoad);
	}

	public virtual IEnumerator additionalLoadingCompleted()
	{
		stateToLoad.OnFullyLoaded();
		yield break;
	}
}

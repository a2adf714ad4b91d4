using UnityEngine;

// A screen of the game, run by States: one component of each state lives on the States object.
public class BaseState : MonoBehaviour
{
	// The scene this state lives in; empty for popups, which stay in the scene below them.
	public string stateScene = string.Empty;
	// The state finishes loading itself after it is entered (setAdditionalLoadingComplete).
	public bool needCustomLoading = false;
	public bool asyncLoad = false;
	[SerializeField]
	protected AssetBundleType[] neededBundles = new AssetBundleType[0];

	public int neededBundlesCount
	{
		get { return neededBundles.Length; }
	}

	// The loading state that brought this state in, while it still waits for the additional loading.
	[System.NonSerialized]
	public LoadSceneState loader;

	public virtual void OnEnter()
	{
	}

	public virtual void OnEntered()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void OnPaused()
	{
	}

	public virtual void OnResume()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnFullyLoaded()
	{
	}

	protected void setAdditionalLoadingComplete()
	{
		LoadSceneState l = loader;
		loader = null;
		if (l != null)
		{
			l.StartCoroutine(l.additionalLoadingCompleted());
		}
		else
		{
			OnFullyLoaded();
		}
	}

	void Update()
	{
		if (States.Current == this)
		{
			OnUpdate();
		}
	}
}

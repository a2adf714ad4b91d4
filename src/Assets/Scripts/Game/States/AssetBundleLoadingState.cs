/*
 * Hides the loading GUI on entry, resets the error id and checks Android expansion (OBB) files. On
 * the first entry only it plays the intro movie, then it changes to nextState. progressUpdate and
 * errorMessage feed the GUI's progress bar and error text, and onReloadClick clears the resource
 * cache and hides the error before loading again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleLoadingState : BaseState
{
	public List<AssetBundleType> typesToDownload;
	public BaseState nextState;
	
	AssetBundleLoadingGUI gui;
	
	float percentPerBundle;
	bool errorHappened = false;
	int errorId = -1;
	/// <summary>
	/// Cleared on the first loadBundles call, so the intro movie plays once per instance even if
	/// the state is entered again.
	/// </summary>
	bool firstStart = true;
	
	public override void OnEntered ()
	{
		base.OnEntered ();
		gui = FindObjectOfType<AssetBundleLoadingGUI>();
		gui.hide();
		errorId = -1;
		loadBundles();
	}
	
	void loadBundles()
	{
		int count = typesToDownload.Count;

		updateOBB();
		if (firstStart)
		{
			firstStart = false;
			gui.window.setDescription(LocDB.Get("#video_loading"));
			string introFilename = Global.instance.getIntroFilename(); 
			// CancelOnInput lets a tap skip the movie; AspectFit keeps its proportions inside the
			// screen.
			Handheld.PlayFullScreenMovie(introFilename, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
		
		States.Change(nextState);
	}

	void updateOBB()
	{
		
		// Off Android this only logs. On Android a download is requested when either the main or
		// the patch OBB path is missing, and nothing is fetched if external storage is
		// unavailable.
		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			Debug.Log("Use GooglePlayDownloader only on Android device!");
			return;
		}
		
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			Debug.LogWarning("External storage is not available!");
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			if (mainPath == null || patchPath == null)
			{
				GooglePlayDownloader.FetchOBB();
			}
		}
	}
	
	void progressUpdate(float progress, int id)
	{
		// Each bundle owns a percentPerBundle slice of the bar. For example, with four bundles at
		// 0.25 each, id 2 at progress 0.5 shows 0.25*(0.5+2)=0.625.
		gui.window.setProgress(percentPerBundle*(progress + id));
	}
	
	void errorMessage(int id, string error)
	{
		// A second consecutive error from the same id tries to clear Unity's cache, and on success
		// errorId is reset so the next failure counts as a first one again; an error from a
		// different id is only remembered.
		if ( id == errorId)
		{
			try
			{
				if(!Caching.CleanCache())
				{
					Debug.LogError("Cannot clean cached. Cache in use.");
				}
				else
				{	
					errorId = -1;
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogError("Cannot clean cached. Exception: " + ex.ToString());
			}
		}
		else
		{
			errorId = id;
		}
		
		errorHappened = true;
		Debug.LogError(error);
		gui.showErrorMessage(error);
	}
	
	public void onReloadClick()
	{
		Global.instance.resourcesCache.clear();
		gui.hideErrorMessage();
		StopAllCoroutines();
		StartCoroutine("loadBundles");
	}
	
	public override void OnExit()
	{
		base.OnExit();
		if (gui != null)
		{
			gui.hide();
			gui = null;
		}
	}
}

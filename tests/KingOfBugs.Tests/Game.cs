using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine, Global and States are process-wide, as in the game: each test starts from an empty scene, no
// state, and a fresh profile in a temporary PlayerPrefs folder.
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		// A folder per process id keeps separate test processes from sharing saved prefs.
		string folder = Path.Combine(Path.GetTempPath(), "kob-tests-" + Environment.ProcessId);
		Environment.SetEnvironmentVariable("KOB_DATA_PATH", folder);
		// Seed 1 makes random picks, such as formation variants, repeat from run to run.
		UnityEngine.Random.InitState(1);
	}

	protected GameTest()
	{
		// The last test's states are left (their OnExit unsubscribes them), then its scene is emptied.
		while (States.IsInited() && States.Current != null)
		{
			// An exception from Pop is swallowed, so teardown of the last test's stack goes on.
			try
			{
				States.Pop();
			}
			catch (Exception)
			{
			}
		}
		Frames.Reset();
		GameObject states = GameObject.Find("States");
		if (states != null)
		{
			UnityEngine.Object.DestroyImmediate(states);
		}
		AchievementsManager.enemyKilledDispatch();
		PlayerPrefs.DeleteAll();
		Global.instance.playerManager.resetPlayer();
		// Made once and kept across scene loads; it is inactive while its components are added, so
		// the tracker is assigned before the helper's Awake runs.
		if (analytics == null)
		{
			analytics = new GameObject("analytics");
			UnityEngine.Object.DontDestroyOnLoad(analytics);
			analytics.SetActive(false);
			analytics.AddComponent<GoogleAnalyticsHelper>().GoogleAnalytics = analytics.AddComponent<GoogleAnalyticsV4>();
			analytics.SetActive(true);
		}
	}

	// The boot's analytics helper (the first scene's loading screen holds it), kept for every test.
	static GameObject analytics;

	// An exception that the engine caught in a callback fails the test that caused it.
	public void Dispose()
	{
		// A test may have changed the time scale; it is reset for the next one.
		Time.timeScale = 1;
		Assert.DoesNotContain(Frames.Errors, e => e.StartsWith("Exception:"));
	}

	protected static T add<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}
}

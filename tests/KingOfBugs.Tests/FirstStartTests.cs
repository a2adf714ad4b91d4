/*
 * Tests the boot loading state. Entering it plays the intro only on the first run and then goes on
 * to the main menu. A load that throws keeps the state in place until the window's OK retries it.
 * scene() opens the start scene and builds the menu, then adds the loading GUI with its analytics
 * component.
 */
using System;
using UnityEngine;
using Xunit;

public class FirstStartTests : GameTest
{
	static AssetBundleLoadingGUI scene()
	{
		Frames.OpenScene("start");
		Scenes.mainMenu();
		AssetBundleLoadingGUI gui = Scene.make<AssetBundleLoadingGUI>();
		gui.gaHelper.GoogleAnalytics = gui.gaHelper.gameObject.AddComponent<GoogleAnalyticsV4>();
		return gui;
	}

	[Fact]
	public void FirstEntryPlaysTheIntroOnceAndGoesToTheMainMenu()
	{
		scene();
		// The count is taken as a baseline, so the asserts measure only the movies this test
		// plays.
		int played = Handheld.playedMovies.Count;

		States.Change<AssetBundleLoadingState>();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.Equal(played + 1, Handheld.playedMovies.Count);
		Assert.Equal(Global.instance.getIntroFilename(), Handheld.playedMovies[played]);

		// The second entry plays no movie: the count stays at played + 1.
		States.Change<AssetBundleLoadingState>();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.Equal(played + 1, Handheld.playedMovies.Count);
	}

	[Fact]
	public void RetryAfterAFailedLoadingLoadsAgain()
	{
		AssetBundleLoadingGUI gui = scene();
		AssetBundleLoadingState state = States.State<AssetBundleLoadingState>();
		var bundles = state.typesToDownload;
		// With no bundle types set, entering throws, and the current state stays the loading
		// state.
		state.typesToDownload = null;
		Assert.Throws<NullReferenceException>(() => States.Change<AssetBundleLoadingState>());
		Assert.Same(state, States.Current);

		state.typesToDownload = bundles;
		gui.window.onOkClick();

		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.False(gui.window.gameObject.activeSelf);
	}
}

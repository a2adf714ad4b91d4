/*
 * Checks the state stack through the main menu. A popup state (credits) pauses the state below and
 * returns to it when closed. A change made from a popup clears the stack through the loading
 * state, and a change to another scene's state goes through the loading screen, whose animation
 * ends are called by hand.
 */
using UnityEngine;
using Xunit;

public class StatesTests : GameTest
{
	[Fact]
	public void PopupPausesTheStateBelowAndPopResumesIt()
	{
		Frames.OpenScene("start");
		MainMenuController menu = Scenes.mainMenu();
		CreditsWindow credits = Object.FindObjectOfType<CreditsGUI>().window;

		States.Change<MainMenuState>();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.True(menu.mainMenu.activeSelf);

		menu.onCreditsClick();
		Assert.Same(States.State<PCreditsState>(), States.Current);
		Assert.False(menu.mainMenuPanel.activeSelf);
		Assert.True(credits.gameObject.activeSelf);

		credits.onCloseClick();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.True(menu.mainMenuPanel.activeSelf);
		Assert.False(credits.gameObject.activeSelf);
	}

	[Fact]
	public void ChangeFromAPopupLeavesTheWholeStack()
	{
		Frames.OpenScene("start");
		MainMenuController menu = Scenes.mainMenu();
		CreditsWindow credits = Object.FindObjectOfType<CreditsGUI>().window;
		States.Change<MainMenuState>();
		menu.onCreditsClick();

		// Passing true from the popup goes through SimpleLoadingState even for the same
		// MainMenuState.
		States.Change<MainMenuState>(true);

		Assert.False(credits.gameObject.activeSelf);
		Assert.Same(States.State<SimpleLoadingState>(), States.Current);
		Assert.Same(States.State<MainMenuState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void ChangeToAnotherSceneGoesThroughTheLoadingScreen()
	{
		Frames.OpenScene("start");
		MainMenuController menu = Scenes.mainMenu();
		States.Change<MainMenuState>();

		SimpleLoadingGUI loading = null;
		// Scene contents are registered before the play click, so loading each scene builds its
		// objects.
		Frames.SceneContents["loading"] = () => loading = Scenes.loading();
		Frames.SceneContents["map"] = () => Scenes.map();
		menu.onPlayClick();
		Assert.Same(States.State<SimpleLoadingState>(), States.Current);
		Frames.Run(1);
		Assert.Equal("Close", loading.GetComponent<Animator>().lastTrigger);

		loading.onClosed();
		Frames.Run(1);
		// Unity's == reports destroyed objects as null: the menu went with the start scene, and
		// the loading GUI stays until onOpened.
		Assert.True(menu == null);
		Assert.True(loading != null);
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Same(States.State<MapState>(), States.Current);
		Assert.Equal("Open", loading.GetComponent<Animator>().lastTrigger);

		loading.onOpened();
		Frames.Run(1);
		Assert.True(loading == null);
	}
}

/*
 * Tests the main menu and the screens and services reached from it. The constructor opens the
 * start scene, builds the menu and enters MainMenuState, so every test begins there. Tests call
 * the click handlers directly, then check the current state, the list of opened URLs, PlayerPrefs
 * or the sound manager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	MainMenuController menu;

	public MenuTests()
	{
		Frames.OpenScene("start");
		menu = Scenes.mainMenu();
		States.Change<MainMenuState>();
	}

	[Fact]
	public void MainMenuButtonsLeadToTheirScreens()
	{
		menu.onSettingsClick();
		Assert.Same(States.State<PSettingsState>(), States.Current);
		// Settings opened from the menu know they came from there.
		Assert.True(States.State<PSettingsState>().fromMainMenu);
		States.Pop();

		menu.onJoinPlusClick();
		// The page comes from the localization table, and it must be an https address.
		Assert.Equal(LocDB.Get("#kingofbugs_url"), Application.openedUrls.Last());
		Assert.StartsWith("https://", Application.openedUrls.Last());
		menu.onJoinVkClick();
		Assert.Equal("https://vk.com/examplegame", Application.openedUrls.Last());

		// This button loads level 7 straight into battle loading, with no map in between.
		menu.on7Click();
		Assert.Equal(7, States.State<BattleState>().levelToLoad);
		Assert.Same(States.State<BattleLoadingState>(), States.Current);
		Assert.Same(States.State<BattleState>(), States.State<BattleLoadingState>().stateToLoad);
	}

	[Fact]
	public void PlayGoesToTheMap()
	{
		menu.onPlayClick();
		Assert.Same(States.State<MapState>(), States.State<SimpleLoadingState>().stateToLoad);
	}

	[Fact]
	public void DebugButtonResetsThePlayerProgress()
	{
		Global.instance.playerManager.changeMercenaries(7);
		// Setting GUILayout.pressed makes the debug button with that label report a press; the
		// frame that runs makes its OnGUI handle it.
		GUILayout.pressed = "Reset player progress";
		Frames.Run(1);
		Assert.Equal(0, Global.instance.playerManager.antMercenariesCount);
	}

	[Fact]
	public void FacebookShareEndsWithoutPostingWhenSignInFails()
	{
		// After three frames the SDK is initialized but not logged in, so no post follows.
		menu.onFBClick();
		Frames.Run(3);
		Assert.True(FB.IsInitialized);
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void SettingsAcceptSavesAndCancelRestores()
	{
		SoundManager sound = Global.instance.soundManager;
		menu.onSettingsClick();
		SettingsWindow window = Object.FindObjectOfType<SettingsWindow>();
		UIToggle mute = window.GetComponentInChildren<UIToggle>();

		// The sliders apply to the sound manager at once. Accept stores the music volume as a
		// whole percent, so 0.25 becomes 25.
		window.musicSlider.value = 0.25f;
		window.soundSlider.value = 0.5f;
		Assert.Equal(0.25f, sound.musicVolume);
		Assert.Equal(0.5f, sound.soundVolume);
		window.onAcceptClick();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.Equal(25, PlayerPrefs.GetInt("musicVolume", 0));

		// The window found before is the one reopened. Cancel undoes the slider and mute changes
		// made since it opened, restoring the saved 0.5 and unmuting.
		menu.onSettingsClick();
		window.soundSlider.value = 1f;
		mute.value = true;
		Assert.True(sound.muteMusic);
		Assert.True(sound.muteSound);
		window.onCancelClick();
		Assert.Same(States.State<MainMenuState>(), States.Current);
		Assert.Equal(0.5f, sound.soundVolume);
		Assert.False(sound.muteMusic);
		Assert.False(sound.muteSound);
	}

	[Fact]
	public void CreditsOpenTheDevelopersPagesAndSupport()
	{
		menu.onCreditsClick();
		CreditsWindow credits = Object.FindObjectOfType<CreditsWindow>();
		int opened = Application.openedUrls.Count;

		credits.onDeveloperClick("programmer");
		Assert.Equal(LocDB.Get("#programmer_desc"), Application.openedUrls.Last());
		// An unknown developer opens nothing: the count grows only by the programmer's page.
		credits.onDeveloperClick("nobody");
		Assert.Equal(opened + 1, Application.openedUrls.Count);
		credits.onSupportClick();
		// The support page depends on the current language: one address for RU, another for every
		// other language.
		Assert.Equal(LocDB.Instance().curLangID == "RU" ? "http://support.example/ru/support/ask" : "http://support.example/en/support/ask", Application.openedUrls.Last());

		credits.onCloseClick();
		Assert.Same(States.State<MainMenuState>(), States.Current);
	}

	[Fact]
	public void RatingRecordsTheStarsAndAsksForFeedbackBelowFour()
	{
		RateGUI rate = Object.FindObjectOfType<RateGUI>();
		States.Push<PRateState>();
		// Five stars records app_rated and an analytics event, then returns to the menu.
		rate.window.onStar5Click();
		Assert.Equal(1, PlayerPrefs.GetInt("app_rated", 0));
		Assert.Equal("rateApp=5", GameAnalyticsSDK.GameAnalytics.events.Last());
		Assert.Same(States.State<MainMenuState>(), States.Current);

		States.Push<PRateState>();
		// Two stars keep the rating state open and show the feedback dialog. Yes opens a page and
		// closes it.
		rate.window.onStar2Click();
		Assert.Same(States.State<PRateState>(), States.Current);
		Assert.True(rate.leaveFeedbackDialog.gameObject.activeSelf);
		rate.leaveFeedbackDialog.onYesClick();
		Assert.Equal("https://m.facebook.com/examplestudio", Application.openedUrls.Last());
		Assert.Same(States.State<MainMenuState>(), States.Current);
	}

	[Fact]
	public void MusicAndChannelsPlayThroughTheSoundManager()
	{
		SoundManager sound = Global.instance.soundManager;
		MusicSlot slot = Scene.make<MusicSlot>();
		slot.musicPath = "menu";
		// One frame lets the slot start its clip on one of the sound manager's AudioSources.
		Frames.Run(1);
		AudioSource music = sound.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "menu");
		Assert.True(music.isPlaying);

		AudioClip clip = Resources.Load("music/battle_sprites/alarm", typeof(AudioClip)) as AudioClip;
		sound.playSoundOnChannel(10, clip, true);
		Assert.True(sound.getChannel(10).isPlaying);
		// muteSound mutes the channel's source as well.
		sound.muteSound = true;
		Assert.True(sound.getChannel(10).mute);
		sound.stopSoundOnChannel(10);
		Assert.False(sound.getChannel(10).isPlaying);

		sound.musicVolume = 0.3f;
		Assert.Equal(0.3f, music.volume);
		// Destroying the slot stops its music by the next frame.
		Object.Destroy(slot.gameObject);
		Frames.Run(1);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void LabelsAreLocalizedFromTheTable()
	{
		Assert.Equal("Repeat", LocDB.Get("#repeat"));
		// A key missing from the table comes back unchanged.
		Assert.Equal("#no_such_key", LocDB.Get("#no_such_key"));

		UILabel label = Scene.make<UILabel>();
		UILabel plain = Scene.make<UILabel>(label.gameObject, "plain");
		label.text = "#repeat";
		plain.text = "42";
		// The label and its child are localized together. Text that is not a table key, like "42",
		// is left as it is.
		NGUILocalizator.LocalizeUILabels(label.gameObject);
		Assert.Equal("Repeat", label.text);
		Assert.Equal("42", plain.text);
	}
}

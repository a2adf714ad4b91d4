using UnityEngine;

// The objects of the game's scenes that the jobs look up, built once per kind.
public static class Scenes
{
	public static MainMenuController mainMenu()
	{
		MainMenuController menu = Scene.make<MainMenuController>();
		menu.mainMenu.SetActive(false);
		Scene.make<CreditsGUI>().window.gameObject.SetActive(false);
		settings();
		RateGUI rate = Scene.make<RateGUI>();
		rate.window.gameObject.SetActive(false);
		rate.leaveFeedbackDialog.gameObject.SetActive(false);
		return menu;
	}

	// The settings window prefab: its sliders and the mute toggle call the window as the prefab wires them.
	public static SettingsGUI settings()
	{
		SettingsGUI gui = Scene.make<SettingsGUI>();
		gui.settingsPrefab = Scene.prefab<SettingsWindow>("settings", window =>
		{
			window.musicSlider.onChange.Add(new EventDelegate(window, "changeMusic"));
			window.soundSlider.onChange.Add(new EventDelegate(window, "changeSound"));
			Scene.make<UIToggle>(window.gameObject, "mute").onChange.Add(new EventDelegate(window, "muteSound"));
		}).gameObject;
		return gui;
	}

	// The loading screen's GUI sits under the root object that it keeps across the load.
	public static SimpleLoadingGUI loading()
	{
		var root = new GameObject("loading");
		return Scene.make<SimpleLoadingGUI>(root, "gui");
	}

	public static MapGUI map()
	{
		MapGUI gui = Scene.make<MapGUI>();
		hints(gui.mapTutorial, gui.mapTutorial.firstLocation, gui.mapTutorial.anthillButton, gui.mapTutorial.startBattle);
		SelectDifficultyWindow window = Scene.make<SelectDifficultyGUI>().window;
		window.traps = new[] { Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap1"), Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap2"), Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap3") };
		window.bttn1.difficulty = SelectDifficultyBttn.Difficulty.Normal;
		window.bttn2.difficulty = SelectDifficultyBttn.Difficulty.Hard;
		window.bttn3.difficulty = SelectDifficultyBttn.Difficulty.Hardcore;
		foreach (SelectDifficultyBttn b in new[] { window.bttn1, window.bttn2, window.bttn3 })
		{
			b.gameObject.AddComponent<UIToggle>().group = 1;
			b.GetComponent<UIToggle>().onChange.Add(new EventDelegate(window, "onSelectDiff"));
		}
		window.gameObject.SetActive(false);
		return gui;
	}

	// A tutorial manager's hint prefab, and the places it points at.
	public static void hints(TutorialManager tutorial, params Transform[] places)
	{
		tutorial.hintPrefab = Scene.prefab<TutorialHint>("hint").gameObject;
		foreach (Transform place in places)
		{
			place.gameObject.AddComponent<TutorialHintConfig>();
		}
	}
}

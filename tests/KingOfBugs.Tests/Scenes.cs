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

	// A change to a state of another scene, through the loading screen as the player sees it: the loading
	// scene closes over the old scene, the new scene (made by contents) loads, the loading screen opens.
	public static void load(System.Action change, System.Action contents)
	{
		SimpleLoadingGUI gui = null;
		Frames.SceneContents["loading"] = () => gui = loading();
		change();
		Frames.Run(1);
		Frames.SceneContents[States.State<SimpleLoadingState>().stateToLoad.stateScene] = contents;
		gui.onClosed();
		Frames.Run(1);
		gui.onOpened();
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
			b.gameObject.AddComponent<BoxCollider>();
			b.gameObject.AddComponent<UIToggle>().group = 1;
			b.GetComponent<UIToggle>().onChange.Add(new EventDelegate(window, "onSelectDiff"));
		}
		window.gameObject.SetActive(false);
		GameObject flags = Scene.make<FlagsController>().gameObject;
		for (int id = 1; id <= 3; ++id)
		{
			var go = new GameObject("flag" + id) { tag = "MapFlag" };
			go.transform.parent = flags.transform;
			MapFlag flag = go.AddComponent<MapFlag>();
			flag.id = id;
			flag.icon = Scene.make<UISprite>(go, "icon");
			flag.flagImg = Scene.make<UISprite>(go, "flagImg");
		}
		dialogs();
		dagoba();
		return gui;
	}

	public static DialogGUI dialogs()
	{
		DialogGUI gui = Scene.make<DialogGUI>();
		gui.dialogPrefab = Scene.prefab<DialogWindow>("dialog", window =>
		{
			foreach (UI2DSprite icon in new[] { window.leftIcon, window.rightIcon, window.comicsSprite })
			{
				icon.sprite2D = new Sprite();
				icon.gameObject.AddComponent<SpriteResizable>();
			}
		}).gameObject;
		return gui;
	}

	// The advisor's window and the Resources prefabs it fills itself from.
	public static DagobaGUI dagoba()
	{
		DagobaGUI gui = Scene.make<DagobaGUI>();
		gui.window.gameObject.SetActive(false);
		Resources.Register("dagoba/dagoba_ants", Scene.make<DagobaAntsWindow>().gameObject);
		DagobaKingTrapsWindow kingTraps = Scene.make<DagobaKingTrapsWindow>();
		kingTraps.onePos = Scene.many<Transform>(kingTraps, "one", 1);
		kingTraps.twoPos = Scene.many<Transform>(kingTraps, "two", 2);
		kingTraps.threePos = Scene.many<Transform>(kingTraps, "three", 3);
		kingTraps.roundPrefab = kingTraps.rectPrefab = Scene.prefab<DagobaKingTrapIcon>("icon").gameObject;
		Resources.Register("dagoba/dagoba_king_traps", kingTraps.gameObject);
		Resources.Register("dagoba/dagoba_tips", Scene.make<DagobaTipsWindow>().gameObject);
		Resources.Register("dagoba/dagoba_turrets", Scene.make<DagobaTurretsWindow>().gameObject);
		Resources.Register("dagoba/dagoba_flags", Scene.make<DagobaFlagsWindow>().gameObject);
		DagobaKingWindow king = Scene.make<DagobaKingWindow>();
		king.properties = Scene.many<SkillPropertyView>(king, "property", 4);
		Resources.Register("dagoba/dagoba_king", king.gameObject);
		Scene.make<BillingGUI>();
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

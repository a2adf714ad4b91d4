/*
 * Builds the GUI objects of the game's scenes on top of Scene, which fills empty serialized fields
 * with children. Each builder then sets what that wiring leaves out: list fields, enum values,
 * UIToggle groups, EventDelegate callbacks named by method, and prefabs registered with Resources.
 * Windows are deactivated once built, so they start closed and the game opens them itself.
 * Builders call one another (map calls dialogs and dagoba, dagoba and anthill call billing), so
 * one call gives all that a scene's states look up.
 */
using System.Collections.Generic;
using UnityEngine;

// The objects of the game's scenes that the jobs look up, built once per kind.
public static class Scenes
{
	public static MainMenuController mainMenu()
	{
		MainMenuController menu = Scene.make<MainMenuController>();
		// Hidden here; entering MainMenuState is what shows it.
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
		// Scene.prefab runs this setup before it activates the window, so the delegates are in
		// place when it wakes; each string must name a method of SettingsWindow.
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
		// Registered before change() so that opening the loading scene builds the GUI and captures
		// it in gui; change must lead through the loading state, or gui is still null at onClosed.
		Frames.SceneContents["loading"] = () => gui = loading();
		change();
		Frames.Run(1);
		// The target scene's name is known only once the loading state has its stateToLoad, so
		// contents are registered after the first frame and before onClosed starts the load.
		Frames.SceneContents[States.State<SimpleLoadingState>().stateToLoad.stateScene] = contents;
		// onClosed and onOpened are called by hand at the points where the loading animation would
		// call them.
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
		// Scene wires only Component-typed fields, so this array gets its three items by hand.
		window.traps = new[] { Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap1"), Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap2"), Scene.make<TrapWindowInventotyItem>(window.gameObject, "trap3") };
		// The wiring leaves each button's difficulty at its default, so the three get Normal, Hard
		// and Hardcore in order.
		window.bttn1.difficulty = SelectDifficultyBttn.Difficulty.Normal;
		window.bttn2.difficulty = SelectDifficultyBttn.Difficulty.Hard;
		window.bttn3.difficulty = SelectDifficultyBttn.Difficulty.Hardcore;
		foreach (SelectDifficultyBttn b in new[] { window.bttn1, window.bttn2, window.bttn3 })
		{
			b.gameObject.AddComponent<BoxCollider>();
			// Group 1 makes the three toggles one choice: turning one on turns the others off, and
			// each change calls onSelectDiff.
			b.gameObject.AddComponent<UIToggle>().group = 1;
			b.GetComponent<UIToggle>().onChange.Add(new EventDelegate(window, "onSelectDiff"));
		}
		window.gameObject.SetActive(false);
		GameObject flags = Scene.make<FlagsController>().gameObject;
		for (int id = 1; id <= 3; ++id)
		{
			// The flags are built by hand, with the MapFlag tag and ids 1 to 3, each with its two
			// sprites.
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
			// Each of the three sprite widgets gets a Sprite and a SpriteResizable before the
			// prefab wakes.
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
		// The path argument registers each window where the advisor loads it from Resources, in
		// place of the default per-instance test path.
		Scene.prefab<DagobaAntsWindow>("DagobaAntsWindow", null, "dagoba/dagoba_ants");
		// One icon prefab serves as both the round and the rect prefab below.
		GameObject icon = Scene.prefab<DagobaKingTrapIcon>("icon").gameObject;
		Scene.prefab<DagobaKingTrapsWindow>("king_traps", w =>
		{
			// Position lists of one, two and three transforms, built as children of the window.
			w.onePos = Scene.many<Transform>(w, "one", 1);
			w.twoPos = Scene.many<Transform>(w, "two", 2);
			w.threePos = Scene.many<Transform>(w, "three", 3);
			w.roundPrefab = w.rectPrefab = icon;
		}, "dagoba/dagoba_king_traps");
		Scene.prefab<DagobaTipsWindow>("DagobaTipsWindow", null, "dagoba/dagoba_tips");
		Scene.prefab<DagobaTurretsWindow>("DagobaTurretsWindow", null, "dagoba/dagoba_turrets");
		Scene.prefab<DagobaFlagsWindow>("DagobaFlagsWindow", null, "dagoba/dagoba_flags");
		Scene.prefab<DagobaKingWindow>("king", w => w.properties = Scene.many<SkillPropertyView>(w, "property", 4), "dagoba/dagoba_king");
		billing();
		return gui;
	}

	// The billing screens: waiting, failed (its tween hides it when it ends), info.
	public static BillingGUI billing()
	{
		BillingGUI gui = Scene.make<BillingGUI>();
		gui.waitingHiderPrefab = Scene.prefab<UIWidget>("hider").gameObject;
		gui.transactionFailedPrefab = Scene.prefab<TransactionFailedWindow>("failed", w => w.tp.onFinished.Add(new EventDelegate(w, "onAnimationEnded"))).gameObject;
		gui.infoWindowPrefab = Scene.prefab<TransactionInfoWindow>("info", w => w.tp.onFinished.Add(new EventDelegate(w, "onAnimationEnded"))).gameObject;
		return gui;
	}

	// The Anthill: the object tagged "MainObject" with the hub and the windows of its popups, the popups'
	// own GUIs, the king and fence previews' prefabs.
	public static AnthillController anthill()
	{
		var root = new GameObject("MainObject") { tag = "MainObject" };
		// The root stays inactive while its components are added and wired, so none wakes before
		// it is set up; the SetActive(true) further down activates them together.
		root.SetActive(false);
		root.AddComponent<UIPanel>();
		// Scene.add adds no Animator, unlike Scene.make, so the root gets one here.
		root.AddComponent<Animator>();
		AnthillController hub = Scene.add<AnthillController>(root);
		KingUpgradesWindow king = Scene.add<KingUpgradesWindow>(root);
		TrapsWindow traps = Scene.add<TrapsWindow>(root);
		ShopWindow shop = Scene.add<ShopWindow>(root);
		AnthillTutorialManager tutorial = Scene.add<AnthillTutorialManager>(root);
		// The hub's tutorial field is pointed at the root's own manager, in place of the child the
		// wiring made for it.
		hub.anthillTutorail = tutorial;
		hints(tutorial, tutorial.upgradesButton, tutorial.skillsButton, tutorial.trapsButton, tutorial.shopButton);

		king.properties = Scene.many<SkillPropertyView>(king, "property", 4);
		// The three tabs share group 10, so only one is on at a time, and each grid gets a UIGrid.
		tab(king.attackToggle, king, "onAttackTabClick", king.attackGrid);
		tab(king.defenceToggle, king, "onDefenceTabClick", king.defenceGrid);
		tab(king.fenceToggle, king, "onFenceTabClick", king.fenceGrid);
		foreach (SkillLevelIcon icon in new[] { king.progressIcon1, king.progressIcon2, king.progressIcon3 })
		{
			UIToggle t = icon.gameObject.AddComponent<UIToggle>();
			// Each set of toggles has its own group number (11 to 15 here), so turning one on
			// never switches off a toggle of another set.
			t.group = 11;
			t.onChange.Add(new EventDelegate(king, "onLevelButtonClick"));
		}
		// Each skill list item prefab has toggle group 12 and four property views.
		king.skillListSwordItemPrefab = listItem<KingSwordSkillListItem>(12, i => i.properties = Scene.many<SkillPropertyView>(i, "property", 4));
		king.skillListArmorItemPrefab = listItem<KingArmorSkillListItem>(12, i => i.properties = Scene.many<SkillPropertyView>(i, "property", 4));
		king.skillListFenceItemPrefab = listItem<KingFenceSkillListItem>(12, i => i.properties = Scene.many<SkillPropertyView>(i, "property", 4));

		traps.trapBttnPrfb = listItem<TrapWindowListItem>(13);
		traps.grid.gameObject.AddComponent<UIGrid>();
		traps.inventory = Scene.many<TrapWindowInventotyItem>(traps, "slot", 3);
		foreach (TrapProgressIcon icon in new[] { traps.progressIcon1, traps.progressIcon2, traps.progressIcon3 })
		{
			UIToggle t = icon.gameObject.AddComponent<UIToggle>();
			t.group = 14;
			t.onChange.Add(new EventDelegate(traps, "onUpgradeIconToggle"));
		}

		// Eight bank items, each button's click calling its own item's onClick.
		shop.bankTab.buttons = Scene.many<BankItem>(shop.bankTab, "item", 8);
		foreach (BankItem item in shop.bankTab.buttons)
		{
			item.button.onClick.Add(new EventDelegate(item, "onClick"));
		}
		root.SetActive(true);

		TurretUpgradesGUI upgradesGUI = Scene.make<TurretUpgradesGUI>();
		// The wiring gave the upgrades GUI its own AnthillController child; it is destroyed and
		// the field pointed at the hub, so the GUI works with the one on MainObject.
		Object.Destroy(upgradesGUI.anthillController.gameObject);
		upgradesGUI.anthillController = hub;
		UpgradesWindow upgrades = upgradesGUI.window;
		// One upgrade button per turretUpgradesDB entry, with the type copied by index: entry i's
		// type goes to button i, which joins toggle group 15.
		upgrades.buttons = Scene.many<UpgradeTurretButton>(upgrades, "upgrade", Global.instance.turretUpgradesDB.Count);
		for (int i = 0; i < upgrades.buttons.Count; ++i)
		{
			upgrades.buttons[i].type = Global.instance.turretUpgradesDB[i].type;
			UIToggle t = upgrades.buttons[i].gameObject.AddComponent<UIToggle>();
			t.group = 15;
			t.onChange.Add(new EventDelegate(upgrades, "onIconClick"));
		}
		upgrades.gameObject.SetActive(false);
		encyclopedia();
		Scene.make<NewTrapGUI>().window.gameObject.SetActive(false);
		billing();
		Prefabs.kingAndFences();
		return hub;
	}

	// The encyclopedia: a list item for two bugs, a button for two turret kinds, and the DB prefabs they show.
	public static EncyclopediaGUI encyclopedia()
	{
		EncyclopediaGUI gui = Scene.make<EncyclopediaGUI>();
		EncyclopediaWindow window = gui.window;
		// bugsDB is replaced with two bugs, each given a list item placed 100 units apart along x.
		Global.instance.bugsDB = new List<Unit> { Battle.bug("pers_s_b1"), Battle.bug("pers_s_a1") };
		for (int i = 0; i < Global.instance.bugsDB.Count; ++i)
		{
			// The setup overload adds the collider and toggle before the item wakes.
			EncyclopediaBugListItem item = Scene.make<EncyclopediaBugListItem>(window.bugsPanel.gameObject, "bug" + i, b =>
			{
				b.gameObject.AddComponent<BoxCollider>();
				UIToggle t = b.gameObject.AddComponent<UIToggle>();
				t.group = 30;
				t.onChange.Add(new EventDelegate(b, "onSelected"));
			});
			item.bugType = Global.instance.bugsDB[i].name;
			item.transform.localPosition = new Vector3(i * 100, 0, 0);
		}
		Global.instance.turretsDB = new List<Turret>();
		foreach (Turret.Type type in new[] { Turret.Type.A01_1, Turret.Type.A01_2, Turret.Type.A02_1, Turret.Type.A02_2 })
		{
			Global.instance.turretsDB.Add(Prefabs.turret<TurretCommon>(type, 1, 50, 10));
			// All four turrets go into turretsDB, but only types not ending in "_2" get a button:
			// A01_1 and A02_1.
			if (type.ToString().EndsWith("_2"))
			{
				continue;
			}
			EncyclopediaTurretButton button = Scene.make<EncyclopediaTurretButton>(window.turretsPanel.gameObject, "turret" + type, b =>
			{
				b.gameObject.AddComponent<BoxCollider>();
				UIToggle t = b.gameObject.AddComponent<UIToggle>();
				t.group = 31;
				t.onChange.Add(new EventDelegate(b, "onSelected"));
			});
			button.type = type;
		}
		EncyclopediaTurretsWindow turrets = window.turretsPanel;
		turrets.turretTutorialPrefab = Scene.prefab<TutorialComics>("comics", c => c.image.sprite2D = new Sprite()).gameObject;
		turrets.leftTurretToggle.group = turrets.rightTurretToggle.group = 32;
		turrets.leftTurretToggle.onChange.Add(new EventDelegate(turrets, "onNoAntTurretSelected"));
		turrets.rightTurretToggle.onChange.Add(new EventDelegate(turrets, "onAntTurretSelected"));
		window.gameObject.SetActive(false);
		return gui;
	}

	static void tab(UIToggle toggle, MonoBehaviour window, string method, Transform grid)
	{
		toggle.group = 10;
		toggle.onChange.Add(new EventDelegate(window, method));
		grid.gameObject.AddComponent<UIGrid>();
	}

	/// <summary>
	/// A list item prefab named after its type, its toggle group set before any extra setup runs
	/// and before it wakes.
	/// </summary>
	static GameObject listItem<T>(int group, System.Action<T> setup = null) where T : Component
	{
		return Scene.prefab<T>(typeof(T).Name, item =>
		{
			item.gameObject.AddComponent<UIToggle>().group = group;
			if (setup != null)
			{
				setup(item);
			}
		}).gameObject;
	}

	// A tutorial manager's hint prefab, and the places it points at.
	public static void hints(TutorialManager tutorial, params Transform[] places)
	{
		// Each call registers a new hint prefab; the places get a bare TutorialHintConfig added
		// directly, not wired by Scene.
		tutorial.hintPrefab = Scene.prefab<TutorialHint>("hint").gameObject;
		foreach (Transform place in places)
		{
			place.gameObject.AddComponent<TutorialHintConfig>();
		}
	}
}

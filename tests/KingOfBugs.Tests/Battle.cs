/*
 * Builds in code the battle that the other tests enter. enter() registers builders for the
 * "battle_loading" and "battle" scenes, switches to BattleState and runs frames until that state
 * is current. The battle builder calls makeUI() and then makeLevel(). makeLevel() gives every
 * king, fence and bug prefab its graph through withGraph before the level settings refer to those
 * prefabs. The static ui, level and loading fields keep the objects built last, and the tests read
 * the scene through them. next() and start() continue from where enter() stops, pressing the
 * loading screen's Next and the start button.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// The battle: its scene (BattleUI and the popups' GUIs), a small level laid out in code (settings with one
// path of three checkpoints, one wave of two bugs, a king place, a fence place, turret places) and the unit
// prefabs with the FSM graphs that their prefabs would hold.
public static class Battle
{
	/// <summary>
	/// Each is overwritten every time its builder runs. Once the scene is destroyed, Unity's
	/// overloaded == makes them compare equal to null, which the tests check.
	/// </summary>
	public static BattleUI ui;
	public static LevelMap level;
	public static BattleLoadingGUI loading;

	// Each state is reached by the event of its name from anywhere; a finished state goes back to idle.
	static Fsm globals(Fsm fsm)
	{
		// Only the states already added get a global transition, so this must run after the last
		// AddState.
		foreach (FsmState state in fsm.States)
		{
			fsm.GlobalTransitions.Add(new FsmTransition { EventName = state.Name, ToState = state.Name });
		}
		fsm.GlobalTransitions.Add(new FsmTransition { EventName = "FINISHED", ToState = "Idle" });
		return fsm;
	}

	// The bug's graph: idle (patrol) <-> MoveToPoint, UseSkill with its active skills, death.
	public static Fsm bugGraph()
	{
		var fsm = new Fsm { StartState = "Idle" };
		// Idle and MoveToPoint are given the same point and target objects, so what patrol sets is
		// what the move reads.
		FsmVector2 point = fsm.Variables.GetFsmVector2("targetPoint");
		FsmGameObject target = fsm.Variables.GetFsmGameObject("target");
		FsmObject skill = fsm.Variables.FindFsmObject("activeSkill");
		fsm.AddState(new FsmState("Idle", new ActionPatrolToPoint { targetPoint = point, target = target }));
		// Within MoveToPoint, meeting an enemy in melee or being hit in melee drops the bug back
		// to patrolling.
		fsm.AddState(new FsmState("MoveToPoint", new HeroMoveToPoint { targetPoint = point, target = target }).On("EnemyInMelee", "Idle").On("MeleeAttacked", "Idle"));
		fsm.AddState(new FsmState("UseSkill", new ActionUseSkill { target = target, skill = skill }));
		fsm.AddState(new FsmState("MoveToTarget", new HeroMoveToTarget { target = target }));
		fsm.AddState(new FsmState("Death", new HeroDeath()).On("Resurrect", "Idle"));
		return globals(fsm);
	}

	// The king's graph: idle, UseSkill, MoveToTarget, Hitted, UseMagic and his death.
	public static Fsm kingGraph()
	{
		var fsm = new Fsm { StartState = "Idle" };
		FsmGameObject target = fsm.Variables.GetFsmGameObject("target");
		FsmObject skill = fsm.Variables.FindFsmObject("activeSkill");
		fsm.AddState(new FsmState("Idle", new KingIdleState { target = target }));
		fsm.AddState(new FsmState("UseSkill", new ActionUseSkill { target = target, skill = skill }));
		fsm.AddState(new FsmState("MoveToTarget", new HeroMoveToTarget { target = target }));
		fsm.AddState(new FsmState("Hitted", new KingHittedState()));
		fsm.AddState(new FsmState("UseMagic", new KingUseMagicState()));
		fsm.AddState(new FsmState("Death", new KingDeathState()).On("Resurrect", "Idle"));
		return globals(fsm);
	}

	// A fence: it stands (idle) and hits what comes in melee.
	public static Fsm fenceGraph()
	{
		var fsm = new Fsm { StartState = "Idle" };
		FsmGameObject target = fsm.Variables.GetFsmGameObject("target");
		FsmObject skill = fsm.Variables.FindFsmObject("activeSkill");
		fsm.AddState(new FsmState("Idle", new KingIdleState { target = target }));
		fsm.AddState(new FsmState("UseSkill", new ActionUseSkill { target = target, skill = skill }));
		fsm.AddState(new FsmState("Death", new HeroDeath()).On("Resurrect", "Idle"));
		return globals(fsm);
	}

	// The battle scene's GUI: BattleUI wired as its scene holds it, and the battle popups' GUIs.
	public static BattleUI makeUI()
	{
		ui = Scene.make<BattleUI>(null, "BattleUI", b =>
		{
			// Five ant buttons and five drag slots. Each slot's id equals its index, 0 to 4, and
			// each slot gets a sprite.
			b.antButtons = Scene.many<AntButton>(b, "ant", 5);
			b.antDrags = Scene.many<DragDropAnt>(b, "antDrag", 5);
			for (int i = 0; i < b.antDrags.Count; ++i)
			{
				b.antDrags[i].id = i;
				b.antDrags[i].gameObject.AddComponent<UISprite>();
			}
			b.kingLives.foregroundWidget = Scene.make<UISprite>(b.kingLives.gameObject, "fg");
			b.goldCountLabel.gameObject.AddComponent<CounterAnimator>();
			b.waveProgress.gameObject.AddComponent<UIProgressBar>();
			b.waveProgress.notchPrefab = Scene.prefab<UISprite>("notch").gameObject;
			// The wave and start buttons get a collider for clicks, and their alpha and scale
			// tweens are added disabled.
			foreach (MonoBehaviour button in new MonoBehaviour[] { b.spawnWaveButton, b.startBattleButton })
			{
				button.gameObject.AddComponent<BoxCollider>();
				button.gameObject.AddComponent<TweenAlpha>().enabled = false;
				button.gameObject.AddComponent<TweenScale>().enabled = false;
			}
			// Hidden until the loading screen's Next has been pressed; the tests check that it
			// shows only then.
			b.startBattleButton.gameObject.SetActive(false);
			foreach (TrapButton trap in new[] { b.trapButton0, b.trapButton1, b.trapButton2 })
			{
				trap.gameObject.AddComponent<TweenScale>().enabled = false;
			}
			b.turretConstructionAnim = Scene.prefab<TurretConstruction>("construction").gameObject;
			BattleSFXManager fx = b.battleSFXManager;
			GameObject text = Scene.prefab<HUDText>("hudText").gameObject;
			// One HUDText prefab serves as the hud text and as all six single and splash text
			// prefabs.
			fx.hudTextGO = fx.single01TextPrefab = fx.single02TextPrefab = fx.single03TextPrefab = fx.splash01TextPrefab = fx.splash02TextPrefab = fx.splash03TextPrefab = text;
			fx.gearsTrailFX = Scene.prefab<ParticleEmitter>("gearsTrail").gameObject;
			fx.gearsExplosionPrefab = Scene.prefab<UIWidget>("gearsExplosion").gameObject;
			fx.gearsCounter.gameObject.AddComponent<TweenScale>();
			// Every TimeIgnorParticleSystem under the effects manager gets a ParticleSystem on its
			// own object, including inactive ones.
			foreach (TimeIgnorParticleSystem particles in fx.GetComponentsInChildren<TimeIgnorParticleSystem>(true))
			{
				particles.gameObject.AddComponent<ParticleSystem>();
			}
			// For the build, upgrade and double-upgrade menus: a 0.2 s scale tween on the carrier,
			// three pictogram sprites in the info window and a collider on each button. Each menu
			// starts inactive.
			foreach (RadialMenu menu in new RadialMenu[] { b.radialMenuBuild, b.radialMenuUpgrade, b.radialMenuDoubleUpgrade })
			{
				TweenScale carrier = menu.carrier.AddComponent<TweenScale>();
				carrier.duration = 0.2f;
				carrier.enabled = false;
				menu.gameObject.AddComponent<TweenAlpha>().enabled = false;
				menu.gameObject.AddComponent<UIPlayTween>();
				menu.infoWindow.pictogramms = Scene.many<UISprite>(menu.infoWindow, "pic", 3);
				foreach (RadialMenuButton button in menu.GetComponentsInChildren<RadialMenuButton>(true))
				{
					button.gameObject.AddComponent<BoxCollider>();
				}
				menu.gameObject.SetActive(false);
			}
			// The build menu offers the four kinds of the first level; A01 upgrades to B01, and has its ant variant.
			RadialMenuBuild build = b.radialMenuBuild;
			build.b1.type = Turret.Type.A01_1;
			build.b2.type = Turret.Type.A02_1;
			build.b3.type = Turret.Type.A03_1;
			build.b4.type = Turret.Type.A04_1;
			// A01_1 and its ant variant A01_2 point at each other through alterTurretPrefab, and
			// A01_1 upgrades to B01_1. Each is registered under a "turrets/" path before it is
			// linked.
			Turret b01 = Prefabs.turret<TurretCommon>(Turret.Type.B01_1, 2, 80, 20);
			Turret a01 = Prefabs.turret<TurretCommon>(Turret.Type.A01_1, 1, 50, 10);
			Turret a01ant = Prefabs.turret<TurretCommon>(Turret.Type.A01_2, 1, 50, 15);
			a01.nextTurretPrefab = Prefabs.register(b01, "turrets/B01_1");
			a01ant.thereAnt = true;
			a01ant.alterTurretPrefab = Prefabs.register(a01, "turrets/A01_1");
			a01.alterTurretPrefab = Prefabs.register(a01ant, "turrets/A01_2");
			build.turretPrefab1 = a01.gameObject;
			build.turretPrefab2 = Prefabs.register(Prefabs.turret<TurretCommon>(Turret.Type.A02_1, 1, 60, 10), "turrets/A02_1");
			build.turretPrefab3 = Prefabs.register(Prefabs.turret<TurretCommon>(Turret.Type.A03_1, 1, 60, 10), "turrets/A03_1");
			build.turretPrefab4 = Prefabs.register(Prefabs.turret<TurretCommon>(Turret.Type.A04_1, 1, 60, 10), "turrets/A04_1");
			// Only the A01 pair and B01 go into the database. A02 to A04 are registered and
			// offered in the build menu but are not listed here.
			Global.instance.turretsDB = new List<Turret> { a01, a01ant, b01 };
			b.battleTutorial.tag = "MainObject";
			Scenes.hints(b.battleTutorial);
			// The comics prefab's image gets an empty Sprite, since no asset is loaded.
			b.battleTutorial.tutorialPrefab = Scene.prefab<TutorialComics>("comics", c => c.image.sprite2D = new Sprite()).gameObject;
			b.newBagInfo.iconPrefab = Scene.prefab<NewBugIcon>("newBug").gameObject;
			b.newBagInfo.iconsGrid.gameObject.AddComponent<UIGrid>();
		});
		Scene.make<PauseGUI>();
		Scene.make<BattleBuyGUI>(null, "BattleBuyGUI", g =>
		{
			BuyConsumablesWindow w = g.buyWindow;
			// Toggle i calls handlers[i] on the window, so the order must match the pages: ant,
			// health, gears. All three share group 20, so NGUI lets only one be on at a time.
			string[] handlers = { "onAntToggle", "onHealthToggle", "onGearsToggle" };
			w.toggles = new UIToggle[3];
			w.pages = new GameObject[3];
			for (int i = 0; i < 3; ++i)
			{
				w.toggles[i] = Scene.make<UIToggle>(w.gameObject, "tab" + i);
				w.toggles[i].gameObject.AddComponent<BoxCollider>();
				w.toggles[i].group = 20;
				w.toggles[i].onChange.Add(new EventDelegate(w, handlers[i]));
				w.pages[i] = new GameObject("page" + i);
				w.pages[i].transform.parent = w.transform;
			}
			// The buy window starts inactive.
			w.gameObject.SetActive(false);
		});
		Scene.make<BeforeFailGUI>();
		// The dialog and billing GUIs come last; the purchase tests need the billing one.
		Scenes.dialogs();
		Scenes.billing();
		return ui;
	}

	// The level: its settings (one path of three checkpoints, one wave of the given bugs on it), its map (king
	// and fence places, turret places), the king, fence and bug prefabs.
	public static LevelMap makeLevel(string[][] waves, System.Action<GameObject> more = null, int fences = 2)
	{
		Prefabs.kingAndFences();
		// One king prefab per sword and armor pair, each with the king graph and a melee skill.
		foreach (King king in kings())
		{
			withGraph(king, kingGraph());
			king.gameObject.AddComponent<MeleeAttackSkill>();
		}
		// Every level of every fence kind gets the fence graph and a melee skill.
		foreach (KingFenceData fence in Global.instance.kingFenceDB)
			foreach (KingFenceLevelData l in fence.levels)
			{
				Unit gate = l.prefab.GetComponent<Unit>();
				withGraph(gate, fenceGraph());
				gate.gameObject.AddComponent<MeleeAttackSkill>();
			}

		var settingsGO = new GameObject("LevelSettings") { tag = "LevelSettings" };
		// Kept inactive while paths, waves and the caller's additions are built, so LevelSettings
		// does not wake up until line-by-line setup is done and it is switched on below.
		settingsGO.SetActive(false);
		LevelSettings settings = settingsGO.AddComponent<LevelSettings>();
		var pathGO = new GameObject("path1");
		pathGO.transform.parent = settingsGO.transform;
		var trackGO = new GameObject("track");
		trackGO.transform.parent = pathGO.transform;
		// The track runs from (2,0) to the corner at (1,0) and then up to (0,0.5). A bug at x 1.8
		// is on the straight part, while one at x 1.02 is just before the corner.
		trackGO.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(2, 0), new Vector2(1, 0), new Vector2(0, 0.5f) };
		WavePath path = pathGO.AddComponent<WavePath>();
		path.baseTrack = trackGO.AddComponent<Track>();
		path.count = 2;
		settings.paths.Add(path);
		settings.startGears = 200;
		settings.allowedTurrets.AddRange(new[] { Turret.Type.A01_1, Turret.Type.A02_1, Turret.Type.B01_1 });
		// enter() sets levelToLoad before the scene is built, so only level 1 gets the A01 turret
		// tutorial.
		if (States.State<BattleState>().levelToLoad == 1)
		{
			settings.turretTutorials.Add(Turret.Type.A01_1);
		}
		settings.allowedAnts = 2;
		// Each entry of waves becomes one Wave with one SubWave on the single path. Spawn i waits
		// i seconds, so for { "a", "b" } a appears at 0 s and b at 1 s.
		foreach (string[] bugs in waves)
		{
			var wave = new GameObject("wave");
			wave.transform.parent = settingsGO.transform;
			wave.AddComponent<Wave>();
			var subWave = new GameObject("subwave");
			subWave.transform.parent = wave.transform;
			subWave.AddComponent<SubWave>().path = path;
			for (int i = 0; i < bugs.Length; ++i)
			{
				EnemySpawn spawn = new GameObject("spawn" + i).AddComponent<EnemySpawn>();
				spawn.transform.parent = subWave.transform;
				spawn.delaySeconds = i;
				// A prefab already loadable from "bugs/<name>" is used; otherwise bug() builds one
				// and registers it under that same path.
				spawn.enemyPrefab = Resources.Load<GameObject>("bugs/" + bugs[i]) ?? bug(bugs[i]).gameObject;
			}
		}
		if (more != null)
		{
			// Runs with the settings still inactive, so anything it adds is in place before they
			// wake.
			more(settingsGO);
		}
		settingsGO.SetActive(true);

		level = Scene.make<LevelMap>(null, "LevelMap", map =>
		{
			map.tag = "LevelMap";
			// King at (-0.5, 0.5). Fence i sits at y = 0.3 - 0.6i, so two fences stand at y 0.3
			// and -0.3, and fences = 0 leaves the list empty.
			map.kingPlace.transform.position = new Vector3(-0.5f, 0.5f, 0);
			for (int i = 0; i < fences; ++i)
			{
				map.fencePlaces.Add(Scene.make<FencePlace>(map.gameObject, "fencePlace" + i));
				map.fencePlaces[i].transform.position = new Vector3(0.3f, 0.3f - 0.6f * i, 0);
			}
			for (int i = 1; i <= 2; ++i)
			{
				TurretPlace place = Scene.make<TurretPlace>(map.turretPlacesFolder, "TurretPlace" + i, p =>
				{
					p.stones.Add(new Sprite { name = "stone" });
					p.gameObject.AddComponent<TweenScale>().enabled = false;
					p.gameObject.AddComponent<PolygonCollider2D>();
					p.turretInitPrefab = null;
				});
				// Place 1 at (1.0, -0.15) and place 2 at (0.0, -0.4). Each turret center is set to
				// its place's position.
				place.transform.position = new Vector3(i == 1 ? 1.0f : 0.0f, i == 1 ? -0.15f : -0.4f, 0);
				place.turretCenter.position = place.transform.position;
			}
		});
		return level;
	}

	static IEnumerable<King> kings()
	{
		foreach (KingSwordData sword in Global.instance.kingSwordsDB)
			foreach (KingArmorData armor in Global.instance.kingArmorDB)
			{
				string suffix = "king_" + sword.animationSuffix + armor.animationSuffix;
				// Lazily yields, for each pair, the King on the prefab at
				// "king/king_<sword><armor>/king_<sword><armor>".
				yield return Resources.Load<GameObject>("king/" + suffix + "/" + suffix).GetComponent<King>();
			}
	}

	// Enters the battle of the level as the game does: the battle loading screen, the battle scene and the level
	// loaded behind it, BattleState entered, then the loading screen's Next button.
	public static void enter(int levelId, int difficulty = 0, string[][] waves = null, System.Action<GameObject> more = null, int fences = 2)
	{
		BattleState state = States.State<BattleState>();
		state.levelToLoad = levelId;
		state.difficultyLevel = difficulty;
		// Both builders capture the arguments, so they use this call's waves, more and fences. By
		// default there are two waves of one "pers_s_b1".
		Frames.SceneContents["battle_loading"] = () => loading = Scene.make<BattleLoadingGUI>(null, "BattleLoadingGUI", g =>
		{
			foreach (UI2DSprite image in new[] { g.imageCenter, g.imageLeft, g.imageRight })
			{
				image.sprite2D = new Sprite();
				image.gameObject.AddComponent<SpriteResizable>();
			}
			// The Next button starts hidden; next() waits for it to appear.
			g.button.gameObject.SetActive(false);
		});
		Frames.SceneContents["battle"] = () =>
		{
			makeUI();
			makeLevel(waves ?? new[] { new[] { "pers_s_b1" }, new[] { "pers_s_b1" } }, more, fences);
		};
		States.Change<BattleState>();
		// Gives up after 60 frames without failing, so callers assert the current state
		// themselves.
		for (int i = 0; i < 60 && States.Current != state; ++i)
		{
			Frames.Run(1);
		}
	}

	// The construction animation's events: the turret stands, the animation ends.
	public static void built()
	{
		// Half a second lets the construction animations start. Both events are then fired on each
		// one, and one more frame lets their results take effect.
		Frames.RunSeconds(0.5f);
		foreach (TurretConstruction c in Object.FindObjectsOfType<TurretConstruction>())
		{
			c.onAnimBuild();
			c.onAnimComplete();
		}
		Frames.Run(1);
	}

	// The level entered, its Next button pressed, its first wave started: the king of the battle.
	public static King start(int levelId = 2)
	{
		enter(levelId);
		next();
		// Defaults to level 2. After two frames the first wave's bug is out, and the first King
		// found is returned.
		ui.startBattleButton.onClick();
		Frames.Run(2);
		return Object.FindObjectOfType<King>();
	}

	// The loading screen's Next button, once the battle's extra loading is done.
	public static void next()
	{
		// Waits up to 60 frames for the button to show, then clicks even if it has not.
		for (int i = 0; i < 60 && !loading.button.gameObject.activeSelf; ++i)
		{
			Frames.Run(1);
		}
		loading.onNextClick();
	}

	public static T withGraph<T>(T unit, Fsm graph) where T : Unit
	{
		// The unit must carry a PlayMakerFSM, or GetComponent returns null and this throws. Its
		// graph is replaced whole.
		unit.GetComponent<PlayMakerFSM>().Fsm = graph;
		return unit;
	}

	public static Unit bug(string name, int hp = 30, float speed = 200f)
	{
		// Defaults to 30 hit points and speed 200. Loot is 7 per kill, which the loot test adds to
		// the gears.
		Unit bug = withGraph(Prefabs.unit<Unit>(name, hp, 5, speed), bugGraph());
		bug.gameObject.AddComponent<MeleeAttackSkill>();
		bug.GetComponent<UnitCharacteristics>().loot = 7;
		Prefabs.register(bug, "bugs/" + name);
		return bug;
	}
}

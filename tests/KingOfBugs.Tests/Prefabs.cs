/*
 * Builds unit, turret, trap, king and fence prefabs out of GameObjects and components, and
 * registers each at the Resources path the game loads it from. Each root is made inactive, so its
 * components do not start while parts are still being added. register() activates it only after it
 * is in Resources. area() and child() make the named children the game looks up. Sub-prefabs such
 * as shells, meteors and arrows get paths with an instance ID in them, so each owner has its own.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// The unit prefabs that the game loads from Resources or holds in its DB lists: built in code the way the
// editor's prefabs are laid out (a body, its view, its collider and trigger areas, its FSM).
public static class Prefabs
{
	/// <summary>
	/// A unit gets max HP, attack and speed (60 by default), and a view with an aim point 0.05 up.
	/// It also gets a body collider on the Units layer, a melee area of 0.2 and a sight area of
	/// 0.8.
	/// </summary>
	public static T unit<T>(string name, int hp, int attack, float speed = 60f) where T : Unit
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T unit = go.AddComponent<T>();
		UnitCharacteristics chars = go.AddComponent<UnitCharacteristics>();
		chars.stats = new UnitStats { maxHitPoints = hp, speed = speed };
		chars.attack = attack;
		go.AddComponent<PlayMakerFSM>();
		var view = new GameObject("view");
		view.transform.parent = go.transform;
		view.AddComponent<SpriteRenderer>();
		view.AddComponent<Animator>();
		view.AddComponent<UnitView>();
		child(view, "aim").transform.localPosition = new Vector3(0, 0.05f, 0);
		area<UnitCollider>(go, "collider", 0.1f).ellipseLayer = EllipseLayer.Units;
		area<ColliderTrigger>(go, "meleeArea", 0.2f);
		area<ColliderTrigger>(go, "sightArea", 0.8f);
		return unit;
	}

	/// <summary>
	/// The ellipse is twice as tall as it is wide: a size of 0.8 gives a scale of 0.8 by 1.6.
	/// Triggers collide with the Units layer unless a caller changes it.
	/// </summary>
	static T area<T>(GameObject unit, string name, float size) where T : Ellipse
	{
		var go = new GameObject(name);
		go.transform.parent = unit.transform;
		go.transform.localScale = new Vector3(size, size * 2, 1);
		T area = go.AddComponent<T>();
		EllipseTrigger trigger = area as EllipseTrigger;
		if (trigger != null)
		{
			trigger.collidingLayers = new[] { EllipseLayer.Units };
		}
		return area;
	}

	static GameObject child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// A turret prefab: its chars, its view with the shot points and the range circle, its sight, its body's
	// collider, its ant surface, and a shell of the given bullet kind.
	public static T turret<T>(Turret.Type type, int level, int buyCost, int damage, System.Type bullet = null) where T : Turret
	{
		var go = new GameObject("turret_" + type);
		go.SetActive(false);
		TurretChars chars = go.AddComponent<TurretChars>();
		chars.buyCost = buyCost;
		// The stats set a cooldown of 1 second, a maximum radius of 300, a minimum radius of -1,
		// single damage only and no splash.
		chars.stats = new TurretStats { cooldown = 1f, maxRadius = 300, minRadius = -1, singleDamage = damage, splashDamage = 0 };
		T turret = go.AddComponent<T>();
		turret.chars = chars;
		turret.type = type;
		turret.level = level;
		go.AddComponent<TweenScale>().enabled = false;
		GameObject view = child(go, "view");
		view.AddComponent<SpriteRenderer>();
		view.AddComponent<Animator>();
		child(view, "stand").AddComponent<SpriteRenderer>();
		// These are the five shot points, looked up by name under the view.
		foreach (string shot in new[] { "shot_T", "shot_TL", "shot_L", "shot_BL", "shot_B" })
		{
			child(view, shot);
		}
		GameObject radius = child(view, "radius");
		radius.AddComponent<UIWidget>();
		radius.AddComponent<TweenScale>().enabled = false;
		// The range circle fades in from 0 to 1 over 0.3 seconds; its tweens start disabled.
		TweenAlpha alpha = radius.AddComponent<TweenAlpha>();
		alpha.enabled = false;
		alpha.from = 0;
		alpha.to = 1;
		alpha.duration = 0.3f;
		TurretView turretView = view.AddComponent<TurretView>();
		turretView.outerRadius = child(radius, "outer");
		ColliderTrigger sight = area<ColliderTrigger>(go, "sightArea", 1f);
		sight.collidingLayers = new[] { EllipseLayer.Units };
		// The body sits on the Turrets layer, which the third boss's sight is set to see, and
		// carries the MONSTER tag.
		UnitCollider body = area<UnitCollider>(go, "collider", 0.1f);
		body.ellipseLayer = EllipseLayer.Turrets;
		body.tag = Factions.MONSTER;
		DragDropAntSurface surface = child(go, "antSurface").AddComponent<DragDropAntSurface>();
		surface.turret = turret;
		surface.turretView = turretView;
		GameObject shell = new GameObject("shell_" + type);
		shell.SetActive(false);
		// The shell is a BulletTarget unless another bullet type is passed.
		Bullet b = (Bullet)shell.AddComponent(bullet ?? typeof(BulletTarget));
		b.turretType = type;
		child(shell, "view").AddComponent<ShellView>().gameObject.AddComponent<SpriteRenderer>();
		// The turret's instance ID in the path keeps two turrets of one type from sharing a shell.
		turret.shellPrefab = register(b, "test-prefabs/shell_" + type + turret.GetInstanceID());
		return turret;
	}

	// The prefab stands at its Resources path, out of the scene, ready to be instantiated.
	public static GameObject register(Component root, string path)
	{
		Resources.Register(path, root.gameObject);
		// The root is activated only after registration, so it goes live when already stored at
		// its path.
		root.gameObject.SetActive(true);
		return root.gameObject;
	}

	// A trap of every level of the DB at its prefabPath: the trap, its "collider" sight, its view, and the
	// place collider with its arrow that shows where it may go while dragged.
	public static void traps()
	{
		foreach (TrapData trap in Global.instance.trapsDB)
			foreach (TrapLevelData level in trap.traps)
			{
				var go = new GameObject(trap.type);
				go.SetActive(false);
				// trap.type selects the trap class; any type not named here becomes a MineTrap.
				System.Type kind = trap.type == "tr_granata" ? typeof(GrenadeTrap) : trap.type == "tr_pauk" ? typeof(SpiderTrap) : trap.type == "tr_boloto" ? typeof(SwampTrap) : trap.type == "tr_meteorit" ? typeof(MeteorStormTrap) : typeof(MineTrap);
				Trap t = (Trap)go.AddComponent(kind);
				t.soundsOnUse.Add(new AudioClip { name = "boom" });
				if (t is SpiderTrap)
				{
					((SpiderTrap)t).hands = child(go, "hands");
				}
				if (t is MeteorStormTrap)
				{
					MeteorStormTrap storm = (MeteorStormTrap)t;
					storm.radiusView = child(go, "radiusView");
					storm.radiusView.AddComponent<SpriteRenderer>();
					storm.radiusCollider = child(go, "radiusCollider");
					var meteor = new GameObject("tr_meteor");
					meteor.SetActive(false);
					// Each storm gets its own meteor prefab with radius 50, registered under the
					// storm's instance ID.
					meteor.AddComponent<Meteor>().radius = 50;
					area<ColliderTrigger>(meteor, "collider", 0.2f).collidingLayers = new[] { EllipseLayer.Units };
					GameObject meteorView = child(meteor, "view");
					meteorView.AddComponent<SpriteRenderer>();
					meteorView.AddComponent<Animator>();
					meteorView.AddComponent<TrapView>();
					storm.meteorPrefabs.Add(register(meteor.transform, "test-prefabs/meteor" + storm.GetInstanceID()));
				}
				if (t is SwampTrap)
				{
					((SwampTrap)t).modifier = new UnitStats { speed = 0.5f, singleDefence1 = 1, singleDefence2 = 1, singleDefence3 = 1 };
				}
				ColliderTrigger sight = area<ColliderTrigger>(go, "collider", 0.2f);
				sight.collidingLayers = new[] { EllipseLayer.Units };
				// The radius is 0.5 divided by the area's 0.2 scale, that is 2.5 in local units.
				sight.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f / 0.2f;
				GameObject view = child(go, "view");
				view.AddComponent<SpriteRenderer>();
				view.AddComponent<Animator>();
				view.AddComponent<TrapView>();
				TrapPlaceCollider place = child(go, "place").AddComponent<TrapPlaceCollider>();
				place.view = child(place.gameObject, "view").AddComponent<SpriteRenderer>();
				var arrow = new GameObject("arrow");
				arrow.SetActive(false);
				TrapPlaceArrow a = arrow.AddComponent<TrapPlaceArrow>();
				a.viewPlace = child(arrow, "viewPlace").transform;
				a.greenArrow = child(arrow, "green").AddComponent<SpriteRenderer>();
				a.redArrow = child(arrow, "red").AddComponent<SpriteRenderer>();
				// Each place collider gets its own arrow prefab, keyed by the arrow's instance ID.
				place.arrowPrefab = register(a, "test-prefabs/arrow" + a.GetInstanceID());
				register(go.transform, level.prefabPath);
			}
	}

	// The king of every sword and armor, at "king/king_<sword><armor>/...", and every fence level at its prefabPath.
	public static void kingAndFences()
	{
		// Every sword is paired with every armor: n swords and m armors give n·m kings, each at
		// "king/<suffix>/<suffix>" with 100 HP and 10 attack.
		foreach (KingSwordData sword in Global.instance.kingSwordsDB)
			foreach (KingArmorData armor in Global.instance.kingArmorDB)
			{
				string suffix = "king_" + sword.animationSuffix + armor.animationSuffix;
				register(unit<King>(suffix, 100, 10), "king/" + suffix + "/" + suffix);
			}
		// Each fence level is a plain Unit with 100 HP and 5 attack, named "gate_" plus its type.
		foreach (KingFenceData fence in Global.instance.kingFenceDB)
			foreach (KingFenceLevelData level in fence.levels)
				register(unit<Unit>("gate_" + level.type, 100, 5), level.prefabPath);
	}
}

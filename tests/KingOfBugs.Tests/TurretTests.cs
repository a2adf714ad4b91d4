/*
 * Drives a level 2 battle through the game's test helpers to check turrets. It covers building,
 * upgrading and selling through the radial menus and what they cost in gears, shooting, the range
 * circle's fade, a gun that prefers flyers, and shells and puddles that slow, burn or stun bugs
 * and later release them. Each test enters the battle and calls Battle.next, then builds either
 * with the menus or with buildOn. Battle.built ends a construction before the turret is read from
 * its place. Frames.Run and RunSeconds advance the game, and animate fires the attack clip's
 * events by hand between frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TurretTests : GameTest
{
	/// <summary>
	/// Looked up on each use, so it is whichever BattleState States holds after Battle.enter.
	/// </summary>
	BattleState battle { get { return States.State<BattleState>(); } }

	/// <summary>
	/// Finds the scene object named TurretPlace plus the index; for example, place(1) looks up
	/// TurretPlace1.
	/// </summary>
	static TurretPlace place(int i)
	{
		return GameObject.Find("TurretPlace" + i).GetComponent<TurretPlace>();
	}


	[Fact]
	public void BuildUpgradeAndSellThroughTheRadialMenus()
	{
		Battle.enter(2);
		Battle.next();
		RadialMenuBuild build = Battle.ui.radialMenuBuild;
		// Gears before any build; every later gear check is an offset from this value.
		int gears = battle.gears;

		Battle.ui.setTurretPlaceSelection(place(1));
		Assert.True(build.gameObject.activeSelf);
		Assert.True(build.b3.block.activeSelf);
		// The first click only previews the turret: no gears are spent, and exactly one fake
		// turret appears.
		build.onB1Click();
		Assert.Equal(gears, battle.gears);
		Assert.NotNull(Object.FindObjectsOfType<Turret>().SingleOrDefault(t => t.isFake));
		// A second click on the same button confirms the build, and Battle.built then finishes the
		// construction.
		build.onB1Click();
		Battle.built();
		Turret turret = place(1).turret;
		Assert.Equal(Turret.Type.A01_1, turret.type);
		Assert.True(turret.gameObject.activeSelf);
		// An A01_1 costs 50 gears on this level.
		Assert.Equal(gears - 50, battle.gears);
		Assert.DoesNotContain(Object.FindObjectsOfType<Turret>(), t => t.isFake);

		Battle.ui.setTurretPlaceSelection(place(1));
		RadialMenuUpgrade upgrade = Battle.ui.radialMenuUpgrade;
		Assert.True(upgrade.gameObject.activeSelf);
		// An upgrade also takes two clicks, and the upgrade to B01_1 costs 80 more.
		upgrade.onUpgradeClick();
		upgrade.onUpgradeClick();
		Battle.built();
		Assert.Equal(Turret.Type.B01_1, place(1).turret.type);
		Assert.Equal(gears - 50 - 80, battle.gears);
		// The upgrade destroys the old turret object; Unity's overloaded == reports a destroyed
		// object as null, which a plain null check would not.
		Assert.True(turret == null);

		Battle.ui.setTurretPlaceSelection(place(1));
		// The first sell click leaves the turret in place; only the second one removes it.
		upgrade.onSellClick();
		Assert.NotNull(place(1).turret);
		upgrade.onSellClick();
		Battle.built();
		Assert.Null(place(1).turret);
		// Selling refunds the rounded 0.7 of the 130 spent, which is 91, so the gears end 39 below
		// the start.
		Assert.Equal(gears - 130 + Mathf.RoundToInt(0.7f * 130), battle.gears);
	}

	[Fact]
	public void ATurretTheGearsDoNotCoverIsNotBuilt()
	{
		Battle.enter(2);
		Battle.next();
		// 40 gears are below the 50 an A01_1 costs, so the two clicks build nothing and spend
		// nothing.
		battle.setGears(40);
		Battle.ui.setTurretPlaceSelection(place(2));
		Battle.ui.radialMenuBuild.onB1Click();
		Battle.ui.radialMenuBuild.onB1Click();
		Battle.built();
		Assert.Null(place(2).turret);
		Assert.Equal(40, battle.gears);
	}

	// Builds a turret of the prefab on the place, as its radial menu does.
	static Turret buildOn(TurretPlace place, GameObject prefab)
	{
		States.State<BattleState>().buildTurret(place, prefab);
		Battle.built();
		return place.turret;
	}

	// The turret's animation: its shot event when the attack clip plays, its idle event when the clip ends.
	static void animate(Turret turret)
	{
		TurretView view = turret.GetComponentInChildren<TurretView>();
		Animator animator = view.GetComponent<Animator>();
		// Acts only when the animator's last trigger ends with Attack; clearing that trigger makes
		// the next call do nothing until the turret triggers another attack.
		if (animator.lastTrigger != null && animator.lastTrigger.EndsWith("Attack"))
		{
			animator.lastTrigger = null;
			view.shotFiredEventHandler();
			view.gotoIdleEventHandler();
		}
	}

	// The wave starts; the turret shoots (its clip's events) until the first bug is hit.
	static Unit firstHit(Turret turret)
	{
		Battle.ui.startBattleButton.onClick();
		Unit bug = null;
		// Runs for at most 300 frames and stops once a bug exists and has lost hit points; if
		// nothing is hit, the bug found, or null, is returned anyway.
		for (int i = 0; i < 300 && (bug == null || bug.charasteristics.hitPoints == bug.charasteristics.maxHitPoints); ++i)
		{
			Frames.Run(1);
			animate(turret);
			// The first Monster found is kept, so bugs spawned later never replace it.
			bug = bug ?? Object.FindObjectsOfType<Unit>().FirstOrDefault(u => u.faction == "Monster");
		}
		return bug;
	}

	[Fact]
	public void TurretShootsTheBugInItsRange()
	{
		Battle.enter(2);
		Battle.next();
		Turret turret = buildOn(place(1), Resources.Load<GameObject>("turrets/A01_1"));
		Unit bug = firstHit(turret);
		// When firstHit returns, exactly one shot of the turret's singleDamage has landed.
		Assert.Equal(bug.charasteristics.maxHitPoints - turret.chars.singleDamage, bug.charasteristics.hitPoints);
	}

	[Fact]
	public void RangeCircleFadesOutFromFullWhenTheSelectionCloses()
	{
		Battle.enter(2);
		Battle.next();
		Turret turret = buildOn(place(1), Resources.Load<GameObject>("turrets/A01_1"));
		// The range circle's widget is the parent of the view's outer radius object.
		UIWidget circle = turret.GetComponentInChildren<TurretView>().outerRadius.transform.parent.GetComponent<UIWidget>();

		Battle.ui.setTurretPlaceSelection(place(1));
		// Two frames into the fade-in, the alpha is only partway up, between 0.05 and 0.5.
		Frames.Run(2);
		Assert.InRange(circle.alpha, 0.05f, 0.5f);
		Battle.ui.clearTurretPlaceSelection();
		// Clearing the selection puts the alpha back near full right away, before the fade starts.
		Assert.True(circle.alpha > 0.8f);
		Frames.RunSeconds(0.5f);
		// Half a second later, the fade has reached exactly zero.
		Assert.Equal(0f, circle.alpha);
	}

	// Two bugs put on the path: a walker nearer the track's end, a flyer farther.
	static Unit[] walkerAndFlyer(Vector2 walker, Vector2 flyer)
	{
		Unit fly = Battle.bug("pers_s_fly", 30, 5);
		// These are set on the flyer's prefab before spawnUnit copies it, so the spawned copy is
		// flying and in Group4.
		fly.GetComponent<UnitCharacteristics>().group = Unit.Group.Group4;
		fly.GetComponent<UnitCharacteristics>().isFlying = true;
		WavePath path = Object.FindObjectOfType<WavePath>();
		GameObject w = Utils.spawnUnit(Battle.bug("pers_s_walker", 30, 5).gameObject, "Monster", walker, path);
		GameObject f = Utils.spawnUnit(fly.gameObject, "Monster", flyer, path);
		foreach (GameObject bug in new[] { w, f })
		{
			// Each Monster is started on the path's base track from the point where it was
			// spawned.
			bug.GetComponent<Monster>().init(bug.GetComponent<Unit>(), path.baseTrack, bug.transform.position);
		}
		return new[] { w.GetComponent<Unit>(), f.GetComponent<Unit>() };
	}

	[Fact]
	public void TheSplittingGunPrefersFlyers()
	{
		Battle.enter(2);
		Battle.next();
		TurretC03 prefab = Prefabs.turret<TurretC03>(Turret.Type.C03_1, 1, 50, 10);
		// Three guns facing right, left and top right are added under the prefab's view, each with
		// an Animator and a shot spawn, before the prefab is registered and built.
		foreach (Turret.FacingDirection dir in new[] { Turret.FacingDirection.R, Turret.FacingDirection.L, Turret.FacingDirection.TR })
		{
			var gun = new GameObject("gun" + dir);
			gun.transform.parent = prefab.transform.Find("view");
			gun.AddComponent<Animator>();
			TurretC03GunView view = gun.AddComponent<TurretC03GunView>();
			view.facingDir = dir;
			view.shotSpawn = new GameObject("shot");
			view.shotSpawn.transform.parent = gun.transform;
			prefab.gunViews.Add(view);
		}
		Turret turret = buildOn(place(1), Prefabs.register(prefab, "turrets/C03_1"));
		// Both bugs are placed for the right gun; that gun's shot must reach the flyer, bugs[1],
		// and not the walker.
		Unit[] bugs = walkerAndFlyer(new Vector2(1.4f, -0.1f), new Vector2(1.6f, -0.1f));
		// A walker alone in the left gun's sector: the flyer that gun cannot reach does not hold its fire.
		Utils.spawnUnit(Resources.Load<GameObject>("bugs/pers_s_walker"), "Monster", new Vector2(0.6f, -0.15f), Object.FindObjectOfType<WavePath>());

		TurretC03GunView right = ((TurretC03)turret).guns[Turret.FacingDirection.R];
		// Waits up to 60 frames for the right gun to trigger its attack.
		for (int i = 0; i < 60 && right.GetComponent<Animator>().lastTrigger != "Attack"; ++i)
		{
			Frames.Run(1);
		}
		// By then the left gun is attacking too, at the lone walker.
		Assert.Equal("Attack", ((TurretC03)turret).guns[Turret.FacingDirection.L].GetComponent<Animator>().lastTrigger);
		// Only the right gun's shot is fired by hand, and two seconds are enough for it to land.
		right.shotFiredEventHandler();
		Frames.RunSeconds(2f);
		// The walker is untouched while the flyer is hurt, so the right gun chose the flyer.
		Assert.Equal(bugs[0].charasteristics.maxHitPoints, bugs[0].charasteristics.hitPoints);
		Assert.True(bugs[1].charasteristics.hitPoints < bugs[1].charasteristics.maxHitPoints);
	}

	[Fact]
	public void PuddleShellsLeaveAPuddleThatSlows()
	{
		// The heavy bug's prefab is put in Group3 before the level is entered with a single wave
		// of it.
		Battle.bug("pers_s_heavy").GetComponent<UnitCharacteristics>().group = Unit.Group.Group3;
		Battle.enter(2, 0, new[] { new[] { "pers_s_heavy" } });
		Battle.next();
		// A B02_1 test prefab whose shell carries a PuddleBullet.
		TurretCommon prefab = Prefabs.turret<TurretCommon>(Turret.Type.B02_1, 1, 50, 10, typeof(PuddleBullet));
		SlowingPuddle puddle = Scene.prefab<SlowingPuddle>("puddle", p =>
		{
			// The puddle gets radius 200 and a collider child that collides with the Units layer.
			p.radius = 200;
			p.livingTime = 5;
			p.modifier = new UnitStats { speed = 0.5f, singleDefence1 = 1, singleDefence2 = 1, singleDefence3 = 1 };
			var area = new GameObject("collider");
			area.transform.parent = p.transform;
			area.AddComponent<ColliderTrigger>().collidingLayers = new[] { EllipseLayer.Units };
		});
		prefab.shellPrefab.GetComponent<PuddleBullet>().puddlePrefabs = new[] { puddle.gameObject };
		Turret turret = buildOn(place(1), Prefabs.register(prefab, "turrets/B02_1"));
		Battle.ui.startBattleButton.onClick();

		// Steps frames, firing the attack events each time, until the first shell has burst into a
		// puddle.
		for (int i = 0; i < 300 && Object.FindObjectOfType<SlowingPuddle>() == null; ++i)
		{
			Frames.Run(1);
			animate(turret);
		}
		Assert.NotNull(Object.FindObjectOfType<SlowingPuddle>());
		Frames.Run(3);
		// Three frames later, the only Monster carries a SlowEffect.
		Assert.NotNull(Object.FindObjectsOfType<Unit>().Single(u => u.faction == "Monster").GetComponent<SlowEffect>());
	}

	// A puddle put down where a puddle shell burst, for the turrets' faction, ignoring flyers or not.
	static T puddleAt<T>(Vector2 at, bool affectFlying, float livingTime, System.Action<T> setup) where T : TurretPuddle
	{
		T prefab = Scene.prefab<T>("puddle", p =>
		{
			// setup runs first, so the flying flag, living time and radius set after it override
			// anything it changes.
			setup(p);
			p.affectFlying = affectFlying;
			p.livingTime = livingTime;
			p.radius = 200;
			var area = new GameObject("collider");
			area.transform.parent = p.transform;
			area.AddComponent<ColliderTrigger>().collidingLayers = new[] { EllipseLayer.Units };
		});
		GameObject go = Object.Instantiate(prefab.gameObject);
		go.transform.position = at;
		T puddle = go.GetComponent<T>();
		puddle.init("Hero");
		return puddle;
	}

	[Fact]
	public void APuddleOrShamanReleasesOnlyTheEffectsItGave()
	{
		Battle.enter(2);
		Battle.next();
		Unit[] bugs = walkerAndFlyer(new Vector2(1.2f, -0.1f), new Vector2(1.3f, -0.1f));
		// A slowing puddle under the flyer that affects flyers and lives for 100 seconds.
		puddleAt<SlowingPuddle>(bugs[1].transform.position, true, 100, p => p.modifier = halfSpeed());
		Frames.Run(2);
		Assert.NotNull(bugs[1].GetComponent<SlowEffect>());

		// A swamp and a burning puddle that ignore flyers dry up: the walker stops burning, the flyer stays slowed.
		puddleAt<SlowingPuddle>(new Vector2(1.25f, -0.1f), false, 0.5f, p => p.modifier = halfSpeed());
		puddleAt<DamagingPuddle>(new Vector2(1.25f, -0.1f), false, 0.5f, p => p.modifier = halfSpeed());
		Frames.Run(2);
		// After two frames, the walker burns from the damaging puddle.
		Assert.NotNull(bugs[0].GetComponent<DOTEffect>());
		// Both short puddles have now outlived their 0.5 s; the walker's burn is gone, but the
		// flyer keeps the slow from the long-lived puddle.
		Frames.RunSeconds(1f);
		Assert.Null(bugs[0].GetComponent<DOTEffect>());
		Assert.NotNull(bugs[1].GetComponent<SlowEffect>());

		// So does a shaman that ignores flyers when it is torn down.
		TurretShaman shaman = Prefabs.turret<TurretShaman>(Turret.Type.A03_1, 1, 60, 0);
		shaman.modifier = halfSpeed();
		buildOn(place(1), Prefabs.register(shaman, "test-prefabs/shaman"));
		Frames.Run(2);
		// The shaman is torn down with destroyTurret and then Battle.built, and the flyer still
		// keeps the first puddle's slow.
		battle.destroyTurret(place(1));
		Battle.built();
		Assert.NotNull(bugs[1].GetComponent<SlowEffect>());
	}

	// A turret of the first kind whose shells are of the given kind, on the first place; it shoots the wave's
	// bug until the bug is hit.
	static Unit shotWith(System.Type shell, System.Action<Bullet> setup)
	{
		// The tough bug's prefab is set up with 1000 before the level's only wave uses it.
		Battle.bug("pers_s_tough", 1000);
		Battle.enter(2, 0, new[] { new[] { "pers_s_tough" } });
		Battle.next();
		TurretCommon prefab = Prefabs.turret<TurretCommon>(Turret.Type.A01_1, 1, 50, 10, shell);
		// setup edits the Bullet on the shell prefab before the turret is built, so every shell it
		// fires carries those settings.
		setup(prefab.shellPrefab.GetComponent<Bullet>());
		Turret turret = buildOn(place(1), Prefabs.register(prefab, "test-prefabs/shell-turret"));
		Unit bug = firstHit(turret);
		// One more frame passes after the hit, so the callers' checks run a frame later.
		Frames.Run(1);
		return bug;
	}

	static UnitStats halfSpeed()
	{
		// Speed 0.5 with the defences at 1; the slowing-shell test checks that the bug's speed
		// becomes half its base speed.
		return new UnitStats { speed = 0.5f, singleDefence1 = 1, singleDefence2 = 1, singleDefence3 = 1 };
	}

	[Fact]
	public void ASlowingShellSlowsTheBugForItsTime()
	{
		Unit bug = shotWith(typeof(SlowingBullet), b => { ((SlowingBullet)b).modifier = halfSpeed(); ((SlowingBullet)b).duration = 1; });
		Assert.NotNull(bug.GetComponent<SlowEffect>());
		// The speeds are compared to three decimal places.
		Assert.Equal(bug.charasteristics.baseStats.speed * 0.5f, bug.charasteristics.stats.speed, 3);
		// 1.5 s is past the shell's 1 s duration, so the slow is removed.
		Frames.RunSeconds(1.5f);
		Assert.Null(bug.GetComponent<SlowEffect>());
	}

	[Fact]
	public void ADamagingShellKeepsHurtingTheBug()
	{
		Unit bug = shotWith(typeof(DamagingBullet), b => { ((DamagingBullet)b).modifier = halfSpeed(); ((DamagingBullet)b).duration = 3; ((DamagingBullet)b).damagePerSecond = 7; });
		Assert.NotNull(bug.GetComponent<DOTEffect>());
		int hp = bug.charasteristics.hitPoints;
		Frames.RunSeconds(2.1f);
		// 7 damage per second over about 2.1 s; the range from 14 to 21 allows for how the ticks
		// fall against frame timing.
		Assert.InRange(hp - bug.charasteristics.hitPoints, 14, 21);
	}

	[Fact]
	public void AStunShellStunsTheBug()
	{
		// Its view has no aim point: the stake goes on the view.
		Unit bug = shotWith(typeof(StunBullet), b =>
		{
			((StunBullet)b).stakePrefab = Scene.prefab<UIWidget>("stake").gameObject;
			Object.DestroyImmediate(Resources.Load<GameObject>("bugs/pers_s_tough").transform.Find("view/aim").gameObject);
		});
		Assert.True(bug.isStunned);
		Vector3 at = bug.transform.position;
		Frames.RunSeconds(0.5f);
		// Half a second in, the stunned bug has not moved at all.
		Assert.Equal(at, bug.transform.position);
		Frames.RunSeconds(1f);
		// 1.5 s after the hit the stun is over, and ten frames later the bug is moving again.
		Assert.False(bug.isStunned);
		Frames.Run(10);
		Assert.NotEqual(at, bug.transform.position);
	}
}

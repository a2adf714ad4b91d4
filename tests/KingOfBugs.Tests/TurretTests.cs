using System.Linq;
using UnityEngine;
using Xunit;

public class TurretTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	static TurretPlace place(int i)
	{
		return GameObject.Find("TurretPlace" + i).GetComponent<TurretPlace>();
	}

	// The construction animation's event: the turret stands.
	static void built()
	{
		Frames.RunSeconds(0.5f);
		foreach (TurretConstruction c in Object.FindObjectsOfType<TurretConstruction>())
		{
			c.onAnimBuild();
			c.onAnimComplete();
		}
		Frames.Run(1);
	}

	[Fact]
	public void BuildUpgradeAndSellThroughTheRadialMenus()
	{
		Battle.enter(2);
		Battle.next();
		RadialMenuBuild build = Battle.ui.radialMenuBuild;
		int gears = battle.gears;

		Battle.ui.setTurretPlaceSelection(place(1));
		Assert.True(build.gameObject.activeSelf);
		Assert.True(build.b3.block.activeSelf);
		build.onB1Click();
		Assert.Equal(gears, battle.gears);
		Assert.NotNull(Object.FindObjectsOfType<Turret>().SingleOrDefault(t => t.isFake));
		build.onB1Click();
		built();
		Turret turret = place(1).turret;
		Assert.Equal(Turret.Type.A01_1, turret.type);
		Assert.True(turret.gameObject.activeSelf);
		Assert.Equal(gears - 50, battle.gears);
		Assert.DoesNotContain(Object.FindObjectsOfType<Turret>(), t => t.isFake);

		Battle.ui.setTurretPlaceSelection(place(1));
		RadialMenuUpgrade upgrade = Battle.ui.radialMenuUpgrade;
		Assert.True(upgrade.gameObject.activeSelf);
		upgrade.onUpgradeClick();
		upgrade.onUpgradeClick();
		built();
		Assert.Equal(Turret.Type.A01_2, place(1).turret.type);
		Assert.Equal(gears - 50 - 80, battle.gears);
		Assert.True(turret == null);

		Battle.ui.setTurretPlaceSelection(place(1));
		upgrade.onSellClick();
		Assert.NotNull(place(1).turret);
		upgrade.onSellClick();
		built();
		Assert.Null(place(1).turret);
		Assert.Equal(gears - 130 + Mathf.RoundToInt(0.7f * 130), battle.gears);
	}

	[Fact]
	public void ATurretTheGearsDoNotCoverIsNotBuilt()
	{
		Battle.enter(2);
		Battle.next();
		battle.setGears(40);
		Battle.ui.setTurretPlaceSelection(place(2));
		Battle.ui.radialMenuBuild.onB1Click();
		Battle.ui.radialMenuBuild.onB1Click();
		built();
		Assert.Null(place(2).turret);
		Assert.Equal(40, battle.gears);
	}

	// Builds a turret of the prefab on the place, as its radial menu does.
	static Turret buildOn(TurretPlace place, GameObject prefab)
	{
		States.State<BattleState>().buildTurret(place, prefab);
		built();
		return place.turret;
	}

	// The turret's animation: its shot event when the attack clip plays, its idle event when the clip ends.
	static void animate(Turret turret)
	{
		TurretView view = turret.GetComponentInChildren<TurretView>();
		Animator animator = view.GetComponent<Animator>();
		if (animator.lastTrigger != null && animator.lastTrigger.EndsWith("Attack"))
		{
			animator.lastTrigger = null;
			view.shotFiredEventHandler();
			view.gotoIdleEventHandler();
		}
	}

	[Fact]
	public void TurretShootsTheBugInItsRange()
	{
		Battle.enter(2);
		Battle.next();
		Turret turret = buildOn(place(1), Resources.Load<GameObject>("turrets/A01_1"));
		Battle.ui.startBattleButton.onClick();
		Unit bug = null;
		for (int i = 0; i < 300 && (bug == null || bug.charasteristics.hitPoints == bug.charasteristics.maxHitPoints); ++i)
		{
			Frames.Run(1);
			animate(turret);
			bug = bug ?? Object.FindObjectsOfType<Unit>().FirstOrDefault(u => u.faction == "Monster");
		}
		Assert.Equal(bug.charasteristics.maxHitPoints - turret.chars.singleDamage, bug.charasteristics.hitPoints);
	}
}

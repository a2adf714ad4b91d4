/*
 * Checks units in a level 2 battle by the active state name of each unit's PlayMaker FSM. It
 * covers the king's melee strike, hit, magic and walking, a fence's guarding and loss, and a bug's
 * death, resurrection and removal. It also checks that a passive skill adds its modifier once.
 * Bugs are spawned onto the level's path from Resources, or from Battle.bug prefabs when Resources
 * has none, and frames are stepped until the FSM reaches the expected state. onAnimationEvent is
 * called by hand wherever a clip event would end an attack, a hit or a death.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class UnitTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	static string state(Unit unit)
	{
		return unit.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName;
	}

	static King enter()
	{
		Battle.enter(2);
		Battle.next();
		// One frame is run so the King exists before it is looked up.
		Frames.Run(1);
		return Object.FindObjectOfType<King>();
	}

	// A bug put down at the point, its FSM running, walking the level's path.
	static Unit spawn(string name, Vector2 at, int hp = 30)
	{
		// A bug missing from Resources falls back to Battle.bug with the given hit points, 30 by
		// default.
		GameObject prefab = Resources.Load<GameObject>("bugs/" + name) ?? Battle.bug(name, hp).gameObject;
		Unit bug = Utils.spawnUnit(prefab, "Monster", at, Object.FindObjectOfType<WavePath>()).GetComponent<Unit>();
		return bug;
	}

	[Fact]
	public void TheKingStrikesABugInMeleeWithHisSword()
	{
		King king = enter();
		Unit bug = spawn("pers_s_b1", (Vector2)king.transform.position + new Vector2(0.05f, 0));
		// Allows at most 30 frames for the king, with the bug 0.05 away, to start his skill.
		for (int i = 0; i < 30 && state(king) != "UseSkill"; ++i)
		{
			Frames.Run(1);
		}
		Assert.Equal("UseSkill", state(king));
		int hp = bug.charasteristics.hitPoints;
		king.onAnimationEvent();
		// The animation event deals the king's attack to the bug.
		Assert.Equal(hp - king.charasteristics.attack, bug.charasteristics.hitPoints);
		// The kill counter is 1 if the hit killed the bug and 0 if not, so the sum is 1 either
		// way.
		Assert.Equal(1, battle.achievementsInfo.unitsKilledByKing + (bug.isDead() ? 0 : 1));
	}

	[Fact]
	public void AHitSendsTheKingToHittedAndBackAndHisHPDrivesTheHud()
	{
		King king = enter();
		Frames.Run(2);
		Assert.Equal("Idle", state(king));
		// Half the king's max HP is taken: the HUD bar reads 0.5, and the battle's stars drop to
		// 2.
		king.makeDamage(king.charasteristics.maxHitPoints / 2, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		Assert.Equal("Hitted", state(king));
		Assert.Equal(0.5f, Battle.ui.kingLives.value, 2);
		Assert.Equal(2, battle.stars);
		// The hit animation's event returns the king to Idle.
		king.onAnimationEvent();
		Assert.Equal("Idle", state(king));
	}

	[Fact]
	public void TheKingsMagicStrikesEveryBug()
	{
		King king = enter();
		// Both bugs have 10000 HP, one near and one far, so each one's loss can be checked as
		// exactly kingMagicAttack.
		Unit near = spawn("pers_s_tank", new Vector2(1.8f, 0), 10000);
		Unit far = spawn("pers_s_tank", new Vector2(0.5f, 0.25f), 10000);
		Frames.Run(1);
		king.useMagic();
		Assert.Equal("UseMagic", state(king));
		king.onAnimationEvent();
		Assert.Equal(10000 - Global.instance.kingMagicAttack, near.charasteristics.hitPoints);
		Assert.Equal(10000 - Global.instance.kingMagicAttack, far.charasteristics.hitPoints);
		// The magic costs the king no hit points.
		Assert.Equal(king.charasteristics.maxHitPoints, king.charasteristics.hitPoints);
		// After 1.6 s, UseMagic returns to Idle without another event being fired.
		Frames.RunSeconds(1.6f);
		Assert.Equal("Idle", state(king));
	}

	[Fact]
	public void AFenceHoldsAndHitsBugsAndItsLossCostsAStar()
	{
		King king = enter();
		// The fence tested is the Guardian placed highest on screen.
		Unit fence = Object.FindObjectsOfType<Guardian>().Select(g => g.GetComponent<Unit>()).OrderByDescending(f => f.transform.position.y).First();
		// Its max HP equals the protection of the fence level in use.
		Assert.Equal(Global.instance.playerManager.getUsedFenceLevelData().protection, fence.charasteristics.maxHitPoints);
		Unit bug = spawn("pers_s_b1", (Vector2)fence.transform.position + new Vector2(0.05f, 0));
		for (int i = 0; i < 30 && state(fence) != "UseSkill"; ++i)
		{
			Frames.Run(1);
		}
		int hp = bug.charasteristics.hitPoints;
		fence.onAnimationEvent();
		Assert.True(bug.charasteristics.hitPoints < hp);

		// A hit of 100000 kills the fence, and losing it takes a star, leaving 2.
		fence.makeDamage(100000, Unit.DamageType.Type1, false, Unit.AttackerType.Monster, "bug");
		Assert.Equal("Death", state(fence));
		Assert.Equal(2, battle.stars);
	}

	[Fact]
	public void ADeadUnitIsDestroyedAtTheEndOfItsDeathAndCanBeResurrected()
	{
		enter();
		Unit bug = spawn("pers_s_b1", new Vector2(1.8f, 0));
		Frames.Run(1);
		bug.makeDamage(1000, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		Assert.Equal("Death", state(bug));
		// resurrect leaves the Death state at once.
		bug.resurrect();
		Assert.NotEqual("Death", state(bug));
		Assert.False(bug.isDead());

		// After a heal, a second fatal hit is followed by the death animation's event this time; a
		// frame later the object is destroyed and no Monster is left in the orientation system.
		bug.heal(5);
		bug.makeDamage(1000, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		Assert.Equal("Death", state(bug));
		bug.onAnimationEvent();
		Frames.Run(1);
		Assert.True(bug == null);
		Assert.Empty(battle.orientationSystem.getUnitsByFaction("Monster"));
	}

	[Fact]
	public void ABugOnlyInSightMakesTheKingWalkToIt()
	{
		King king = enter();
		Frames.Run(2);
		// Placed 0.3 away, which is farther than the 0.05 used in the melee test, so the king has
		// to walk to it.
		spawn("pers_s_b1", (Vector2)king.transform.position + new Vector2(0.3f, 0));
		for (int i = 0; i < 10 && state(king) != "MoveToTarget"; ++i)
		{
			Frames.Run(1);
		}
		Assert.Equal("MoveToTarget", state(king));
		// The bug in sight did not put the king's melee skill on his own attack slots.
		System.Delegate slots = king.ai.onEmptyAttackSlot;
		// A null delegate is treated as having no targets.
		Assert.DoesNotContain(king.GetComponent<MeleeAttackSkill>(), (slots == null ? new System.Delegate[0] : slots.GetInvocationList()).Select(d => d.Target));
	}

	[Fact]
	public void APassiveSkillAddsItsModifierOnce()
	{
		Unit prefab = Battle.bug("pers_s_armored", 30);
		UnitPassiveSkill skill = prefab.gameObject.AddComponent<UnitPassiveSkill>();
		// The maxHitPoints of 20 adds to the prefab's 30, making 50, and deinit takes it back to
		// 30.
		skill.modifier = new UnitStats { maxHitPoints = 20, speed = 1, singleDefence1 = 1, singleDefence2 = 1, singleDefence3 = 1 };
		enter();
		Unit bug = spawn("pers_s_armored", new Vector2(1.8f, 0));
		Frames.Run(1);
		Assert.Equal(50, bug.charasteristics.maxHitPoints);
		bug.GetComponent<UnitPassiveSkill>().deinit();
		Assert.Equal(30, bug.charasteristics.maxHitPoints);
	}
}

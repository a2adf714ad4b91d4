/*
 * Tests bug skills in a battle: each test edits the bug prefab from Battle.bug before enter, so
 * spawned copies carry the change, then spawns bugs on the wave path and steps frames. untilState
 * waits on the bug's PlayMaker FSM, and onAnimationEvent is called by hand where the skill
 * animation would fire it, so the skill acts at a known frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
	static string state(Unit unit)
	{
		return unit.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName;
	}

	static Unit spawn(string name, Vector2 at)
	{
		// The bug comes from the "bugs/" Resources path, in the Monster faction, on the first
		// WavePath found; three frames then run before it is returned.
		Unit bug = Utils.spawnUnit(Resources.Load<GameObject>("bugs/" + name), "Monster", at, Object.FindObjectOfType<WavePath>()).GetComponent<Unit>();
		for (int i = 0; i < 3; ++i)
		{
			Frames.Run(1);
		}
		return bug;
	}

	static void enter()
	{
		Battle.enter(2);
		Battle.next();
	}

	static void untilState(Unit unit, string name)
	{
		// Steps at most 60 frames; if the state was not reached, the assert reports the expected
		// and actual names.
		for (int i = 0; i < 60 && state(unit) != name; ++i)
		{
			Frames.Run(1);
		}
		Assert.Equal(name, state(unit));
	}

	[Fact]
	public void AMotherBugLaysALarvaThatHatchesABug()
	{
		Unit mother = Battle.bug("pers_s_mother");
		SpawnCreatureSkill skill = mother.gameObject.AddComponent<SpawnCreatureSkill>();
		// Set on the prefab before enter, so the spawned mother has a 0.5 s cooldown and uses the
		// test's larva and child prefabs.
		skill.cooldown = 0.5f;
		skill.larvaPrefab = Scene.prefab<Larva>("larva").gameObject;
		skill.unitPrefab = Battle.bug("pers_s_child").gameObject;
		enter();
		Unit bug = spawn("pers_s_mother", new Vector2(1.8f, 0));

		untilState(bug, "UseSkill");
		bug.onAnimationEvent();
		Larva larva = Object.FindObjectOfType<Larva>();
		Assert.NotNull(larva);
		// spawn is called on the larva directly rather than waiting for it to hatch.
		larva.spawn();
		Unit child = Object.FindObjectsOfType<Unit>().Single(u => u.name == "pers_s_child");
		Assert.Equal("Monster", child.faction);
		Assert.Contains(child, States.State<BattleState>().orientationSystem.getAllUnits());
	}

	[Fact]
	public void AHurtBugBoostsItsSpeedForAWhile()
	{
		Unit prefab = Battle.bug("pers_s_runner");
		Object.DestroyImmediate(prefab.GetComponent<MeleeAttackSkill>());
		BoostUpSkill skill = prefab.gameObject.AddComponent<BoostUpSkill>();
		skill.cooldown = 0;
		skill.duration = 1f;
		skill.speedUpFactor = 2f;
		enter();
		Unit fence = Object.FindObjectsOfType<Guardian>().Select(g => g.GetComponent<Unit>()).OrderByDescending(f => f.transform.position.y).First();
		Unit bug = spawn("pers_s_runner", (Vector2)fence.transform.position + new Vector2(0.05f, 0));
		float speed = bug.charasteristics.stats.speed;

		// One point of turret damage is the hurt that starts the skill.
		bug.makeDamage(1, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		untilState(bug, "UseSkill");
		bug.onAnimationEvent();
		Frames.Run(1);
		// speedUpFactor 2 doubles the speed; 1.5 s later, past the 1 s duration, the effect is
		// gone and the speed matches the old one to 3 decimal places.
		Assert.Equal(speed * 2, bug.charasteristics.stats.speed);
		Frames.RunSeconds(1.5f);
		Assert.Null(bug.GetComponent<BoostUpEffect>());
		Assert.Equal(speed, bug.charasteristics.stats.speed, 3);
	}

	static Unit fence()
	{
		return Object.FindObjectsOfType<Guardian>().Select(g => g.GetComponent<Unit>()).OrderByDescending(f => f.transform.position.y).First();
	}

	[Fact]
	public void AnAuraBoostsTheAlliesInItWhileItHolds()
	{
		Unit leader = Battle.bug("pers_s_leader", 30, 5);
		Object.DestroyImmediate(leader.GetComponent<MeleeAttackSkill>());
		var aura = new GameObject("auraArea");
		aura.transform.parent = leader.transform;
		// The aura child is twice as tall as the leader and triggers on the Units layer; its speed
		// modifier of 2 doubles the follower's speed.
		aura.transform.localScale = new Vector3(1, 2, 1);
		aura.AddComponent<ColliderTrigger>().collidingLayers = new[] { EllipseLayer.Units };
		leader.gameObject.AddComponent<UnitPassiveAuraSkill>().modifier = new UnitStats { speed = 2, singleDefence1 = 1, singleDefence2 = 1, singleDefence3 = 1 };
		Battle.bug("pers_s_follower", 30, 5);
		enter();
		Unit follower = spawn("pers_s_follower", new Vector2(1.8f, 0));
		float speed = follower.charasteristics.stats.speed;
		Unit boss = spawn("pers_s_leader", new Vector2(1.85f, 0));
		Frames.Run(2);
		Assert.Equal(speed * 2, follower.charasteristics.stats.speed, 3);

		// 1000 damage kills the leader; after its animation event and two frames, the follower is
		// back at its own speed.
		boss.makeDamage(1000, Unit.DamageType.Type3, false);
		boss.onAnimationEvent();
		Frames.Run(2);
		Assert.Equal(speed, follower.charasteristics.stats.speed, 3);
	}

	[Fact]
	public void AKickerKicksAnAllyAheadOnThePath()
	{
		Unit kicker = Battle.bug("pers_s_kicker", 30, 5);
		Object.DestroyImmediate(kicker.GetComponent<MeleeAttackSkill>());
		KickAlliesSkill kick = kicker.gameObject.AddComponent<KickAlliesSkill>();
		kick.cooldown = 0;
		enter();
		Vector2 at = (Vector2)fence().transform.position + new Vector2(0.05f, 0);
		Unit ally = spawn("pers_s_b1", at + new Vector2(0.05f, 0));
		Unit bug = spawn("pers_s_kicker", at);
		untilState(bug, "UseSkill");
		// The landing point is forecast before the kick, as the ally's move along its path for
		// flyDistance / flySpeed seconds at flySpeed.
		Vector3 to = ally.GetComponent<Monster>().prognoseMoveAlongPath((float)kick.flyDistance / kick.flySpeed, kick.flySpeed);
		bug.onAnimationEvent();
		Frames.Run(1);
		Assert.NotNull(ally.GetComponent<KickEffect>());
		Assert.True(ally.isStunned);
		// At most 120 frames are given for the KickEffect to end; once it has, the ally is no
		// longer stunned.
		for (int i = 0; i < 120 && ally.GetComponent<KickEffect>() != null; ++i)
		{
			Frames.Run(1);
		}
		Assert.False(ally.isStunned);
		// Carried the kick's distance along the path, and no further.
		Assert.True(((Vector2)(ally.transform.position - to)).magnitude < 0.01f);
	}

	[Fact]
	public void AKickUpAClimbTakesTheClimbsSlowerPace()
	{
		Battle.bug("pers_s_kicked", 30, 5);
		Battle.enter(2, 0, null, settings => settings.transform.Find("path1/track").GetComponent<EdgeCollider2D>().points = new[] { new Vector2(2, 0), new Vector2(1, 0), new Vector2(1, 0.31f), new Vector2(0, 0.31f) });
		Battle.next();
		WavePath path = Object.FindObjectOfType<WavePath>();
		Unit ally = Utils.spawnUnit(Resources.Load<GameObject>("bugs/pers_s_kicked"), "Monster", new Vector2(1, 0.05f), path).GetComponent<Unit>();
		// init puts the ally on the base track at its own spot, 0.05 up the climb that rises from
		// y 0 to 0.31 at x 1.
		ally.GetComponent<Monster>().init(ally, path.baseTrack, ally.transform.position);
		// At 128 px/s a bug crosses 0.26 a second and climbs at half that: 2 s up the last 0.26 of the climb, then 1 s along the top.
		KickEffect kick = ally.gameObject.AddComponent<KickEffect>();
		// 384 / 128 gives 3 s: 2 s climbing the last 0.26 to y 0.31, then 1 s covering 0.26 along
		// the top from x 1 to 0.74.
		kick.distance = 384;
		kick.speed = 128;
		for (int i = 0; i < 300 && ally.GetComponent<KickEffect>() != null; ++i)
		{
			Frames.Run(1);
		}
		Assert.True(((Vector2)ally.transform.position - new Vector2(0.74f, 0.31f)).magnitude < 0.01f);
	}
}

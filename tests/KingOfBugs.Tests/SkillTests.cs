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
		skill.cooldown = 0.5f;
		skill.larvaPrefab = Scene.prefab<Larva>("larva").gameObject;
		skill.unitPrefab = Battle.bug("pers_s_child").gameObject;
		enter();
		Unit bug = spawn("pers_s_mother", new Vector2(1.8f, 0));

		untilState(bug, "UseSkill");
		bug.onAnimationEvent();
		Larva larva = Object.FindObjectOfType<Larva>();
		Assert.NotNull(larva);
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

		bug.makeDamage(1, Unit.DamageType.Type1, false, Unit.AttackerType.Turret, "turret");
		untilState(bug, "UseSkill");
		bug.onAnimationEvent();
		Frames.Run(1);
		Assert.Equal(speed * 2, bug.charasteristics.stats.speed);
		Frames.RunSeconds(1.5f);
		Assert.Null(bug.GetComponent<BoostUpEffect>());
		Assert.Equal(speed, bug.charasteristics.stats.speed, 3);
	}
}

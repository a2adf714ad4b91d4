/*
 * Tests formation spawns. Slaves match their commander's speed, the group's make-up is picked
 * within its power, and slaves flee when the commander dies. formation() and bug() build the
 * prefabs, and enter() lays out one wave, one subwave and N formation spawns under the level
 * settings. march() starts the battle and returns the spawned commander and slave, found among the
 * Monster units by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FormationTests : GameTest
{
	static GameObject formation(params bool[] commanders)
	{
		// There is one position per flag, with trackId equal to the position's index and no delay;
		// true marks a commander slot.
		return Scene.prefab<Formation>("formation", f => f.spawns = commanders.Select((c, i) => new FormationPosition { isCommander = c, trackId = i, delay = 0 }).ToArray()).gameObject;
	}

	static Unit bug(string name, float power, float speed)
	{
		// Every bug has 30 HP; only power and speed vary between them.
		Unit bug = Battle.bug(name, 30, speed);
		bug.GetComponent<UnitCharacteristics>().power = power;
		return bug;
	}

	// One wave of formation spawns made by the given setup, as the level's settings hold them.
	static void enter(int spawns, System.Action<FormationSpawn> setup)
	{
		Battle.enter(2, 0, new string[0][], settings =>
		{
			var wave = new GameObject("wave");
			wave.transform.parent = settings.transform;
			wave.AddComponent<Wave>();
			var subWave = new GameObject("subwave");
			subWave.transform.parent = wave.transform;
			// The subwave walks the level's first path.
			subWave.AddComponent<SubWave>().path = settings.GetComponent<LevelSettings>().paths[0];
			for (int i = 0; i < spawns; ++i)
			{
				FormationSpawn spawn = new GameObject("formation" + i).AddComponent<FormationSpawn>();
				spawn.transform.parent = subWave.transform;
				setup(spawn);
			}
		});
		Battle.next();
	}

	// A formation of one commander and one slave (in the given order of positions) walks out with the first
	// wave: the spawned commander and slave.
	static Unit[] march(Unit commander, Unit slave, params bool[] commanderPositions)
	{
		enter(1, spawn =>
		{
			spawn.formationPrefab = formation(commanderPositions);
			spawn.commanders = new[] { commander.gameObject };
			spawn.slaves = new[] { slave.gameObject };
			// A group power of 2 fits the two bugs of power 1.
			spawn._groupPower = 2;
		});
		Battle.ui.startBattleButton.onClick();
		Frames.Run(1);
		Unit[] bugs = Object.FindObjectsOfType<Unit>().Where(u => u.faction == "Monster").ToArray();
		return new[] { bugs.Single(b => b.name == commander.name), bugs.Single(b => b.name == slave.name) };
	}

	[Fact]
	public void SlavesKeepPaceWithTheirCommander()
	{
		Unit slave = bug("pers_s_slave", 1, 100), commander = bug("pers_s_boss", 1, 300);
		// The flags put the slave in slot 0 and the commander in slot 1.
		Unit[] pair = march(commander, slave, false, true);
		Unit spawnedCommander = pair[0], spawnedSlave = pair[1];
		// The slave is made at speed 100 and the commander at 300. Once spawned, both the slave's
		// speed and its moving speed equal the commander's.
		Assert.Equal(spawnedCommander.charasteristics.stats.speed, spawnedSlave.charasteristics.stats.speed);
		Assert.Equal(spawnedCommander.charasteristics.stats.speed, spawnedSlave.charasteristics.stats.__movingSpeed);
	}

	[Fact]
	public void EveryVariantOfTheGroupCanBePicked()
	{
		// Two slave slots with power 4 and 3 under a group power of 8 give sums of 6, 7 or 8, so
		// all three pairs fit. The formations exist right after enter(), before the battle starts.
		Unit strong = bug("pers_s_strong", 4, 100), weak = bug("pers_s_weak", 3, 100);
		enter(12, spawn =>
		{
			spawn.formationPrefab = formation(false, false);
			spawn.commanders = new GameObject[0];
			spawn.slaves = new[] { strong.gameObject, weak.gameObject };
			spawn._groupPower = 8;
		});

		// Names in each pick are sorted, so "strong,weak" and "weak,strong" count as one pair.
		var picks = Object.FindObjectsOfType<Formation>().Select(f => string.Join(",", f.spawns.Select(p => p.prefabForSpawn.name).OrderBy(n => n))).ToList();
		Assert.Equal(12, picks.Count);
		Assert.All(picks, p => Assert.Contains(p, new[] { "pers_s_weak,pers_s_weak", "pers_s_strong,pers_s_weak", "pers_s_strong,pers_s_strong" }));
		// Random is seeded once per process, which makes the 12 picks repeat from run to run; the
		// check is that the all-strong pair comes up among them.
		Assert.Contains("pers_s_strong,pers_s_strong", picks);
	}

	[Fact]
	public void SlavesFleeWhenTheirCommanderDies()
	{
		Unit slave = bug("pers_s_coward", 1, 5), commander = bug("pers_s_chief", 1, 5);
		// Melee is swapped for a flight skill with no cooldown. The FSM gains a FlyToPoint state
		// with a global transition on an event of the same name.
		Object.DestroyImmediate(slave.GetComponent<MeleeAttackSkill>());
		slave.gameObject.AddComponent<FrightFlightSkill>().cooldown = 0;
		HutongGames.PlayMaker.Fsm graph = slave.GetComponent<PlayMakerFSM>().Fsm;
		graph.AddState(new HutongGames.PlayMaker.FsmState("FlyToPoint", new HutongGames.PlayMaker.Actions.HeroFlyToPoint { targetPoint = graph.GetFsmVector2("targetPoint") }));
		graph.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "FlyToPoint", ToState = "FlyToPoint" });
		Unit[] pair = march(commander, slave, true, false);
		Unit chief = pair[0], coward = pair[1];
		// The fence is the Guardian standing highest on the y axis. The coward is re-inited on the
		// path 0.05 to its right, and after five frames it is expected to be Idle.
		Vector2 fence = Object.FindObjectsOfType<Guardian>().OrderByDescending(g => g.transform.position.y).First().transform.position;
		Track track = Object.FindObjectOfType<WavePath>().baseTrack;
		coward.GetComponent<Monster>().init(coward, track, fence + new Vector2(0.05f, 0));
		Frames.Run(5);
		Assert.Equal("Idle", coward.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);

		// The chief's death alone moves the coward into FlyToPoint, with no frames run in between.
		chief.makeDamage(1000, Unit.DamageType.Type3, false);
		Assert.Equal("FlyToPoint", coward.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName);
	}
}

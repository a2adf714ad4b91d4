/*
 * Runs the boss fights in a full battle built from code-made prefabs. The first boss fakes its
 * death at half HP, flies to a second path and lands there, and its real death wins the battle and
 * unlocks an achievement. The third boss wrecks destroyable turrets one by one. boss() extends the
 * bug FSM graph and registers the prefab before Battle.enter spawns it. Each step then advances
 * frames or fires an animation event by hand, and state() checks which FSM state the boss is in.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	/// <summary>
	/// Every transition in these tests is checked through the name of the unit's active PlayMaker
	/// state.
	/// </summary>
	static string state(Unit unit)
	{
		return unit.GetComponent<PlayMakerFSM>().Fsm.ActiveStateName;
	}

	// The first boss: at half its HP it fakes its death, flies to the start of its next path and lands there.
	static Boss1 boss()
	{
		// All three added states get the same targetPoint variable, so FakeDeath, Fly and Land
		// share one point.
		Fsm graph = Battle.bugGraph();
		FsmVector2 point = graph.Variables.GetFsmVector2("targetPoint");
		graph.AddState(new FsmState("FakeDeath", new ActionFakeDeath { targetPoint = point }).On("FINISHED", "Fly"));
		// Fly moves to Land on an event named "Idle", not on FINISHED like the other two states.
		graph.AddState(new FsmState("Fly", new HeroFlyToPoint { targetPoint = point }).On("Idle", "Land"));
		graph.AddState(new FsmState("Land", new ActionLand { targetPoint = point }).On("FINISHED", "Idle"));
		// The global transition lets a FakeDeath event pull the boss out of whatever state it is
		// in.
		graph.GlobalTransitions.Add(new FsmTransition { EventName = "FakeDeath", ToState = "FakeDeath" });
		Boss1 boss = Battle.withGraph(Prefabs.unit<Boss1>("pers_boss_01", 100, 10), graph);
		boss.isBoss = true;
		// The two lists are paired by index: at a 0.5 HP fraction the boss respawns on "path2".
		boss.pathsToRespawn.Add("path2");
		boss.percentsToRespawn.Add(0.5f);
		Prefabs.register(boss, "bugs/pers_boss_01");
		return boss;
	}

	[Fact]
	public void TheBossFliesToItsNextPathAndItsDeathWinsTheBattle()
	{
		boss();
		// The level gets a second path, a copy of the first moved one unit down, named "path2" to
		// match pathsToRespawn.
		Battle.enter(2, 0, new[] { new[] { "pers_boss_01" } }, settings =>
		{
			WavePath second = Object.Instantiate(settings.GetComponent<LevelSettings>().paths[0]);
			second.name = "path2";
			second.transform.parent = settings.transform;
			second.transform.position = new Vector3(0, -1, 0);
			settings.GetComponent<LevelSettings>().paths.Add(second);
		});
		Battle.next();
		Battle.ui.startBattleButton.onClick();
		Frames.Run(3);
		// The boss appears only after the wave starts and three frames have run, so it is looked
		// up here rather than taken from the prefab.
		Boss1 boss1 = Object.FindObjectOfType<Boss1>();
		Assert.Equal("Monster", boss1.faction);

		// 60 damage from 100 max HP leaves 40, under the 0.5 fraction, so the boss goes into
		// FakeDeath and turns invisible instead of dying.
		boss1.makeDamage(60, Unit.DamageType.Type3, false);
		Assert.Equal("FakeDeath", state(boss1));
		Assert.False(boss1.isVisible);
		// This animation event ends FakeDeath, which takes the boss on to Fly.
		boss1.onAnimationEvent();
		Assert.Equal("Fly", state(boss1));
		Vector2 target = GameObject.Find("path2").GetComponent<WavePath>().baseTrack.getPoint(0);
		// The loop allows up to 300 frames and stops on the first frame the boss leaves Fly, so
		// the next assert sees the state that follows it.
		for (int i = 0; i < 300 && state(boss1) == "Fly"; ++i)
		{
			Frames.Run(1);
		}
		Assert.Equal("Land", state(boss1));
		Assert.True(((Vector2)boss1.transform.position - target).magnitude < 0.05f);
		// The second animation event finishes the landing: the boss is visible again and walks
		// path2.
		boss1.onAnimationEvent();
		Assert.True(boss1.isVisible);
		Assert.Same(GameObject.Find("path2").GetComponent<WavePath>(), boss1.GetComponent<Monster>().getPath());

		// 1000 damage is far over the remaining HP, so this time the boss dies.
		boss1.makeDamage(1000, Unit.DamageType.Type3, false);
		Assert.True(States.State<BattleState>().orientationSystem.bossIsKilled);
		// The win state appears only after 1.5 simulated seconds.
		Frames.RunSeconds(1.5f);
		Assert.Same(States.State<PBattleWinState>(), States.Current);
		Assert.Equal(AchievementSave.AchievementState.Unlocked, Global.instance.playerManager.findAchievementSave("defeat_boss_1").state);
	}

	[Fact]
	public void TheThirdBossWrecksTheDestroyableTurretsInOrderWithAFenceInSight()
	{
		Boss3 prefab = Battle.withGraph(Prefabs.unit<Boss3>("pers_boss_03", 1000, 10), Battle.bugGraph());
		prefab.isBoss = true;
		// Its sight reaches over the whole level: the fences and the king too.
		Transform sight = prefab.transform.Find("sightArea");
		sight.localScale = new Vector3(4, 8, 1);
		sight.GetComponent<ColliderTrigger>().collidingLayers = new[] { EllipseLayer.Units, EllipseLayer.Turrets };
		// It sees the next turret while its skill cools down, and wrecks it once the skill is ready.
		prefab.gameObject.AddComponent<TowerDestroySkill>().cooldown = 2;
		Prefabs.register(prefab, "bugs/pers_boss_03");
		Battle.enter(2, 0, new[] { new[] { "pers_boss_03" } });
		Battle.next();
		var places = new TurretPlaceDestroyable[2];
		for (int i = 0; i < places.Length; ++i)
		{
			places[i] = Scene.make<TurretPlaceDestroyable>(null, "destroyable" + i, p =>
			{
				p.stones.Add(new Sprite());
				p.gameObject.AddComponent<PolygonCollider2D>();
				p.turretInitPrefab = null;
			});
			places[i].index = i;
			// The two places stand at x 0.7 and 1.3, and each gets an A01_1 turret built on it.
			places[i].transform.position = new Vector3(0.7f + 0.6f * i, -0.1f, 0);
			places[i].turretCenter.position = places[i].transform.position;
			States.State<BattleState>().buildTurret(places[i], Resources.Load<GameObject>("turrets/A01_1"));
		}
		Battle.built();

		Battle.ui.startBattleButton.onClick();
		Boss3 boss = null;
		// Each round waits up to 300 frames for UseSkill. The boss is looked up lazily because it
		// only spawns after the battle starts.
		for (int wrecked = 1; wrecked <= places.Length; ++wrecked)
		{
			for (int i = 0; i < 300 && (boss == null || state(boss) != "UseSkill"); ++i)
			{
				Frames.Run(1);
				boss = boss ?? Object.FindObjectOfType<Boss3>();
			}
			Assert.Equal("UseSkill", state(boss));
			// The animation event applies the skill. The asserts then check that the place with
			// the lower index lost its turret first and that the others still have theirs.
			boss.onAnimationEvent();
			Battle.built();
			Assert.Null(places[wrecked - 1].turret);
			Assert.Equal(places.Length - wrecked, places.Count(p => p.turret != null));
			// Half a second passes so that the next round waits for a new UseSkill entry.
			Frames.RunSeconds(0.5f);
		}
	}
}

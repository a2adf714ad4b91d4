using System.Linq;
using UnityEngine;
using Xunit;

public class AntTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	static TurretPlace place()
	{
		return GameObject.Find("TurretPlace1").GetComponent<TurretPlace>();
	}


	// The finger drags the ant; over the turret its surface's trigger fires, as the physics would.
	static void dragAnt(int id, bool overTurret)
	{
		DragDropAnt ant = Battle.ui.antDrags[id];
		ant.gameObject.SetActive(true);
		ant.gameObject.SendMessage("OnDragStart");
		if (overTurret)
		{
			place().turret.getAntSurface().SendMessage("OnTriggerEnter", (Collider)null);
		}
		ant.gameObject.SendMessage("OnDragEnd");
		Battle.built();
	}

	[Fact]
	public void AnAntTurnsTheTurretIntoItsAntVariantForFreeAndBack()
	{
		Battle.enter(2);
		Battle.next();
		battle.buildTurret(place(), Resources.Load<GameObject>("turrets/A01_1"));
		Battle.built();
		int gears = battle.gears;

		dragAnt(0, true);
		Assert.Equal(Turret.Type.A01_2, place().turret.type);
		Assert.True(place().turret.thereAnt);
		Assert.Equal(gears, battle.gears);
		Assert.False(battle.isAntFree(0));

		dragAnt(0, false);
		Assert.Equal(Turret.Type.A01_1, place().turret.type);
		Assert.True(battle.isAntFree(0));
	}

	[Fact]
	public void TheMercenaryAntUsesOneFromTheProfile()
	{
		Global.instance.playerManager.changeMercenaries(2);
		Battle.enter(2);
		Battle.next();
		battle.buildTurret(place(), Resources.Load<GameObject>("turrets/A01_1"));
		Battle.built();
		Assert.True(battle.canActivateAnt(3));

		dragAnt(3, true);
		Assert.Equal(Turret.Type.A01_2, place().turret.type);
		Assert.Equal(1, Global.instance.playerManager.antMercenariesCount);
		Assert.Equal("1", Battle.ui.antInInventoryLabel.text);
		PlayerPrefs.Reload();
		Assert.Equal(1, new PlayerManager().antMercenariesCount);
	}
}

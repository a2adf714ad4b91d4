/*
 * Places traps in a battle by sending a trap button's drag object the messages a finger's drag
 * would, then checks what each trap does. enter builds the trap prefabs and returns the button of
 * a slot; lay unlocks a type and places the third slot's trap after the start button is pressed.
 * Traps fire by waiting up to 200 frames for their view's "Activate" trigger, then calling
 * activatedEventHandler by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest
{
	BattleState battle { get { return States.State<BattleState>(); } }

	static Unit bug()
	{
		// Null when no Monster unit exists yet.
		return Object.FindObjectsOfType<Unit>().FirstOrDefault(u => u.faction == "Monster");
	}

	// The finger drags the trap from its button to the point and lets it go there.
	static void drag(TrapButton button, Vector3 to)
	{
		button.dragDrop.gameObject.SendMessage("OnDragStart");
		// The delta is taken from the drag object's local position, and the world position is set
		// before OnDragEnd, so the drop happens at the target point.
		button.dragDrop.gameObject.SendMessage("OnDrag", (Vector2)(to - button.dragDrop.transform.localPosition));
		button.dragDrop.transform.position = to;
		button.dragDrop.gameObject.SendMessage("OnDragEnd");
	}

	// The battle with the trap prefabs entered up to its Next button: the trap button of the profile's slot.
	static TrapButton enter(int slot)
	{
		Prefabs.traps();
		Battle.enter(2);
		Battle.next();
		return new[] { Battle.ui.trapButton0, Battle.ui.trapButton1, Battle.ui.trapButton2 }[slot];
	}

	[Fact]
	public void AMinePlacedOnThePathBlowsUpUnderTheBug()
	{
		TrapButton button = enter(0);
		Assert.Equal("tr_mina_lvl1", button.data.type);
		Battle.ui.startBattleButton.onClick();

		drag(button, new Vector3(1.2f, 0, 0));
		// Only the real mine is counted, leaving out any with isFake set.
		MineTrap mine = Object.FindObjectsOfType<MineTrap>().Single(t => !t.isFake);
		// Placing starts the cooldown: dragging is off, the cooldown bar is at half alpha, and the
		// trap's use count is 1.
		Assert.False(button.dragDrop.enabled);
		Assert.Equal(0.5f, button.cooldownBar.alpha);
		Assert.Equal(1, Global.instance.playerManager.findTrapSave("tr_mina").progress);

		for (int i = 0; i < 200 && mine.GetComponentInChildren<TrapView>().GetComponent<Animator>().lastTrigger != "Activate"; ++i)
		{
			Frames.Run(1);
		}
		Unit target = bug();
		mine.GetComponentInChildren<TrapView>().activatedEventHandler();
		// The mine's damage is at least the bug's max hit points, so one blast kills it.
		Assert.True(button.data.damage >= target.charasteristics.maxHitPoints);
		Assert.True(target.isDead());

		// While it cools down a second drag places nothing and counts no use; once it has, the mine goes again.
		Frames.Run(1);
		int mines = Object.FindObjectsOfType<MineTrap>().Count(t => !t.isFake);
		drag(button, new Vector3(1.2f, 0, 0));
		Assert.Equal(mines, Object.FindObjectsOfType<MineTrap>().Count(t => !t.isFake));
		Assert.Equal(1, Global.instance.playerManager.findTrapSave("tr_mina").progress);
		Frames.RunSeconds(button.data.cooldown);
		drag(button, new Vector3(1.2f, 0, 0));
		Assert.Equal(mines + 1, Object.FindObjectsOfType<MineTrap>().Count(t => !t.isFake));
		Assert.Equal(2, Global.instance.playerManager.findTrapSave("tr_mina").progress);
	}

	[Fact]
	public void AGrenadeCannotGoOnTheWall()
	{
		TrapButton button = enter(1);
		Assert.Equal("tr_granata_lvl1", button.data.type);
		// A wall collider is added and listed in the battle's trapsWall, so touching it blocks
		// placement.
		BoxCollider2D wall = Battle.level.trapsWall.gameObject.AddComponent<BoxCollider2D>();
		battle.trapsWall.colliders = new Collider2D[] { wall };

		button.dragDrop.gameObject.SendMessage("OnDragStart");
		TrapPlaceCollider place = button.dragDrop.GetComponentInChildren<TrapPlaceCollider>();
		place.SendMessage("OnTriggerEnter2D", wall);
		Assert.False(place.canBePlaced());
		Assert.True(place.GetComponentInChildren<TrapPlaceArrow>().redArrow.gameObject.activeSelf);
		button.dragDrop.gameObject.SendMessage("OnDragEnd");
		Assert.DoesNotContain(Object.FindObjectsOfType<GrenadeTrap>(), t => !t.isFake);

		// Free ground, no wall touched: it goes down.
		button.dragDrop.gameObject.SendMessage("OnDragStart");
		// This drag's placement collider is read with Last(); it has touched nothing, so the
		// grenade may go down.
		Assert.True(button.dragDrop.GetComponentsInChildren<TrapPlaceCollider>().Last().canBePlaced());
		button.dragDrop.gameObject.SendMessage("OnDragEnd");
		Assert.Single(Object.FindObjectsOfType<GrenadeTrap>(), t => !t.isFake);

		Battle.ui.startBattleButton.onClick();
		Frames.RunSeconds(button.data.cooldown);
		button.dragDrop.gameObject.SendMessage("OnDragStart");
		place = button.dragDrop.GetComponentsInChildren<TrapPlaceCollider>().Last();
		place.SendMessage("OnTriggerEnter2D", wall);
		// An exit after the enter leaves the place free again, so the second grenade goes down
		// after the cooldown.
		place.SendMessage("OnTriggerExit2D", wall);
		Assert.True(place.canBePlaced());
		button.dragDrop.gameObject.SendMessage("OnDragEnd");
		Assert.Equal(2, Object.FindObjectsOfType<GrenadeTrap>().Count(t => !t.isFake));
	}

	// The trap of the profile's third slot, laid on the path in front of the wave's bug.
	static Trap lay(string type)
	{
		Global.instance.playerManager.unlockTrap(type);
		TrapButton button = enter(2);
		Battle.ui.startBattleButton.onClick();
		drag(button, new Vector3(1.2f, 0, 0));
		return Object.FindObjectsOfType<Trap>().Single(t => !t.isFake);
	}

	[Fact]
	public void TheSpiderStunsAndCarriesOffABug()
	{
		Trap spider = lay("tr_pauk");
		for (int i = 0; i < 200 && spider.GetComponentInChildren<TrapView>().GetComponent<Animator>().lastTrigger != "Activate"; ++i)
		{
			Frames.Run(1);
		}
		spider.GetComponentInChildren<TrapView>().activatedEventHandler();
		Unit caught = bug();
		Assert.NotNull(caught.GetComponent<StunEffect>());
		// The caught bug is parented to the spider's hands, which carry it off.
		Assert.Same(((SpiderTrap)spider).hands.transform, caught.transform.parent);
	}

	[Fact]
	public void TheSwampSlowsTheBugsInIt()
	{
		Trap swamp = lay("tr_boloto");
		// Waits up to 200 frames for a bug with a SlowEffect, then one more frame for the slowed
		// speed: half the base speed.
		for (int i = 0; i < 200 && (bug() == null || bug().GetComponent<SlowEffect>() == null); ++i)
		{
			Frames.Run(1);
		}
		Frames.Run(1);
		Unit slowed = bug();
		Assert.Equal(slowed.charasteristics.baseStats.speed * 0.5f, slowed.charasteristics.stats.speed, 3);
	}

	[Fact]
	public void TheMeteorStormDropsMeteorsInsideItsRadius()
	{
		Trap storm = lay("tr_meteorit");
		Frames.RunSeconds(3f);
		Meteor[] meteors = Object.FindObjectsOfType<Meteor>();
		Assert.True(meteors.Length > 1);
		// After 3 s more than one meteor exists, each within 0.5 of the storm's centre.
		Assert.All(meteors, m => Assert.True(((Vector2)(m.transform.position - storm.transform.position)).magnitude <= 0.5f));
	}
}

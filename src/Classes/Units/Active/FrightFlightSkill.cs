/*
 * Active skill whose use does nothing; its behaviour lives in the commander-killed handler,
 * subscribed in prepare and removed in close.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class FrightFlightSkill : UnitActiveSkill 
{
	public float distance = 5f;
	
	protected override void Start () 
	{
		base.Start();
	}
	
	public override bool preUse (GameObject target)
	{
		return true;
	}
	
	public override bool use (GameObject target, Unit owner)
	{
		return true;
	}
	public override void prepare (Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		base.prepare (fsm_, unit_, target_);

		unit.onCommanderKilled += onCommanderKilled;
	}
	public override void close()
	{
		base.close();
		unit.onCommanderKilled -= onCommanderKilled;
	}
	void onCommanderKilled(GameObject commander)
	{
		if (!fsm.IsSwitchingState)
		{
			Vector2 vectorToCommander = commander.transform.position	- unit.transform.position;
			Vector2 pos = commander.transform.position;
			// Flight length scales with the distance to the commander: e.g. 2 units away with
			// distance 5 gives 10 units, converted to pixels and divided by speed to get the time
			// to prognose along the path. Without a Monster component the commander's own position
			// becomes the target point.
			float d = vectorToCommander.magnitude * distance;
			Monster u = unit.GetComponent<Monster>();

			if(u != null)
				pos = u.prognoseMoveAlongPath(((float)BaseGameSettings.unitsToPixels(d)/(float)unit.charasteristics.speed), unit.charasteristics.speed);
			
			fsm.MyLog.Log("FrightFlightSkill::flyToPoint : " + pos);
			fsm.GetFsmVector2("targetPoint").Value = pos;
			fsm.Event("FlyToPoint");
		}
	}
}

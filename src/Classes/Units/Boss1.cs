/*
 * Boss that does not die normally while paths remain. Each time its hit points fall to the
 * fraction listed for the current path, it fakes a death and heads to the start of that path. Once
 * every path is used, damage goes through the base Unit logic.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class Boss1 : Unit
{

	protected override void Awake ()
	{
		base.Awake ();
	}

	public List <string> pathsToRespawn;
	public List <float> percentsToRespawn;
	int pathId = 0;


	protected override int makeDamage(int value)
	{			
		if (charasteristics.hitPoints <= 0 || value <= 0 || !isVisible)
		{
			return 0;
		}

		if(pathId >= pathsToRespawn.Count)
		{
			return base.makeDamage(value);
		}

		int hudValue = -charasteristics.changeHitPoints(-value);

		// e.g. fraction 0.5 with 1000 max hit points triggers at 500 or below.
		if(charasteristics.hitPoints <= percentsToRespawn[pathId] * charasteristics.maxHitPoints)
		{
			startRespawn();
		}

		return hudValue;
	}

	void startRespawn()
	{
		OrientationSystem os = States.State<BattleState>().orientationSystem;

		if (os == null)
		{
			Debug.LogError("Invalid orientation system! Cannot respawn Boss1. Current state is : " + States.Current.ToString());
		}
		else
		{
			WavePath path = os.getPathByName(pathsToRespawn[pathId]);

			// Advancing first means each path and its threshold are used once.
			pathId++;

			_fsm.Fsm.GetFsmVector2("targetPoint").Value = path.baseTrack.getPoint(0);

			_fsm.SendEvent("FakeDeath");
		}
	}
}

/*
 * Battle state base that adds nothing to BaseState's enter and exit behaviour.
 */
using UnityEngine;

public class BattleBaseState : BaseState 
{
	
	public BattleBaseState()
	{
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}

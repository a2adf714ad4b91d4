/*
 * Behaves as ChangeStatsEffect, since both overrides only call base.
 */
using UnityEngine;

public class FreezeEffect : ChangeStatsEffect
{

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}

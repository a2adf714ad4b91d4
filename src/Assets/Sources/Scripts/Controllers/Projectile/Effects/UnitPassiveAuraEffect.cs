/*
 * Aura that adds modifier to the stats of each ally inside the unit's aura and subtracts it when
 * the ally leaves, is killed or the aura ends. Start subscribes to the unit's aura events, places
 * the optional view in front of the unit and applies the bonus to allies already present.
 * OnDestroy undoes each of these steps.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitPassiveAuraEffect : ContinuousEffect
{
	public UnitStats modifier;
	public GameObject viewPrefab;

	protected Unit unit;
	private GameObject _view;

	protected override void Start()
	{
		base.Start();
		this.unit = this.GetComponent<Unit> ();


		this.unit.onAllyInAura += this.allyInAura;
		this.unit.onAllyOutAura += this.allyOutAura;

		if (this.viewPrefab != null) {
			this._view = Instantiate(this.viewPrefab) as GameObject;
			this._view.transform.parent = this.unit.transform;
			this._view.transform.position = BaseGameSettings.gamePositionInFront(this.unit.transform.position);

		}

		// This covers allies that were inside before the subscription above existed.
		foreach(GameObject ally in this.unit.getAlliesInAura())
		{
			this.allyInAura(ally);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		this.unit.onAllyInAura -= this.allyInAura;
		this.unit.onAllyOutAura -= this.allyOutAura;

		// Subtracting from every ally still inside balances the additions, so no bonus outlives
		// the aura.
		foreach(GameObject ally in this.unit.getAlliesInAura())
		{
			this.allyOutAura(ally);
		}

		if (this._view != null)
		{
			Destroy (this._view);
		}
	}

	private void allyInAura(GameObject ally)
	{
		Unit unit = ally.GetComponent<Unit> ();
		// onKilled routes to allyOutAura, which removes both the bonus and this subscription.
		unit.onKilled += this.allyOutAura;

		unit.charasteristics.stats += this.modifier;
	}

	private void allyOutAura(GameObject ally)
	{
		Unit unit = ally.GetComponent<Unit> ();
		unit.onKilled -= this.allyOutAura;

		unit.charasteristics.stats -= this.modifier;
	}
}

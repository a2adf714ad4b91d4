/*
 * Generic aura that adds a T component to each ally entering it. The component is removed when the
 * ally leaves, is killed, or the owner is destroyed. Subscriptions begin on unlock. Each ally is
 * tracked once, and only effects this skill created are removed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class EffectAuraSkill <T> : UnitSkill where T : UnityEngine.Component
{
	List <GameObject> _auraAllies = new List<GameObject>();
	
	protected override void Start () 
	{
		base.Start();
		unit.onDestroyed += onOwnerDestroyed;
	}
	void onOwnerDestroyed(GameObject o)
	{
		unit.onDestroyed -= onOwnerDestroyed;
		deinit();
	}
	
	public override void unlock()
	{
		init();
	}
	public void init()
	{
		unit.onAllyInAura += allyInAura;
		unit.onAllyOutAura += allyOutAura;
	}
	
	public void deinit()
	{
		unit.onAllyInAura -= allyInAura;
		unit.onAllyOutAura -= allyOutAura;
		
		// Iterates backwards because allyOutAura removes each entry from _auraAllies.
		for (int j = _auraAllies.Count-1; j >= 0; j--)
		{
			allyOutAura(_auraAllies[j]);
		}
	}
	
	void allyInAura(GameObject ally)
	{
		if(_auraAllies.IndexOf(ally) != -1) return;
		_auraAllies.Add(ally);
		Unit allyStats = ally.GetComponent<Unit>();
		
		allyStats.onKilled += allyOutAura;

		T effect = ally.AddComponent<T>();
		initEffect(effect);
		effects.Add(effect);
		

	}
	void allyOutAura(GameObject ally)
	{
        Unit allyStats = ally.GetComponent<Unit>();
		allyStats.onKilled -= allyOutAura;
		
		_auraAllies.Remove(ally);
		T[] currentEffects = ally.GetComponents<T>();
		foreach(T eff in currentEffects)
		{
			if(effects.IndexOf(eff) != -1)
			{
				effects.Remove(eff);
				GameObject.Destroy(eff);
				// Only one matching effect is removed, since allyInAura adds at most one per ally.
				break;
			}
		}
	}

	List <T> effects = new List<T>();
	protected abstract void initEffect(T effect);

	
}

/*
 * Burning zone that counts Time.deltaTime in Update and destroys itself once duration seconds have
 * passed. init points the ColliderTrigger on the same object at a faction. Each enemy that enters
 * gets its own DOTEffect with damagePerSecond, tracked in effects, and leaving removes only that
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireWall : MonoBehaviour
{
	private ColliderTrigger _trigger;
	
	private float timeCounter;
	public int damagePerSecond = 10;
	public int duration = 1;

	private List<DOTEffect> effects = new List<DOTEffect>();

	void Update()
	{
		if (timeCounter < duration)
		{
			timeCounter += Time.deltaTime;
		}
		else
		{
			Destroy (gameObject);
		}
	}

	public void init(string faction)
	{
		if (_trigger == null)
		{
			this._trigger = gameObject.GetComponent<ColliderTrigger>();
		}
		
		this._trigger.onEnemyInZone += this.onEnemyInZone;
		this._trigger.onEnemyOutZone += this.onEnemyOutZone;

		this._trigger.faction = faction;
	}

	private void onEnemyInZone(GameObject enemy)
	{
		DOTEffect effect = enemy.AddComponent <DOTEffect>();
		effect.damagePerSecond = damagePerSecond;

		this.effects.Add(effect);
	}

	private void onEnemyOutZone(GameObject enemy)
	{
		// An enemy can carry DOTEffects from other sources, so the IndexOf check picks one this
		// wall added and stops after removing it.
		var dots = enemy.GetComponents<DOTEffect>();

		foreach (DOTEffect effect in dots)
		{
			if (this.effects.IndexOf(effect) != -1)
			{
				this.effects.Remove(effect);
				Destroy(effect);
				break;
			}
		}
	}
}

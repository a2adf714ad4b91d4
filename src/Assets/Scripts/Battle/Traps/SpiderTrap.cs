/*
 * Grab trap: on a zone change with enemies inside, before activation, it either refuses and plays
 * its destroyed animation, if a Group3 enemy (for any type but tr_pauk_lvl3) or a boss is present,
 * or starts activation. The activated event picks victims, stuns them for two seconds and parents
 * them to the hands object so they follow it; the idle event unparents them, deals 100000 Type1
 * damage to each one not destroyed, then deinits and destroys the trap.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SpiderTrap : Trap {
	
	private bool _isActivated = false;
	
	public GameObject hands;
	
	/// <summary>
	/// Victims grabbed by onActivated and killed in onGotoIdle.
	/// </summary>
	private List<Unit> _units = new List<Unit>();
	
	public override void init (string faction_, TrapLevelData data)
	{
		base.init (faction_, data);
        onActivatedEvent += onActivated;
		onGotoIdleEvent += onGotoIdle;
		
		animator.SetTrigger("Idle");
	}

	protected override void checkEnemies ()
	{
		if(_isActivated) {
			return;
		}
		
		if(_sightTrigger.enemiesInZone.Count > 0) {
            Unit enemy = null;
			
			//находит и удаляем(!) юнитов которых не вытащишь
			for(int i = _sightTrigger.enemiesInZone.Count - 1; i >= 0; i--) {
				GameObject enemyObj = _sightTrigger.enemiesInZone[i];
                enemy = enemyObj.GetComponent<Unit>();
                if ((enemy.charasteristics.group == Unit.Group.Group3 && data.type != "tr_pauk_lvl3") ||
                    enemy.isBoss)
                {
					animator.SetTrigger("Destroyed");
					return;
                }
			}			

			animator.SetTrigger("Activate");
			_isActivated = true;
		}
	}

	void onActivated()
	{
		if(_sightTrigger.enemiesInZone.Count > 0){
			
			if(data.type == "tr_pauk_lvl3") {
				//находим первого дракона
				foreach(GameObject go in _sightTrigger.enemiesInZone) {
					Unit en = go.GetComponent<Unit>();
					if(en.charasteristics.group == Unit.Group.Group3) {
						_units.Add(en);
						break;
					}
				}
			}
			
			// Victim limit by level: lvl1 takes 1, lvl2 takes 2, lvl3 takes 3; an unknown type
			// keeps 1.
			int count = 1;
			
			if(data.type == "tr_pauk_lvl1") {
				count = 1;
			}else if(data.type == "tr_pauk_lvl2") {
				count = 2;
			}else if(data.type == "tr_pauk_lvl3") {
				count = 3;
			}
			
			// This is skipped when lvl3 has already taken a Group3 enemy, so that level holds
			// either one Group3 enemy or up to three enemies from groups 1, 2 and 4.
			if(_units.Count == 0) {
				
				foreach(GameObject go in _sightTrigger.enemiesInZone) {
					Unit en = go.GetComponent<Unit>();				
					
					if(_units.Count < count) {
						if(en.charasteristics.group == Unit.Group.Group1 ||
							en.charasteristics.group == Unit.Group.Group2 ||
							en.charasteristics.group == Unit.Group.Group4) {
							_units.Add(en);
						}
					}else {
						break;
					}
				}
			}
			
			//устанавливаем юнитам эффект
			foreach(Unit u in _units) {
				StunEffect eff = u.gameObject.AddComponent<StunEffect>();
				eff.duration = 2.0f;
				u.gameObject.transform.parent = hands.transform;
			}		
			
			playRandomUseSound();
		}
	}

	void onGotoIdle()
	{
		//Kill and remove
		foreach(Unit u in _units) {			
			if(u != null) {
				u.gameObject.transform.parent = null;
				u.makeDamage(100000, Unit.DamageType.Type1, false,
					Unit.AttackerType.Trap, data.type);				
			}
		}
		
		deinit();
		Destroy(this.gameObject);
	}
}

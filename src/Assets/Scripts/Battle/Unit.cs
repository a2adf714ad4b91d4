/*
 * Battle unit component that holds a unit's skills, watches its optional melee, sight and aura
 * zones, moves it, takes damage and handles its death. Awake gathers the skill components and
 * finds the child zone triggers. init(faction, ai) must run after that, because it gives those
 * triggers the faction, subscribes the relay methods that raise this unit's public delegates, and
 * fetches the PlayMaker FSM that isMoving and moveTowards depend on. Damage passes down through
 * the makeDamage overloads to a hit point change and records the last attacker. kill reads that
 * attacker to report achievements, and destroy releases the triggers before the GameObject is
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;

public class Unit : BaseUnit {
	
	public enum DamageType {
		Type1,
		Type2,
		Type3
	}
	
	public enum Group {
		Group1,
		Group2,
		Group3,
		Group4,
		Group5
	}

	public enum AttackerType {
		None,
		King,
		Hero,
		Monster,
		Turret,
		Trap
	}

	public enum FacingDirection {
		TR,
		TL,
		BR,
		BL
	};
 
	/// <summary>
	/// Filled in Awake: active skills get start(this) and are ticked every frame by Update; passive
	/// skills are only stored.
	/// </summary>
	[HideInInspector]
	public List<UnitActiveSkill> activeSkills = new List<UnitActiveSkill>();
	[HideInInspector]
	public List<UnitPassiveSkill> passiveSkills = new List<UnitPassiveSkill>();
	
	/// <summary>
	/// Holds every UnitSkill found in Awake, active or passive, so getSkill and isUnlocked can
	/// search all types at once.
	/// </summary>
	private List<UnitSkill> _skills = new List<UnitSkill>();

	/// <summary>
	/// The enemy, ally and tower delegates are raised by the private relay methods further down,
	/// which init subscribes to the zone triggers; a null delegate is simply not called.
	/// </summary>
	public delegate void onEnemyInMeleeHandler(GameObject enemy);
	public onEnemyInMeleeHandler onEnemyInMelee;
	
	public delegate void onEnemyOutMeleeHandler(GameObject enemy);
	public onEnemyOutMeleeHandler onEnemyOutMelee;
	
	public delegate void onEnemyInSightHandler(GameObject enemy);
	public onEnemyInSightHandler onEnemyInSight;
	
	public delegate void onEnemyOutSightHandler(GameObject enemy);
	public onEnemyOutSightHandler onEnemyOutSight;

	public delegate void onEnemyInAuraHandler(GameObject enemy);
	public onEnemyInAuraHandler onEnemyInAura;
	
	public delegate void onEnemyOutAuraHandler(GameObject enemy);
	public onEnemyOutAuraHandler onEnemyOutAura;

	public delegate void onAllyInAuraHandler(GameObject ally);
	public onAllyInAuraHandler onAllyInAura;
	
	public delegate void onAllyOutAuraHandler(GameObject ally);
	public onAllyOutAuraHandler onAllyOutAura;

	public delegate void onAllyInMeleeHandler(GameObject ally);
	public onAllyInMeleeHandler onAllyInMelee;
	
	public delegate void onAllyOutMeleeHandler(GameObject ally);
	public onAllyOutMeleeHandler onAllyOutMelee;

	public delegate void onAllyInSightHandler(GameObject ally);
	public onAllyInSightHandler onAllyInSight;
	
	public delegate void onAllyOutSightHandler(GameObject ally);
	public onAllyOutSightHandler onAllyOutSight;

	public delegate void onTowerInSightHandler(GameObject tower);
	public onTowerInSightHandler onTowerInSight;
	
	public delegate void onTowerOutSightHandler(GameObject tower);
	public onTowerOutSightHandler onTowerOutSight;
	
	/// <summary>
	/// Each trigger stays null when the matching child object ("meleeArea", "sightArea",
	/// "auraArea") is absent, so every query below checks for null and returns false, null or an
	/// empty list.
	/// </summary>
	protected ColliderTrigger _meleeTrigger;
	protected ColliderTrigger _sightTrigger;
	private ColliderTrigger _auraTrigger;

	public bool onDeadEffect = false;
	
	public delegate void onNormalHPDelegate();
	public onNormalHPDelegate onNormHP;

	public delegate void onDamagedDelegate();
	public onDamagedDelegate onDamaged;

	public delegate void onMeleeDamagedByUnitDelegate(Unit damager, int damage);
	public onMeleeDamagedByUnitDelegate onMeleeDamagedByUnit;

	public delegate void onAnimationEventDelegate();
	public onAnimationEventDelegate onAnimationEvent;
	
	public delegate void onMeleeAttackedDelegate(GameObject e);
	public onMeleeAttackedDelegate onMeleeAttacked;

    public delegate void onSkillPreparedDelegate(UnitActiveSkill skill);
    public onSkillPreparedDelegate onSkillPrepared;

    public delegate void onCommanderKilledDelegate(GameObject e);
    public onCommanderKilledDelegate onCommanderKilled;

    public List<GameObject> blurs;

    public List<AudioClip> soundsOnDeath;

	[HideInInspector]
	public UnitCharacteristics charasteristics;
	[HideInInspector]
	public bool skillActivated = false;
	[HideInInspector]
	public AIController ai;
	[HideInInspector]
	public bool isStunned = false;
	[HideInInspector]
	public BaseUnitView view;

    public BugPropertyPic  propertyPic1;
    public BugPropertyPic  propertyPic2;
    public BugPropertyPic  propertyPic3;

	/// <summary>
	/// Set by moveTowards before prognosePosition reads it; prognosePosition only uses it while the
	/// FSM reports a moving state.
	/// </summary>
	private Vector3 _lastTargetPos;
	protected bool _isVisible = true;
	/// <summary>
	/// Updated only when a hit deals more than zero damage, so kill credits the last attacker that
	/// actually hurt the unit.
	/// </summary>
	private AttackerType _lastAttacker = AttackerType.None;
	private string _lastAttackerName;

	/// <summary>
	/// facingDir chooses between the top and bottom animation triggers, while facingRight tracks
	/// the horizontal mirroring of the view; the two are updated separately.
	/// </summary>
	protected FacingDirection facingDir = FacingDirection.TR;
	protected bool facingRight;
	protected PlayMakerFSM _fsm;
	
	/// <summary>
	/// Needs Awake to have run first so the triggers are already found. Each call adds the relay
	/// handlers again, so calling it twice would raise every zone event twice.
	/// </summary>
	public void init(string faction_, AIController ai_) {
		init(faction_);
		ai = ai_;
		
		_fsm = GetComponent<PlayMakerFSM>();
		_fsm.enabled = true;
		
		// The faction is set on each trigger before subscribing, so the trigger can sort entering
		// objects into allies and enemies.
		if(_meleeTrigger != null) {
			_meleeTrigger.faction = faction;
			_meleeTrigger.onAllyInZone += allyInMelee;
			_meleeTrigger.onEnemyInZone += enemyInMelee;
			_meleeTrigger.onAllyOutZone += allyOutMelee;
			_meleeTrigger.onEnemyOutZone += enemyOutMelee;
		}
		
		if(_sightTrigger != null) {
			_sightTrigger.faction = faction;
			_sightTrigger.onAllyInZone += allyInSight;
			_sightTrigger.onEnemyInZone += enemyInSight;
			_sightTrigger.onAllyOutZone += allyOutSight;
			_sightTrigger.onEnemyOutZone += enemyOutSight;
			_sightTrigger.onTowerInZone += towerInSight;
			_sightTrigger.onTowerOutZone += towerOutSight;
		}

		if(_auraTrigger != null) {
			_auraTrigger.faction = faction;
			_auraTrigger.onAllyInZone += allyInAura;
			_auraTrigger.onEnemyInZone += enemyInAura;
			_auraTrigger.onAllyOutZone += allyOutAura;
			_auraTrigger.onEnemyOutZone += enemyOutAura;
		}
		
		// These exact object names notify the battle UI; kill reports the same name groups to the
		// matching killed callbacks.
		if(name == "pers_s_la1" || name == "pers_n_lb1") {
			BattleUI.instance.fly1Spawned();
		} else if(name == "pers_n_la1" || name == "pers_n_la2" || name == "pers_n_la3") {
			BattleUI.instance.fly2Spawned();
		}
    }

	/// <summary>
	/// Runs before init, which relies on the triggers found here.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
	    view = GetComponentInChildren<BaseUnitView>();
	    charasteristics = GetComponent<UnitCharacteristics>();
		
		UnitSkill[] skills = GetComponents<UnitSkill>();
		foreach(UnitSkill s in skills) {
			// A skill that is neither active nor passive is still added to _skills below, so
			// getSkill can find it.
			UnitActiveSkill aSkill = s as UnitActiveSkill;
			if(aSkill != null) {
				aSkill.start(this);
				activeSkills.Add(aSkill);
			} else {
				UnitPassiveSkill passSkill = s as UnitPassiveSkill;
				if(passSkill != null) {
					passiveSkills.Add(passSkill);
				}
			}
			_skills.Add(s);
		}

		Transform meleeArea = transform.FindChild("meleeArea");
		if(meleeArea != null) {
			_meleeTrigger = meleeArea.GetComponent<ColliderTrigger>();
		}
		
		Transform sightArea = transform.FindChild("sightArea");
		if(sightArea != null) {
			_sightTrigger = sightArea.GetComponent<ColliderTrigger>();
		}

		Transform auraArea = transform.FindChild("auraArea");
		if(auraArea != null) {
			_auraTrigger = auraArea.GetComponent<ColliderTrigger>();
		}
	}

	// Update is called once per frame
	void Update () {
		// Only active skills are updated each frame; passive skills have no per-frame step here.
		foreach(UnitActiveSkill skill in activeSkills) {
			skill.update();
		}
	}

	public bool moveTowards(Vector3 pos) {
		return moveTowards(pos, true);
	}

	public bool moveTowards(Vector3 pos, bool playMovingAnim) {
		return moveTowards(pos, playMovingAnim, "MoveT", "MoveB");
	}

	/// <summary>
	/// Advances the unit by one frame toward pos and returns whether the AI counts it as near the
	/// target. The target is stored before prognosePosition, which reads it to predict the position
	/// after Time.deltaTime. The prediction is then mapped through BaseGameSettings.gamePosition,
	/// and flip and facing are checked against that point before the transform moves there.
	/// </summary>
	public bool moveTowards(Vector3 pos, bool playMovingAnim, string animT, string animB) {
		ai.checkSpeed();

		_lastTargetPos = pos;
		Vector3 checkPos = prognosePosition(Time.deltaTime);

		checkPos = BaseGameSettings.gamePosition(checkPos);

		checkFlip(checkPos);

		if(playMovingAnim) {
			checkMovingSide(checkPos, animT, animB);
		}

		transform.position = checkPos;

		return ai.isNearbyTarget(transform.position, pos);
	}

	/// <summary>
	/// Returns the current position whenever the FSM is not in a moving state, so a stopped unit
	/// does not drift toward its last target.
	/// </summary>
	public Vector3 prognosePosition(float t) {
		if(!isMoving()) {
			return transform.position;
		} else {
			return BaseGameSettings.prognoseUnitMove(transform.position, _lastTargetPos,
			                                         t, charasteristics.stats.__movingSpeed);
		}
	}

	/// <summary>
	/// The comparison uses the target's x only; when target.x equals the current x, the facing is
	/// left unchanged.
	/// </summary>
	public void checkFlip(Vector3 target) {
		if(target.x < transform.position.x && facingRight) {
			flip();
		} else if(target.x > transform.position.x && !facingRight) {
			flip();
		}
	}

	/// <summary>
	/// Mirrors only the view child by negating its x scale; the unit's own transform is not scaled.
	/// </summary>
	private void flip() {
		facingRight = !facingRight;
		Vector3 theScale = view.transform.localScale;
		theScale.x *= -1;
		view.transform.localScale = theScale;
	}

	private void checkMovingSide(Vector3 target, string animT, string animB) {
		checkTargetSide(target);
		setAnimTriggerBySide(animT, animB);
	}
	
	/// <summary>
	/// Picks the quadrant from the offset, with dx of zero counting as left and dy of zero as top.
	/// For example dx = -3, dy = 2 gives TL, and dx = 4, dy = -1 gives BR. A zero offset would fall
	/// into TL, but the guard below keeps the old direction in that case.
	/// </summary>
	public void checkTargetSide(Vector3 target) {
		float dx = target.x - transform.position.x;
		float dy = target.y - transform.position.y;

		FacingDirection newDir = FacingDirection.TR;
		if(dx > 0f && dy >= 0f) {
			newDir = FacingDirection.TR;
		} else if(dx <= 0f && dy >= 0f) {
			newDir = FacingDirection.TL;
		} else if(dx > 0f && dy < 0f) {
			newDir = FacingDirection.BR;
		} else if(dx <= 0f && dy < 0f) {
			newDir = FacingDirection.BL;
		}

		if(newDir != facingDir) {
			if(dx != 0 || dy != 0) {
				setSide(newDir);
			}
		}
	}

	private void setSide(FacingDirection fd) {
		facingDir = fd;
	}
	
	/// <summary>
	/// TR and TL fire topTrigger, while BR and BL fire bottomTrigger; moveTowards and
	/// setDeathTrigger both pick their animation this way.
	/// </summary>
	public void setAnimTriggerBySide(string topTrigger, string bottomTrigger) {
		if(facingDir == FacingDirection.TR || facingDir == FacingDirection.TL) {
			view.setTrigger(topTrigger);
		} else if(facingDir == FacingDirection.BR || facingDir == FacingDirection.BL) {
			view.setTrigger(bottomTrigger);
		}
	}
	
	public void setDeathTrigger() {
		setAnimTriggerBySide("DieT", "DieB");
	}

	/// <summary>
	/// onMeleeAttacked fires before the damage is applied, even when defence reduces the hit to
	/// zero. onMeleeDamagedByUnit fires only when damage was dealt. Melee hits always use
	/// DamageType.Type1 and are never splash.
	/// </summary>
	public void meleeDamage(Unit attacker, int value) {
		if(onMeleeAttacked != null) {
			onMeleeAttacked(attacker.gameObject);
		}
		
		int damageClear = makeDamage(value, DamageType.Type1, false, attacker.getAttackerType(), attacker.getType());
		if(damageClear != 0 && onMeleeDamagedByUnit != null) {
			onMeleeDamagedByUnit(attacker, damageClear);
		}
	}
	
	/// <summary>
	/// Turret hits go through the piercing overload, which passes the turret's getPiercingMod() as
	/// the share of defence to ignore. The last attacker is recorded only when damage landed. A
	/// turret whose thereAnt is false clears the battle's onlyAnts achievement flag.
	/// </summary>
	public void makeDamage(Turret damager, bool isSplash) {
		int clearDamage = 0;
		if(!isSplash) {
			clearDamage = makeDamage(damager.chars.singleDamage, damager.chars.singleDamageType, damager.getPiercingMod(), isSplash);
		} else {
			clearDamage = makeDamage(damager.chars.splashDamage, damager.chars.singleDamageType, damager.getPiercingMod(), isSplash);
		}

		if(clearDamage > 0 && damager != null) {
			_lastAttacker = AttackerType.Turret;
			_lastAttackerName = damager.name;
			
			if(!damager.thereAnt) {
				States.State<BattleState>().achievementsInfo.onlyAnts = false;
			}
			AchievementsManager.turretDealDamage(clearDamage);
		}
	}

	/// <summary>
	/// Wraps the plain damage path and records attackerType_ and attackerName_ for kill. It reports
	/// dealt damage to achievements for King, Turret and Hero attackers only; Hero damage goes to
	/// fenceDealDamage. Monster, Trap and None attackers send no damage achievement.
	/// </summary>
	public int makeDamage(int damage, DamageType type, bool isSplash, AttackerType attackerType_, string attackerName_) {
		int clearDamage = makeDamage(damage, type, isSplash);

		if(clearDamage > 0) {
			_lastAttacker = attackerType_;
			_lastAttackerName = attackerName_;

			if(_lastAttacker == AttackerType.King) {
				AchievementsManager.kingDealDamage(clearDamage);
			} else if(_lastAttacker == AttackerType.Turret) {
				AchievementsManager.turretDealDamage(clearDamage);
			} else if(_lastAttacker == AttackerType.Hero) {
				AchievementsManager.fenceDealDamage(clearDamage);
			}
		}

		return clearDamage;
	}

	/// <summary>
	/// Calls the piercing overload with damageIgnored 0, so full defence always applies.
	/// </summary>
	public int makeDamage(int damage, DamageType type, bool isSplash) {
		return makeDamage(damage, type, 0f, isSplash);
	}
	
	/// <summary>
	/// Divides damage by the unit's defence for this type and floors the result. Defence is clamped
	/// to at least 0.01, so zero defence multiplies damage by 100, and defence below 1 raises
	/// damage. Piercing only reduces the part of defence above 1: defence 2 with damageIgnored 0.5
	/// becomes 1 + 1 × 0.5 = 1.5, so 30 damage gives floor(30 / 1.5) = 20.
	/// </summary>
	private int makeDamage(int damage, DamageType type, float damageIgnored, bool isSplash) {
		float defenceValue = charasteristics.getDefence(type);
		if(defenceValue < 0.01f) {
			defenceValue = 0.01f;
		}
		if(defenceValue > 1f && damageIgnored != 0f) {
			defenceValue = 1f + (defenceValue - 1f) * (1f - damageIgnored);
		}

		int damageMaked = Mathf.FloorToInt(damage / defenceValue);
		
		// A hit that floors to zero or less returns early, with no damage text and no hit point
		// change.
		if(damageMaked <= 0) {
			return 0;
		}

        BattleUI.instance.battleSFXManager.playDamageTextFX(gameObject.transform, type, isSplash, damageMaked);

		int clearDamage = makeDamage(damageMaked);
		
		return clearDamage;
	}
	
	/// <summary>
	/// Returns 0 without changing anything if the unit is already at zero hit points or the value
	/// is not positive. Otherwise it negates the value changeHitPoints returns for the negative
	/// change and gives it back as the damage dealt. onNoHP fires only when this hit leaves hit
	/// points at zero or below, and onDamaged fires on every hit that gets this far.
	/// </summary>
	protected virtual int makeDamage(int value) {
		if(charasteristics.hitPoints <= 0 || value <= 0) {
			return 0;
		}

		int clearDamage = -charasteristics.changeHitPoints(-value);
		
		if(charasteristics.hitPoints <= 0 && onNoHP != null) {
			onNoHP();
		}
		
		if(onDamaged != null) {
			onDamaged();
		}

		return clearDamage;
	}
	
	/// <summary>
	/// A dead unit cannot be healed and gets 0; otherwise the method returns whatever
	/// changeHitPoints reports for the positive change.
	/// </summary>
	public int heal(int value) {
		if(isDead()) {
			return 0;
		}
		return charasteristics.changeHitPoints(value);
	}
	
	private void damageMaked(int damage) {
		if(damage <= 0) {
		} else {
			
		}
	}

	public bool isUnlocked(UnitSkill.Type type) {
		UnitSkill skill = getSkill(type);
		if(skill == null) {
			return false;
		}
		return skill.isUnlocked;
	}
	
	/// <summary>
	/// Searches _skills, so it finds both active and passive skills, and returns the first one of
	/// the given type or null.
	/// </summary>
	public UnitSkill getSkill(UnitSkill.Type type) {
		UnitSkill skill = _skills.Find(s => s.type == type);
		return skill;
	}
	
	public UnitActiveSkill getActiveSkill(UnitSkill.Type type) {
		UnitActiveSkill skill = activeSkills.Find(s => s.type == type);
		return skill;
	}
	
	/// <summary>
	/// Searches the GameObject's UnitPassiveSkill components each time instead of the passiveSkills
	/// list.
	/// </summary>
	public UnitPassiveSkill getPassiveSkill(UnitSkill.Type type) {
		UnitPassiveSkill[] skills = GetComponents<UnitPassiveSkill>();
		UnitPassiveSkill skill = System.Array.Find<UnitPassiveSkill>(skills, s => s.type == type);
		return skill;
	}
	
	/// <summary>
	/// Returns false for null objects, objects without a Unit, and dead units, even when they are
	/// still in the zone list.
	/// </summary>
	private bool checkUnitInList(GameObject unit, List<GameObject> unitList, bool ignoreMeleeSlots) {
		Unit uvalue = (unit == null) ? null : unit.GetComponent<Unit>();
		if(uvalue == null || uvalue.isDead()) {
			return false;
		}
		
		return unitList.IndexOf(unit) != -1;
	}
	
	private GameObject getLeftUnitFromList(List<GameObject> unitList, List<GameObject> exclude, bool ignoreMeleeSlots) {
		return ai.getLeftUnitFromList(unitList, exclude, ignoreMeleeSlots);
	}

	/// <summary>
	/// Builds a list of live units and picks one with Random.Range, whose integer upper bound is
	/// exclusive; for three candidates the index is 0, 1 or 2. Returns null when no live unit is
	/// left.
	/// </summary>
	private GameObject getRandomUnitFromList(List<GameObject> unitList) {
		List<GameObject> list = new List<GameObject>();
		foreach(GameObject enemy in unitList) {
			Unit uvalue = enemy.GetComponent<Unit>();
			if(uvalue == null) {
				Debug.LogWarning("Component Unit not exist on " + enemy.name);
				continue;
			}
			if(!uvalue.isDead()) {
				list.Add(enemy);
			}
		}
		
		if(list.Count == 0) {
			return null;
		}
		
		return list[Random.Range(0, list.Count)];
	}

	public bool isEnemyInMelee(GameObject enemy, bool ignoreMeleeSlots) {
		if(_meleeTrigger == null) {
			return false;
		}
		return checkUnitInList(enemy, _meleeTrigger.enemiesInZone, ignoreMeleeSlots);
	}

	public bool isEnemyInSight(GameObject enemy, bool ignoreMeleeSlots) {
		if(_sightTrigger == null) {
			return false;
		}
		return checkUnitInList(enemy, _sightTrigger.enemiesInZone, ignoreMeleeSlots);
	}

	public bool isEnemyInAura(GameObject enemy) {
		if(_auraTrigger == null) {
			return false;
		}
		return checkUnitInList(enemy, _auraTrigger.enemiesInZone, true);
	}

	public bool isAllyInMelee(GameObject ally) {
		if(_meleeTrigger == null) {
			return false;
		}
		return checkUnitInList(ally, _meleeTrigger.alliesInZone, true);
	}

	public bool isAllyInSight(GameObject ally) {
		if(_sightTrigger == null) {
			return false;
		}
		return checkUnitInList(ally, _sightTrigger.alliesInZone, true);
	}

	public bool isAllyInAura(GameObject ally) {
		if(_auraTrigger == null) {
			return false;
		}
		return checkUnitInList(ally, _auraTrigger.alliesInZone, true);
	}

	public GameObject getRandomEnemyInMelee() {
		if(_meleeTrigger == null) {
			return null;
		}
		return getRandomUnitFromList(_meleeTrigger.enemiesInZone);
	}
	
	public GameObject getRandomEnemyInSight() {
		if(_sightTrigger == null) {
			return null;
		}
		return getRandomUnitFromList(_sightTrigger.enemiesInZone);
	}

	public GameObject getEnemyForMeleeAttack() {
		if(_meleeTrigger == null) {
			return null;
		}
		return ai.getUnitForMeleeAttack(_meleeTrigger.enemiesInZone, null);
	}

	public GameObject getLeftEnemyInMelee(bool ignoreMeleeSlots) {
		if(_meleeTrigger == null) {
			return null;
		}
		return getLeftUnitFromList(_meleeTrigger.enemiesInZone, null, ignoreMeleeSlots);
	}
	
	public GameObject getLeftEnemyInSight(List<GameObject> exclude, bool ignoreMeleeSlots) {
		if(_sightTrigger == null) {
			return null;
		}
		return getLeftUnitFromList(_sightTrigger.enemiesInZone, exclude, ignoreMeleeSlots);
	}

	public GameObject getRandomAllyInAura() {
		if(_auraTrigger == null) {
			return null;
		}
		return getRandomUnitFromList(_auraTrigger.alliesInZone);
	}
	
	public GameObject getRandomAllyInSight() {
		if(_sightTrigger == null) {
			return null;
		}
		return getRandomUnitFromList(_sightTrigger.alliesInZone);
	}
	
	/// <summary>
	/// Skips units at full hit points and returns the one with the fewest remaining. For hit points
	/// 5/10, 3/10 and 10/10 it returns the 3/10 unit. Returns null when every unit is at full
	/// health or the list is empty.
	/// </summary>
	private Unit _getWeakestUnitInList(List<GameObject> unitList) {
		if(unitList.Count == 0) {
			return null;
		}
		
		Unit weakest = null;
		foreach(GameObject ally in unitList) {
			Unit uvalue = ally.GetComponent<Unit>();
			if(uvalue.charasteristics.hitPoints == uvalue.charasteristics.maxHitPoints) {
				continue;
			}
			
			if(weakest == null || uvalue.charasteristics.hitPoints < weakest.charasteristics.hitPoints) {
				weakest = uvalue;
			}
		}
		
		return weakest;
	}
	
	/// <summary>
	/// Returns the first dead unit in list order, or null.
	/// </summary>
	private Unit _getDeadUnitInList(List<GameObject> unitList) {
		if(unitList.Count == 0) {
			return null;
		}
		
		foreach(GameObject ally in unitList) {
			Unit uvalue = ally.GetComponent<Unit>();
			if(uvalue.isDead()) {
				return uvalue;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Null entries are logged as errors with the current state and skipped; dead units are left
	/// out.
	/// </summary>
	private List<Unit> _getAllLiveUnitsFromList(List<GameObject> unitList) {
		List<Unit> units = new List<Unit>();
		foreach(GameObject u in unitList) {
			if(u != null) {
				Unit uvalue = u.GetComponent<Unit>();
				if(!uvalue.isDead()) {
					units.Add(uvalue);
				}
			} else {
				Debug.LogError("Cannot get live unit from list. Curret state is : " + States.Current.ToString());
			}
		}
		
		return units;
	}

	public Unit getWeakesAllyInMelee() {
		if(_meleeTrigger == null) {
			return null;
		}
		
		return _getWeakestUnitInList(_meleeTrigger.alliesInZone);
	}
	
	public Unit getDeadAllyInMelee() {
		if(_meleeTrigger == null) {
			return null;
		}

		return _getDeadUnitInList(_meleeTrigger.deadAlliesInZone);
	}
	
	public List<Unit> getEnemiesInMelee() {
		if(_meleeTrigger == null) {
			return new List<Unit>();
		}
		
		return _getAllLiveUnitsFromList(_meleeTrigger.enemiesInZone);
	}

	public List<Unit> getEnemiesInAura() {
		if(_auraTrigger == null) {
			return new List<Unit>();
		}
		
		return _getAllLiveUnitsFromList(_auraTrigger.enemiesInZone);
	}

	public List<Unit> getEnemiesInSight() {
		if(_sightTrigger == null) {
			return new List<Unit>();
		}
		
		return _getAllLiveUnitsFromList(_sightTrigger.enemiesInZone);
	}

	public Unit getDeadAllyInSight() {
		if(_sightTrigger == null) {
			return null;
		}

		return _getDeadUnitInList(_sightTrigger.deadAlliesInZone);
	}
	
	public Unit getWeakesAllyInSight() {
		if(_sightTrigger == null) {
			return null;
		}
		
		return _getWeakestUnitInList(_sightTrigger.alliesInZone);
	}

	private void towerInSight(GameObject tower) {
		if(onTowerInSight != null) {
			onTowerInSight(tower);
		}
	}
	
	private void towerOutSight(GameObject tower) {
		if(onTowerOutSight != null) {
			onTowerOutSight(tower);
		}
	}
	
	private void allyInMelee(GameObject ally) {
		if(onAllyInMelee != null) {
			onAllyInMelee(ally);
		}
	}

	private void allyOutMelee(GameObject ally) {
		if(onAllyOutMelee != null) {
			onAllyOutMelee(ally);
		}
	}

	private void allyInAura(GameObject ally) {
		if(onAllyInAura != null) {
			onAllyInAura(ally);
		}
	}

	private void allyOutAura(GameObject ally) {
		if(onAllyOutAura != null) {
			onAllyOutAura(ally);
		}
	}

	private void allyInSight(GameObject ally) {
		if(onAllyInSight != null) {
			onAllyInSight(ally);
		}
	}

	public void allyOutSight(GameObject ally) {
		if(onAllyOutSight != null) {
			onAllyOutSight(ally);
		}
	}
	
	private void enemyInMelee(GameObject enemy){
		if(onEnemyInMelee != null) {
			onEnemyInMelee(enemy);
		}
	}

	private void enemyOutMelee(GameObject enemy) {
		if(onEnemyOutMelee != null) {
			onEnemyOutMelee(enemy);
		}
	}
	
	private void enemyInSight(GameObject enemy){
		if(onEnemyInSight != null) {
			onEnemyInSight(enemy);
		}
	}
	
	private void enemyOutSight(GameObject enemy){
		if(onEnemyOutSight != null) {
			onEnemyOutSight(enemy);
		}
	}

	private void enemyInAura(GameObject enemy){
		if(onEnemyInAura != null) {
			onEnemyInAura(enemy);
		}
	}

	private void enemyOutAura(GameObject enemy){
		if(onEnemyOutAura != null) {
			onEnemyOutAura(enemy);
		}
	}

	/// <summary>
	/// Unlike the queries above, these three getters do not check whether the trigger exists, and
	/// they hand back the trigger's own list.
	/// </summary>
	public List<GameObject> getAlliesInMelee() {
		return _meleeTrigger.alliesInZone;
	}

	public List<GameObject> getAlliesInAura() {
		return _auraTrigger.alliesInZone;
	}

	public List<GameObject> getAlliesInSight() {
		return _sightTrigger.alliesInZone;
	}
	
	/// <summary>
	/// Loot and the enemyKilled achievement apply only to units whose faction is not "Hero". _dead
	/// is set before the achievement dispatch and before onKilled, so listeners already see the
	/// unit as dead. The credited kill comes from _lastAttacker, which the last damaging hit set.
	/// </summary>
	public void kill() {
		if(faction != "Hero") {
			States.State<BattleState>().changeGears(charasteristics.loot);
			States.State<BattleState>().earnGears(charasteristics.loot);
			
			AchievementsManager.enemyKilled(getType());
		}

		if(soundsOnDeath != null && soundsOnDeath.Count > 0) {
			BattleUI.instance.playSound(soundsOnDeath[Random.Range(0, soundsOnDeath.Count)]);
		}

		BattleUI.instance.battleSFXManager.playGearsTrailFX(gameObject.transform, charasteristics.loot);
		if(onDeadEffect) {
			BattleUI.instance.battleSFXManager.showGearsExplosion(gameObject.transform);
		}

		if(name == "pers_s_la1" || name == "pers_n_lb1") {
			BattleUI.instance.fly1Killed();
		} else if(name == "pers_n_la1" || name == "pers_n_la2" || name == "pers_n_la3") {
			BattleUI.instance.fly2Killed();
		}

		_dead = true;

		if(_lastAttacker == AttackerType.Hero) {
			AchievementsManager.fenceKillsUnit();
		} else if(_lastAttacker == AttackerType.King) {
			BattleState state = States.State<BattleState>();
			
			// The king's running kill count is kept in the battle state and the new total is
			// passed to the achievement check.
			state.achievementsInfo.unitsKilledByKing++;
			AchievementsManager.kingKillsUnit(state.achievementsInfo.unitsKilledByKing);
		} else if(_lastAttacker == AttackerType.Trap) {
			AchievementsManager.trapKillsUnit(_lastAttackerName);
		}
		
		if(onKilled != null) {
			onKilled(gameObject);
		}
	}

	public void resurrect() {
		_dead = false;
		if(onResurrected != null) {
			onResurrected(gameObject);
		}
	}
	
	/// <summary>
	/// Releases the three zone triggers and the unit collider, then raises onDestroyed while the
	/// GameObject still exists, and only then destroys it.
	/// </summary>
	public void destroy() {
		if(_meleeTrigger != null) {
			_meleeTrigger.deinit();
		}
		
		if(_auraTrigger != null) {
			_auraTrigger.deinit();
		}
		
		if(_sightTrigger != null) {
			_sightTrigger.deinit();
		}

		unitCollider.deinit();
		if(onDestroyed != null) {
			onDestroyed(gameObject);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Keeps the given target while it is still a live enemy in melee; otherwise it asks the AI for
	/// a replacement from the melee zone.
	/// </summary>
	public GameObject getRealEnemyInMelee(GameObject value, bool ignoreMeleeSlots) {
		if(value == null || !isEnemyInMelee(value, ignoreMeleeSlots)) {
			return getLeftEnemyInMelee(ignoreMeleeSlots);
		}
		return value;
	}

	public GameObject getRealEnemyInSight(GameObject value, bool ignoreMeleeSlots) {
		return getRealEnemyInSight(value, null, ignoreMeleeSlots);
	}

	/// <summary>
	/// Always passes ignoreMeleeSlots as false, so the melee slot rules apply when picking a target
	/// in sight.
	/// </summary>
	public GameObject getEnemyForMeleeAttackInSight(GameObject value) {
		return getRealEnemyInSight(value, null, false);
	}

	/// <summary>
	/// The default target is replaced when it is null, no longer a live enemy in sight, or listed
	/// in exclude. The replacement comes from the AI and also skips the exclude list.
	/// </summary>
	public GameObject getRealEnemyInSight(GameObject defaultTarget, List<GameObject> exclude, bool ignoreMeleeSlots) {
		if(defaultTarget == null || !isEnemyInSight(defaultTarget, ignoreMeleeSlots) ||
		   (exclude != null && exclude.IndexOf(defaultTarget) != -1)) {
            
			return getLeftEnemyInSight(exclude, ignoreMeleeSlots);
		}
        
		return defaultTarget;
	}

	/// <summary>
	/// The first UnitState action in the FSM's active state decides the answer. A state with no
	/// such action, or with no actions, counts as not moving.
	/// </summary>
	public bool isMoving() {
		
		bool isMoving = false;
		HutongGames.PlayMaker.FsmState currState = _fsm.Fsm.ActiveState;
        
		FsmStateAction[] stateActions = currState.Actions;
		if(stateActions != null) {
			foreach(FsmStateAction action in stateActions) {
				HutongGames.PlayMaker.Actions.UnitState us = action as HutongGames.PlayMaker.Actions.UnitState;
				if(us != null) {
					isMoving = us.isMovingState;
					break;
				}
			}
		}
		
		return isMoving;
	}
	
	public bool isVisible {
		get {
			return _isVisible;
		}
		set {
			_isVisible = value;
		}
	}

	/// <summary>
	/// A unit counts as targetable only while it is alive and its unit collider is enabled.
	/// </summary>
	public bool canBeTargeted() {
		return !_dead && unitCollider.enabled;
	}

	/// <summary>
	/// A King subclass is always reported as King whatever its faction; other units are Hero when
	/// their faction is "Hero" and Monster otherwise.
	/// </summary>
	public AttackerType getAttackerType() {
		return (this is King) ? AttackerType.King : (faction == "Hero" ? AttackerType.Hero : AttackerType.Monster);
	}

	/// <summary>
	/// Returns the GameObject name, which kill and the damage calls pass on as the unit type.
	/// </summary>
	public string getType() {
		return name;
	}

}

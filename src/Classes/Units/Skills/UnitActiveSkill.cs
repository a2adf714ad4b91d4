/*
 * Base for skills driven by the unit's PlayMaker state machine. prepare binds the fsm, the unit
 * and the shared target variable. Subclasses subscribe to unit events and call switchToSkillState
 * or a move helper, which act only when the skill is ready and no state switch is running. update
 * accumulates time and raises onSkillPrepared once the cooldown has passed; reset restarts the
 * cooldown and plays the sound.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[System.Serializable]
public abstract class UnitActiveSkill : UnitSkill
{
	public float cooldown = 3;
	public float animationDuration = 1;
	public string animationTriggerTop = "AttackT";
	public string animationTriggerBottom = "AttackB";
	public int channel = -1;
	public AudioClip soundEffect;

	bool prepared = false;
	float timer = 0;
	
	protected Fsm fsm;
	protected FsmGameObject target;
	
	public abstract bool preUse(GameObject target);
	public abstract bool use(GameObject target, Unit owner);
	
	public void start(Unit unit_)
	{
		unit = unit_;
		// Starting at the full cooldown makes the skill ready right after start.
		timer = modifiedCooldown;
	}
	public void update()
	{
		timer += Time.deltaTime;
		// prepared keeps onSkillPrepared to one call per cooldown; reset clears it.
		if(!prepared)
		{
			if(isReady(this))
			{
				prepared = true;
				if(unit.onSkillPrepared != null) unit.onSkillPrepared(this);
			}
		}
	}
	public static bool isReady(UnitActiveSkill skill)
	{
		// e.g. cooldown 3 with timer 2.9 is not ready, but at 3.0 it is; a locked skill is never
		// ready.
		return skill != null && skill.isUnlocked && skill.timer >= skill.modifiedCooldown;
	}
	public void reset()
	{
		timer = 0;
		prepared = false;
		if(soundEffect != null)
		{
			// Channel -1 plays the sound without a fixed channel.
			if(channel == -1)
			{
				Global.instance.soundManager.playSound(soundEffect);
			}
			else
			{
				Global.instance.soundManager.playSoundOnChannel(channel, soundEffect);
			}
		}
	}

	public virtual void prepare(Fsm fsm_, Unit unit_, FsmGameObject target_)
	{
		fsm = fsm_;
		unit = unit_;
		target = target_;
	}

	public virtual void close()
	{
	}

	protected void switchToSkillState()
	{
		if (!fsm.IsSwitchingState)
		{
			if (isReady(this))
			{
				fsm.MyLog.Log("UnitActiveSkill::apply : " + this.GetType().ToString());
				// The skill is published through the activeSkill fsm variable before UseSkill is
				// sent.
				fsm.Variables.FindFsmObject("activeSkill").Value = this;
				fsm.Event("UseSkill");
				unit.skillActivated = true;
			}
		}
	}

	protected void moveUnitToPoint (GameObject point)
	{
		if (!fsm.IsSwitchingState)
		{
			if(isReady(this))
			{
				Vector2 pos = point.transform.position;
				fsm.MyLog.Log("UnitActiveSkill::moveUnitToPoint : " + pos);
				fsm.GetFsmVector2("targetPoint").Value = pos;
				fsm.Event("MoveToPoint");
				unit.skillActivated = true;
			}
		}
	}
	protected void moveUnitToTarget(GameObject target_)
	{
		if (!fsm.IsSwitchingState)
		{
			if(isReady(this))
			{
				target.Value = target_;
				fsm.MyLog.Log("UnitActiveSkill::moveUnitToTarget : " + target_.name);
				fsm.Event("MoveToTarget");
				unit.skillActivated = true;
			}
		}
	}


	float modifiedCooldown
	{
		get
		{
			return cooldown;
		}
	}

}

/*
 * Runs the cooldown for one trap slot in the battle UI. startCooldown resets the timer and locks
 * dragging. Update advances the timer only while the battle has started. cooldownEnded unlocks
 * dragging, replays the scale tween and plays the recharge sound. speedUpCooldown pushes the same
 * timer forward by a given number of seconds.
 */
using UnityEngine;

public class TrapButton : MonoBehaviour
{
    public UISprite cooldownBar;
    public DragDropTrap dragDrop;
    public AudioClip soundOnRecharge;

    [HideInInspector]
    public TrapLevelData data;
    /// <summary>
    /// Seconds elapsed since startCooldown; the cooldown counts as running while this is below
    /// cooldownTime.
    /// </summary>
    private float time;
    private float cooldownTime;

    private void Start()
    {
    }

    private void Update()
    {
        if (States.State<BattleState>().isBattleStarted())
        {
            increaseTime(Time.deltaTime);
        }
        else
        {
            // A zero step leaves time unchanged, but it still refreshes the bar fill while a
            // cooldown runs.
            increaseTime(0f);
        }
    }

    private void increaseTime(float t)
    {
        // Nothing happens once time reaches cooldownTime, so cooldownEnded fires once per
        // cooldown. With cooldownTime 10 and time 9.5, adding 1 gives 10.5, the fill clamps to 1
        // and the cooldown ends.
        if (time < cooldownTime)
        {
            time += t;
            cooldownBar.fillAmount = Mathf.Clamp01(time / cooldownTime);

            if (time >= cooldownTime)
            {
                cooldownEnded();
            }
        }
    }

    public void setData(TrapLevelData td)
    {
        data = td;
        cooldownBar.gameObject.SetActive(td != null);
        dragDrop.gameObject.SetActive(td != null);
        dragDrop.setData(td);
    }

    public void startCooldown()
    {
        time = 0f;
        // Needs setData to have been called with non-null data first.
        cooldownTime = data.cooldown;
        dragDrop.enabled = false;
        cooldownBar.alpha = 0.5f;
    }

    public void speedUpCooldown(float seconds)
    {
        increaseTime(seconds);
    }

    private void cooldownEnded()
    {
        dragDrop.enabled = true;
        TweenScale sc = GetComponent<TweenScale>();
        sc.enabled = true;
        sc.ResetToBeginning();
        cooldownBar.alpha = 1f;
        BattleUI.instance.playSound(soundOnRecharge);
    }
}

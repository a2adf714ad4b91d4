/*
 * Countdown button for the next wave: show restarts the timer at Global.pauseBetweenWaves, and
 * Update fills the bar and ends the countdown with 0 when time runs out. A click ends it early,
 * passing the fraction of time still left. cooldownEnded disables clicks, fades and scales the
 * button, hides it when scaling finishes, and passes the fraction to BattleState.
 */
using UnityEngine;

public class SpawnWaveButton : MonoBehaviour 
{
    public UISprite cooldownBar;

    private float time;

    private float cooldownTime;

    void Update()
    {
        if (time < cooldownTime)
        {
            time += Time.deltaTime;

            cooldownBar.fillAmount = time / cooldownTime;

            if (time >= cooldownTime)
            {
                cooldownEnded(0);
            }
        }



    }

    void OnClick()
    {
        // For example, with a cooldown of 10 s and a click after 4 s, (10 - 4) / 10 gives 0.6;
        // Clamp01 keeps the result between 0 and 1.
        cooldownEnded(Mathf.Clamp01((cooldownTime - time) / cooldownTime));
    }

    public void show()
    {
        gameObject.SetActive(true);

        collider.enabled = true;

        time = 0;

        cooldownTime = Global.instance.pauseBetweenWaves; 

        TweenAlpha ta1 = GetComponent<TweenAlpha>();
        ta1.enabled = true;

        ta1.PlayReverse();
    }

    public void cooldownEnded(float lastTimePercent)
    {
        collider.enabled = false;

        TweenAlpha ta1 = GetComponent<TweenAlpha>();
        ta1.enabled = true;

        // PlayForward sets the direction, then ResetToBeginning restarts the fade from its start,
        // so it replays even if it already ran.
        ta1.PlayForward();

        ta1.ResetToBeginning();

        TweenScale ts = GetComponent<TweenScale>();
        ts.enabled = true;

        ts.ResetToBeginning();

        EventDelegate.Add(ts.onFinished, hide);

        States.State<BattleState>().onNextWaveClicked(lastTimePercent);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

}

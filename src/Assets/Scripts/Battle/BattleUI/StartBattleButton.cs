/*
 * One-shot start button: show enables clicks and fades it in. A click disables clicks, fades out,
 * hides the button after the scale tween finishes, and starts the battle through
 * onNextWaveClicked(0), with no remaining-time fraction.
 */
using UnityEngine;

public class StartBattleButton : MonoBehaviour 
{

    public void onClick()
    {
        cooldownEnded();
    }

    public void show()
    {
        gameObject.SetActive(true);

        collider.enabled = true;

        TweenAlpha ta1 = GetComponent<TweenAlpha>();
        ta1.enabled = true;

        ta1.PlayReverse();
    }

    private void cooldownEnded()
    {
        collider.enabled = false;

        TweenAlpha ta1 = GetComponent<TweenAlpha>();
        ta1.enabled = true;

        ta1.PlayForward();

        ta1.ResetToBeginning();

        TweenScale ts = GetComponent<TweenScale>();
        ts.enabled = true;

        ts.ResetToBeginning();

        EventDelegate.Add(ts.onFinished, hide);

        States.State<BattleState>().onNextWaveClicked(0);
    }

    private void hide()
    {
        gameObject.SetActive(false);
    }

}

/*
 * Build menu for an empty turret place, with four turret buttons. show works only while
 * BattleState is the current state. It centres the carrier on the place, marks each button as
 * blocked or showing its prefab, follows gear changes to recolour costs, and plays the open
 * tweens. A first click on a button selects it and previews the turret. A second click on the same
 * button queues the build for the end of the scale tween and clears the selection.
 */
using UnityEngine;

public class RadialMenuBuild : RadialMenu
{
    /// <summary>
    /// Button chosen by the first click; null when none is selected.
    /// </summary>
    private RadialMenuTurretButton _currentButton;
    public RadialMenuTurretButton b1;
    public RadialMenuTurretButton b2;
    public RadialMenuTurretButton b3;
    public RadialMenuTurretButton b4;
    public GameObject turretPrefab1;
    public GameObject turretPrefab2;
    public GameObject turretPrefab3;
    public GameObject turretPrefab4;
    /// <summary>
    /// Place the menu was opened for; hide clears it.
    /// </summary>
    private TurretPlace _place;

    public void show(TurretPlace place_)
    {
        // Ignores the call unless BattleState is the current state.
        if (States.State<BattleState>() != States.Current)
        {
            return;
        }

        show();
        _place = place_;
        carrier.transform.position = _place.radialMenuCenter.transform.position;
        updateBounds();
        gameObject.SetActive(true);
        BattleState bs = States.State<BattleState>();

        // Each button is either blocked, with its collider off, or set to its prefab with a price
        // and a cost colour.
        if (!bs.turretAllowed(b1.type))
        {
            b1.showBlock();
        }
        else
        {
            b1.showTurret(turretPrefab1);
        }

        if (!bs.turretAllowed(b2.type))
        {
            b2.showBlock();
        }
        else
        {
            b2.showTurret(turretPrefab2);
        }

        if (!bs.turretAllowed(b3.type))
        {
            b3.showBlock();
        }
        else
        {
            b3.showTurret(turretPrefab3);
        }

        if (!bs.turretAllowed(b4.type))
        {
            b4.showBlock();
        }
        else
        {
            b4.showTurret(turretPrefab4);
        }

        // Paired with the unsubscribe in hide; calling show twice without a hide in between would
        // add the handler twice.
        States.State<BattleState>().onGearsChanged += onGearsChanged;
        TweenScale scale = carrier.GetComponent<TweenScale>();
        // Removes callbacks left on the tween from an earlier open or close, such as the
        // deactivation queued by hide.
        scale.onFinished.Clear();

        // The battle tutorial is told the build menu opened only at difficulty level 0, and only
        // if the tutorial is active when the tween ends.
        if (States.State<BattleState>().difficultyLevel == 0)
        {
            EventDelegate.Callback c = delegate()
            {
                if (Global.instance.playerManager.tutorial.tutorIsActive)
                {
                    BattleUI.instance.battleTutorial.onBuildMenuShow();
                }
            };

            EventDelegate.Add(scale.onFinished, c, true);
        }

        // Play, reset and play again restarts the tween from its beginning in the forward
        // direction, wherever it was before.
        scale.PlayForward();
        scale.ResetToBeginning();
        scale.PlayForward();
        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.PlayForward();
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    public void hide()
    {
        base.hide();
        States.State<BattleState>().onGearsChanged -= onGearsChanged;
        BattleUI.instance.hideTurretExample();
        _currentButton = null;
        _place = null;

        // An inactive menu skips the close tweens, so no deactivation callback is queued either.
        if (!gameObject.activeSelf)
        {
            return;
        }

        TweenScale scale = carrier.GetComponent<TweenScale>();

        EventDelegate.Callback onDone = delegate()
        {
            gameObject.SetActive(false);
        };

        // One-shot callback that deactivates the menu when the close tween ends.
        EventDelegate.Add(scale.onFinished, onDone, true);
        scale.PlayReverse();
        scale.ResetToBeginning();
        scale.PlayReverse();
        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.PlayReverse();
        ta.ResetToBeginning();
        ta.PlayReverse();
        hideTurretInfo();
    }

    private void onGearsChanged()
    {
        b1.updateCost();
        b2.updateCost();
        b3.updateCost();
        b4.updateCost();
    }

    private void buttonClicked(RadialMenuTurretButton b)
    {
        if (!_isActive)
        {
            return;
        }

        // Maps the clicked button to its prefab; any button other than b1 to b3 falls through to
        // turretPrefab4.
        GameObject template = b == b1
            ? turretPrefab1
            : b == b2 ? turretPrefab2 : b == b3 ? turretPrefab3 : turretPrefab4;

        // Puts the previously selected button back to its turret icon and removes its preview
        // before handling the new click.
        if (_currentButton != null)
        {
            GameObject prefab = _currentButton == b1
                ? turretPrefab1
                : _currentButton == b2 ? turretPrefab2 : _currentButton == b3 ? turretPrefab3 : turretPrefab4;
            _currentButton.showTurret(prefab);
            BattleUI.instance.hideTurretExample();
        }

        if (_currentButton != b)
        {
            // Selecting a button needs enough gears for its cost; otherwise the UIPlayTween on
            // this object plays and nothing is selected.
            if (States.State<BattleState>().checkGears(b.getCost()))
            {
                _currentButton = b;
                _currentButton.showOk();
                showTurretInfo(null, template);
                BattleUI.instance.showTurretExample(template);
            }
            else
            {
                UIPlayTween pt = GetComponent<UIPlayTween>();
                pt.Play(true);
            }
        }
        else
        {
            // A second click on the selected button queues buildTurret as a one-shot callback on
            // the scale tween's finish. The place is read into a local so the callback still has
            // it after hide sets _place to null.
            if (States.State<BattleState>().checkGears(b.getCost()))
            {
                TurretPlace tempPlace = _place;
                TweenScale scale = carrier.GetComponent<TweenScale>();
                // Clearing first leaves the build as the only callback until hide adds its own.
                scale.onFinished.Clear();

                EventDelegate.Callback onDone = delegate()
                {
                    States.State<BattleState>().buildTurret(tempPlace, template);
                };

                EventDelegate.Add(scale.onFinished, onDone, true);
            }

            BattleUI.instance.clearTurretPlaceSelection();
        }
    }

    /// <summary>
    /// Click hooks, one for each of the four slots.
    /// </summary>
    public void onB1Click()
    {
        buttonClicked(b1);
    }

    public void onB2Click()
    {
        buttonClicked(b2);
    }

    public void onB3Click()
    {
        buttonClicked(b3);
    }

    public void onB4Click()
    {
        buttonClicked(b4);
    }
}

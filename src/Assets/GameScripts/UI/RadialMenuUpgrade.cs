/*
 * Menu for a built turret with a single upgrade path, a sell button and an ant button. show
 * centres the carrier on the turret's place. It hides the upgrade button when there is no next
 * prefab, and otherwise shows it blocked or priced. It shows the ant button only for a turret
 * holding an ant, sets the sell price and plays the open tweens. The upgrade and sell buttons each
 * need two clicks: the first selects or arms, and the second acts. hide unsubscribes from gear
 * changes and closes the menu with the reverse tweens.
 */
using UnityEngine;

public class RadialMenuUpgrade : RadialMenu
{
    public RadialMenuTurretButton bUpgrade;
    public RadialMenuSellButton bSell;
    public AntButton bAnt;
    /// <summary>
    /// Holds bUpgrade once the upgrade is selected; null otherwise.
    /// </summary>
    private RadialMenuTurretButton _currentButton;
    private Turret _turret;

    public void show(Turret turret_)
    {
        show();
        _turret = turret_;
        carrier.transform.position = _turret.getTurretPlace().radialMenuCenter.transform.position;
        updateBounds();

        gameObject.SetActive(true);
        BattleState bs = States.State<BattleState>();

        // With no next prefab the upgrade button is hidden.
        if (_turret.nextTurretPrefab == null)
        {
            bUpgrade.hide();
        }
        else
        {
            bUpgrade.show();

            // A type that is not allowed gets the blocked look, with clicks switched off.
            if (!bs.turretAllowed(_turret.nextTurretPrefab.GetComponent<Turret>().type))
            {
                bUpgrade.showBlock();
            }
            else
            {
                bUpgrade.showTurret(_turret.nextTurretPrefab);
            }
        }

        if (!_turret.thereAnt)
        {
            bAnt.gameObject.SetActive(false);
            // -1 is passed when the turret holds no ant.
            bAnt.setAnt(-1);
        }
        else
        {
            bAnt.gameObject.SetActive(true);
            bAnt.setAnt(_turret.antId);
            NGUITools.MarkParentAsChanged(gameObject);
        }

        bSell.showIcon();
        bSell.updateCost(_turret.sellCost);
        // Paired with the unsubscribe in hide.
        States.State<BattleState>().onGearsChanged += onGearsChanged;

        TweenScale scale = carrier.GetComponent<TweenScale>();
        // Removes callbacks left by a previous close before restarting the tween.
        scale.onFinished.Clear();
        // Play, reset and play again restarts the tween from its beginning going forward.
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
        bAnt.hideAnt();
        States.State<BattleState>().onGearsChanged -= onGearsChanged;
        BattleUI.instance.hideTurretExample();
        // Drops the selection so the next open starts from the first-click state.
        _currentButton = null;

        // An inactive menu skips the close tweens and the deactivation callback.
        if (!gameObject.activeSelf)
        {
            return;
        }

        TweenScale scale = carrier.GetComponent<TweenScale>();

        EventDelegate.Callback onDone = delegate()
        {
            gameObject.SetActive(false);
        };

        // Added one-shot, so it deactivates the menu once, after this close.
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
        bUpgrade.updateCost();
    }

    public void onUpgradeClick()
    {
        if (!_isActive)
        {
            return;
        }

        GameObject template = _turret.nextTurretPrefab;

        // The first click selects the button, previews the next turret and opens the info window
        // with the current and next turret.
        if (_currentButton != bUpgrade)
        {
            _currentButton = bUpgrade;
            _currentButton.showOk();
            showTurretInfo(_turret.gameObject, _turret.nextTurretPrefab);
            BattleUI.instance.showTurretExample(template);
        }
        else
        {
            // On the second click, enough gears queue buildTurret on the turret's place for the
            // end of the scale tween. The selection is cleared in both cases.
            if (States.State<BattleState>().checkGears(_currentButton.getCost()))
            {
                TurretPlace tempPlace = _turret.getTurretPlace();

                TweenScale scale = carrier.GetComponent<TweenScale>();

                EventDelegate.Callback onDone = delegate()
                {
                    States.State<BattleState>().buildTurret(tempPlace, template);
                };

                EventDelegate.Add(scale.onFinished, onDone, true);
            }

            BattleUI.instance.clearTurretPlaceSelection();
        }
    }

    public void onSellClick()
    {
        if (!_isActive)
        {
            return;
        }

        // The first click arms the sell button; the second sells, refreshes the ants and clears
        // the selection.
        if (bSell.clicked)
        {
            States.State<BattleState>().sellTurret(_turret);
            BattleUI.instance.updateAnts();
            BattleUI.instance.clearTurretPlaceSelection();
        }
        else
        {
            bSell.showOk();
        }
    }
}

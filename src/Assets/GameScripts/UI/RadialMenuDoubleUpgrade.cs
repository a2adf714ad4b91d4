/*
 * Menu for a built turret with two upgrade paths, a sell button and an ant button. show centres
 * the carrier on the turret's place and sets each upgrade button from nextTurretPrefab and
 * nextTurretPrefab2. It shows the ant button only when the turret holds an ant, shows the sell
 * price and plays the open tweens. Upgrades take two clicks: the first selects and previews, and
 * the second queues buildTurret for the end of the scale tween when gears suffice. Selling also
 * takes two clicks, tracked by the sell button's clicked flag.
 */
using UnityEngine;

public class RadialMenuDoubleUpgrade : RadialMenu
{
    public RadialMenuTurretButton bUpgrade1;
    public RadialMenuTurretButton bUpgrade2;
    public RadialMenuSellButton bSell;
    public AntButton bAnt;
    /// <summary>
    /// Upgrade button chosen by the first click, or null.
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
        showUpgradeButton(bUpgrade1, _turret.nextTurretPrefab);
        showUpgradeButton(bUpgrade2, _turret.nextTurretPrefab2);

        if (!_turret.thereAnt)
        {
            bAnt.gameObject.SetActive(false);
            // Passes -1 when the turret holds no ant.
            bAnt.setAnt(-1);
        }
        else
        {
            bAnt.gameObject.SetActive(true);
            bAnt.setAnt(_turret.antId);
            // Has NGUI widgets under this object recheck their parent after the ant button is
            // switched on.
            NGUITools.MarkParentAsChanged(gameObject);
        }

        // Resets the sell button to its first-click state each time the menu opens.
        bSell.showIcon();
        bSell.updateCost(_turret.sellCost);
        States.State<BattleState>().onGearsChanged += onGearsChanged;
        TweenScale scale = carrier.GetComponent<TweenScale>();
        // Removes callbacks left on the tween from earlier opens or closes before restarting it.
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

    private void showUpgradeButton(RadialMenuTurretButton button, GameObject nextTurretPrefab)
    {
        // A missing prefab hides only this slot; the other upgrade path is still handled.
        if (nextTurretPrefab == null)
        {
            button.hide();
            return;
        }

        button.show();
        BattleState bs = States.State<BattleState>();
        // The prefab must carry a Turret component so its type can be read.
        Turret.Type type = nextTurretPrefab.GetComponent<Turret>().type;

        if (!bs.turretAllowed(type))
        {
            button.showBlock();
        }
        else
        {
            button.showTurret(nextTurretPrefab);
        }
    }

    public void hide()
    {
        base.hide();
        bAnt.hideAnt();
        States.State<BattleState>().onGearsChanged -= onGearsChanged;
        BattleUI.instance.hideTurretExample();
        _currentButton = null;

        // Skips the close tweens and the deactivation callback if the menu is already inactive.
        if (!gameObject.activeSelf)
        {
            return;
        }

        TweenScale scale = carrier.GetComponent<TweenScale>();

        EventDelegate.Callback onDone = delegate()
        {
            gameObject.SetActive(false);
        };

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
        bUpgrade1.updateCost();
        bUpgrade2.updateCost();
    }

    public void onUpgrade1Click()
    {
        // Each slot passes its own prefab as the build template.
        onUpgradeClick(bUpgrade1, _turret.nextTurretPrefab);
    }

    public void onUpgrade2Click()
    {
        onUpgradeClick(bUpgrade2, _turret.nextTurretPrefab2);
    }

    private void onUpgradeClick(RadialMenuTurretButton button, GameObject template)
    {
        if (!_isActive)
        {
            return;
        }

        if (_currentButton != null)
        {
            // Puts whichever upgrade was selected back to its turret icon and removes its preview.
            GameObject prefab = (_currentButton == bUpgrade1) ? _turret.nextTurretPrefab : _turret.nextTurretPrefab2;
            _currentButton.showTurret(prefab);
            BattleUI.instance.hideTurretExample();
        }

        // Selecting does not check gears; that check happens on the confirming click.
        if (_currentButton != button)
        {
            _currentButton = button;
            _currentButton.showOk();
            BattleUI.instance.showTurretExample(template);
            showTurretInfo(_turret.gameObject, template);
        }
        else
        {
            // On the confirming click, enough gears queue buildTurret one-shot for the end of the
            // scale tween, on the turret's current place. Without enough gears nothing is built.
            // The selection is cleared in both cases.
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

        // The first click switches the sell button to its confirm icon; the second sells the
        // turret, refreshes the ants and clears the selection.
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

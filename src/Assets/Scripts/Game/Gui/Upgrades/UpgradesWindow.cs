/*
 * Window listing turret upgrade buttons: the chosen toggle's button supplies the description, and
 * the buy button is enabled only for an Available upgrade.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradesWindow : AnimatedWindow {
    public UILabel description;

    public UIButton buyButton;

    public List<UpgradeTurretButton> buttons;

    UpgradeTurretButton current;


    public override void show() {
        base.show();

        foreach (var button in buttons) {
            button.updateState();
        }

        // Opening always preselects the first button's toggle.
        buttons[0].GetComponent<UIToggle>().value = true;
    }

    public override void hide() {
        base.hide();
    }


    public void onIconClick() {
        UIToggle toggle = UIToggle.current;
        // Acts only on the toggle being switched on, so current becomes the newly chosen button.
        if (toggle.value) {
            current = toggle.GetComponent<UpgradeTurretButton>();

            setData();
        }
    }

    public void onBuyClick() {
        // current is read here and by setData, so an icon must have been chosen first.
        States.State<PTowersUpgradeState>().onBuyUpgrade(current.type);

        setData();
    }

    public void onResetClick() {
        States.State<PTowersUpgradeState>().onResetUpgrades();

        setData();
    }


    void setData() {
        description.text = current.getDescription();

        if (current.state == UpgradeTurretButton.State.Available) {
            buyButton.isEnabled = true;
        } 
        else {
            buyButton.isEnabled = false;
        }


    }

}

/*
 * Controls the show and hide animation of one turret set in the upgrades screen, matched by
 * upgrade class, and listens to PlayerManager's static buy and reset events for as long as it
 * exists.
 */
using UnityEngine;

public class TurretUpgrades : MonoBehaviour {
    const int maxUpgradesCount = 9;

    public TurretLevelsSet turretsSet;

    public TurretUpgradeButton costUpIcon;
    public TurretUpgradeButton distanceUpIcon;
    public TurretUpgradeButton damageUpIcon;

    public UIProgressBar turretProgress;



    TurretUpgradeData.UpgradeClass _class;


    void Start() {
        PlayerManager.onBuyTurretUpgrade += onBuyUpgrade;
        PlayerManager.onResetTuretUpgrades += onResetUpgrades;
    }

    /// <summary>
    /// Unsubscribing here keeps the static events from calling into a destroyed component.
    /// </summary>
    void OnDestroy() {
        PlayerManager.onBuyTurretUpgrade -= onBuyUpgrade;
        PlayerManager.onResetTuretUpgrades -= onResetUpgrades;
    }


    public void selectTurretSet(TurretUpgradeData.UpgradeClass cl) {
        // Selecting another class hides this set, so only the matching set stays shown.
        if (cl == _class) {
            turretsSet.selectThisSet();
        } else {
            hideTurretsSet();
        }
    }

    public void hideTurretsSetButThis(TurretUpgradeData.UpgradeClass clss) {
        if (clss != _class) {
            hideTurretsSet();
        }
    }

    public void hideTurretsSet() {
        turretsSet.animateSetFromWindow(false);
    }


    void onBuyUpgrade(string type, string nextType) {
    }

    void onResetUpgrades() {
    }
}

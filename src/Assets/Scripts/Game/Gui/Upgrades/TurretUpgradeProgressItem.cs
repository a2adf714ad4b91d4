/*
 * Shows one turret upgrade as an icon with bought and lock marks, judged against the highest level
 * the player owns in its chain.
 */
using UnityEngine;

public class TurretUpgradeProgressItem : MonoBehaviour {

    public UISprite icon;
    public GameObject lockSign;
    public GameObject vSign;

    private TurretUpgradeData _data;


    public void setData(TurretUpgradeData data_, int maxLevel) {
        _data = data_;

        string iName = findIconName();
        // Levels up to maxLevel count as bought: with maxLevel 2, levels 1 and 2 are bought, level
        // 3 keeps the player manager's availability, and level 4 or above is locked and
        // unavailable.
        bool bought = _data.level <= maxLevel;
        bool avail = Global.instance.playerManager.canBuyTurretUpgrade(_data.type);
        bool locked = false;
        if (_data.level - maxLevel > 1) {
            avail = false;

            locked = true;
        }

        setView(iName, bought, avail, locked);
    }

    public TurretUpgradeData data {
        get { return _data; }
    }


    void setView(string iName, bool isBought, bool isAble, bool isLock) {
        // Only items that are neither bought nor available get the suffixed sprite name.
        if (!isBought && !isAble) {
            iName += "_cb";
        }

        icon.spriteName = iName;

        if (isLock) {
            lockSign.SetActive(true);
        } else {
            lockSign.SetActive(false);
        }

        if (isBought) {
            vSign.SetActive(true);
        } else {
            vSign.SetActive(false);
        }
    }

    string findIconName() {
        switch (_data.upgradeType) {
            case TurretUpgradeData.UpgradeType.AntDamage:
            break;
        }

        return string.Empty;
    }
}

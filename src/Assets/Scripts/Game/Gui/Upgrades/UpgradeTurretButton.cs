/*
 * Represents one turret upgrade in the upgrades window: it looks up its upgrade record by the type
 * string, derives one of four states from the player's purchases and crystals, and switches icons,
 * cost panel and check mark to match. State is recomputed when the window calls updateState and
 * whenever PlayerManager raises its buy or reset event, so every button refreshes after any
 * purchase. getDescription turns the record's modifier for its upgrade type into a localized line
 * with a signed percentage.
 */
using UnityEngine;

public class UpgradeTurretButton : MonoBehaviour {
    const string SPRITE_RED = "ip_podlojka_cena_krasn";
    const string SPRITE_GRAY = "ip_podlojka_cena";

    public UISprite bwIcon;
    public UISprite colorIcon;
    public GameObject vSign;
    public UISprite costPanel;
    public UILabel cost;

    /// <summary>
    /// Key matched against TurretUpgradeData.type in the upgrades database; the first match becomes
    /// data.
    /// </summary>
    public string type;

    TurretUpgradeData data;
    State _state;

    public enum State { Unavailable, Available, AvailableNoMoney, Bought };


    void Start() {
        PlayerManager.onBuyTurretUpgrade += onBuyUpgrade;
        PlayerManager.onResetTuretUpgrades += onResetUpgrades;
    }

    void OnDestroy() {
        PlayerManager.onBuyTurretUpgrade -= onBuyUpgrade;
        PlayerManager.onResetTuretUpgrades -= onResetUpgrades;
    }


    public void updateState() {
        // Find returns the first match; every branch after the bought check reads data, so the
        // type must exist in the database.
        data = Global.instance.turretUpgradesDB.Find(item => item.type == type);

        


        if (Global.instance.playerManager.hasBoughtUpgrade(type)) {
            setBought();
        } else if (Global.instance.playerManager.hasBoughtUpgrade(data.upgradeClass, data.level - 1)) {
            if (Global.instance.playerManager.hasCrystals(data.crystals)) {
                setAvailable();
            } else {
                setAvailableNoMoney();
            }

        } else {
            setUnavailable();
        }
    }

    public State state {
        get { return _state; }
    }

    public string getDescription() {
        switch (data.upgradeType) {
            case TurretUpgradeData.UpgradeType.AntDamage:
            return LocDB.Get("#upgrade_desc_ant_damage1") + " " + formatToInt(data.chars.singleDamage) + "%";
            case TurretUpgradeData.UpgradeType.BuyCost:
            return LocDB.Get("#upgrade_desc_buy_cost1") + " " + formatToInt(data.gearsBuyPercent) + "%";
            case TurretUpgradeData.UpgradeType.CooldownTime:
            // Cooldown is negated before formatting, so a value of -15 reads "+15%".
            return LocDB.Get("#upgrade_desc_cooldown1") + " " + formatToInt(-data.chars.cooldown) + "%";
            case TurretUpgradeData.UpgradeType.Damage:
            return LocDB.Get("#upgrade_desc_damage1") + " " + formatToInt(data.chars.singleDamage) + "%";
            case TurretUpgradeData.UpgradeType.MaxRadius:
            return LocDB.Get("#upgrade_desc_max_radius1") + " " + formatToInt(data.chars.maxRadius) + "%";
            case TurretUpgradeData.UpgradeType.MinRadius:
            return LocDB.Get("#upgrade_desc_min_radius1") + " " + formatToInt(data.chars.minRadius) + "%";
            case TurretUpgradeData.UpgradeType.Piercing:
            // The fraction is scaled to percent, so 0.25 shows as "+25%".
            return LocDB.Get("#upgrade_desc_piercing1") + " " + formatToInt(data.physicalDamageIgnored * 100) + "% " + LocDB.Get("#upgrade_desc_piercing2");
            case TurretUpgradeData.UpgradeType.SellCost:
            // Unlike the other cases this adds no sign, so 0.5 shows as "50%".
            return LocDB.Get("#upgrade_desc_sell_cost1") + " " + Mathf.RoundToInt(data.gearsSellKoef*100) + "% " + LocDB.Get("#upgrade_desc_sell_cost2");
            case TurretUpgradeData.UpgradeType.SlowdownDuration:
            return LocDB.Get("#upgrade_desc_slowdown_duration1") + " " + formatToInt(data.bugSlowdownDurationMod*100) + "%";
            case TurretUpgradeData.UpgradeType.SlowdownPower:
            return LocDB.Get("#upgrade_desc_slowdown_power1") + " " + formatToInt(-data.bugSpeedMod*100) + "%";
            case TurretUpgradeData.UpgradeType.SplashRadius:
            // SplashRadius and any type without its own case share this line.
            default:
            return LocDB.Get("#upgrade_desc_splash_radius1") + " " + formatToInt(data.chars.splashRadius) + "%";
        }
    }

    string formatToInt(int value) {
        // Zero and positive values get a leading plus: 5 gives "+5", 0 gives "+0", -3 gives "-3".
        return value < 0 ? value.ToString() : "+" + value;
    }

    string formatToInt(float v) {
        // Rounds to the nearest integer before the same sign rule, so 12.6 gives "+13".
        int value = Mathf.RoundToInt(v);
        return value < 0 ? value.ToString() : "+" + value;
    }


    void setUnavailable() {
        costPanel.gameObject.SetActive(false);
        bwIcon.gameObject.SetActive(true);
        colorIcon.gameObject.SetActive(false);
        vSign.SetActive(false);

        _state = State.Unavailable;
    }

    void setAvailable() {
        costPanel.gameObject.SetActive(true);
        costPanel.spriteName = SPRITE_GRAY;
        cost.text = data.crystals.ToString();
        bwIcon.gameObject.SetActive(false);
        colorIcon.gameObject.SetActive(true);
        vSign.SetActive(false);

        _state = State.Available;
    }

    /// <summary>
    /// Differs from setAvailable only in the cost panel sprite and the resulting state.
    /// </summary>
    void setAvailableNoMoney() {
        costPanel.gameObject.SetActive(true);
        costPanel.spriteName = SPRITE_RED;
        cost.text = data.crystals.ToString();
        bwIcon.gameObject.SetActive(false);
        colorIcon.gameObject.SetActive(true);
        vSign.SetActive(false);

        _state = State.AvailableNoMoney;
    }

    void setBought() {
        costPanel.gameObject.SetActive(false);
        bwIcon.gameObject.SetActive(false);
        colorIcon.gameObject.SetActive(true);
        vSign.SetActive(true);

        _state = State.Bought;
    }

    void onBuyUpgrade(string type, string nextType) {
        updateState();
    }

    void onResetUpgrades() {
        updateState();
    }

}

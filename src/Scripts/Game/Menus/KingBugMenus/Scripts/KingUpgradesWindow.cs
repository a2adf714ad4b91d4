/*
 * Runs the king upgrades window, with one tab each for sword, armor and fence skills. The first
 * time a tab turns on, its list is built from the matching Global database and its first item is
 * selected. Selecting a list item or one of the three level icons updates the shared selection
 * (skill type, list item, currentLevelIcon, showedLevel) and calls showCurrentInfo. That method
 * redraws the title, description, level icons, cost panels, property rows and action button, and
 * the button's click goes to PKingUpgradeState as a buy or a use. PlayerManager skill events
 * trigger the same full redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class KingUpgradesWindow : MonoBehaviour {
    /// <summary>
    /// Set by setButtonState and read by onUpgradeClick; Buy and Upgrade both lead to buySkill.
    /// </summary>
    public enum ButtonState {
        Use,
        Buy,
        Upgrade
    }
    public enum SkillType {
        Sword,
        Armor,
        Fence
    }

    public string[] atlases;

    public AnimatedWindow window;

    public UIScrollView scrollView;

    public UIToggle attackToggle;
    public UIToggle defenceToggle;
    public UIToggle fenceToggle;

    public Transform attackGrid;
    public Transform defenceGrid;
    public Transform fenceGrid;

    public UILabel title;
    public UILabel level;

    public UILabel description;

    public UIButton uppgradeBttn;
    public UILabel bttnText;
    /// <summary>
    /// Filled from LocDB in Awake, before any button text is written.
    /// </summary>
    private string upgradeText = string.Empty;
    private string buyText = string.Empty;
    private string useText = string.Empty;

    /// <summary>
    /// Cost panels for levels 1 to 3; fillSkillLevels shows each one only while that level is not
    /// owned yet.
    /// </summary>
    public GameObject upgrade1CostPanel;
    public UILabel upgrade1Cost;
    public GameObject upgrade2CostPanel;
    public UILabel upgrade2Cost;
    public GameObject upgrade3CostPanel;
    public UILabel upgrade3Cost;

    public GameObject skillListSwordItemPrefab;
    public GameObject skillListArmorItemPrefab;
    public GameObject skillListFenceItemPrefab;
    /// <summary>
    /// These stay null until their tab is first shown; null is the sign that the list still has to
    /// be built.
    /// </summary>
    private List<GameObject> attackSkills;
    private List<GameObject> defenceSkills;
    private List<GameObject> fenceSkills;

    /// <summary>
    /// The three fixed level slots for levels 1, 2 and 3, re-initialised on every redraw.
    /// </summary>
    public SkillLevelIcon progressIcon1;
    public SkillLevelIcon progressIcon2;
    public SkillLevelIcon progressIcon3;

    /// <summary>
    /// Needs at least four entries, because showPropertyes fills indices 0 to 3.
    /// </summary>
    public List<SkillPropertyView> properties;
    public KingSkillInventoryItem usedSword;
    public KingSkillInventoryItem usedArmor;
    public KingSkillInventoryItem usedFence;

    public KingPlace kingPlace;
    public FencePlace fencePlace;

    /// <summary>
    /// Decides which list item and which data showCurrentInfo and onUpgradeClick work with.
    /// </summary>
    private SkillType currentSkilltype;

    /// <summary>
    /// Selected entry of each list; set to the first entry when that list is built.
    /// </summary>
    private KingSwordSkillListItem currentSwordListItem;
    private KingArmorSkillListItem currentArmorListItem;
    private KingFenceSkillListItem currentFenceListItem;
    /// <summary>
    /// The selected level slot. The show*Info methods, showPropertyes and setButtonState all read
    /// it, so it must be set before the first redraw.
    /// </summary>
    private SkillLevelIcon currentLevelIcon;
    /// <summary>
    /// 0 means no level was picked since the last tab or item change, so the show*Info methods
    /// select the item's current level. A level icon click sets it to that icon's level.
    /// </summary>
    private int showedLevel = 1;

    /// <summary>
    /// Set by the first tab click; until then show leaves the redraw to the tab toggle's change
    /// callback.
    /// </summary>
    private bool _inited;

    private ButtonState currentButtonState = ButtonState.Buy;

    void Awake() {
        upgradeText = LocDB.Get("#bttn_upgrade");
        buyText = LocDB.Get("#bttn_buy");
        useText = LocDB.Get("#bttn_use");
    }

    /// <summary>
    /// These handlers redraw everything on any skill upgrade or use.
    /// </summary>
    void Start() {
        PlayerManager.onSkillUpgrade += onUpgradeSkill;
        PlayerManager.onUseNewSkill += onUseNewSkill;
    }

    /// <summary>
    /// Removing the handlers keeps the static events from calling into a destroyed window.
    /// </summary>
    void OnDestroy() {
        PlayerManager.onSkillUpgrade -= onUpgradeSkill;
        PlayerManager.onUseNewSkill -= onUseNewSkill;
    }
    /// <summary>
    /// Turning on the tab toggle is what selects the tab; once a tab has been clicked, the info is
    /// also redrawn directly here.
    /// </summary>
    public void show(SkillType skillType) {
        window.show();
        currentSkilltype = skillType;
        switch (skillType) {
            case SkillType.Sword:
                attackToggle.value = true;
                break;
            case SkillType.Armor:
                defenceToggle.value = true;
                break;
            case SkillType.Fence:
                fenceToggle.value = true;
                break;
        }
        if (_inited) {
            showCurrentInfo();
        }
    }

    public void hide() {
        window.hide();
    }

    /// <summary>
    /// Sends the whole selected skill record, not a level, for the current tab. Whether it is a buy
    /// or a use depends on the state last set by setButtonState.
    /// </summary>
    public void onUpgradeClick() {
        switch (currentSkilltype) {
            case SkillType.Sword:
                if (currentButtonState == ButtonState.Buy || currentButtonState == ButtonState.Upgrade) {
                    States.State<PKingUpgradeState>().buySkill(currentSwordListItem.getSwordData);
                }
                else if (currentButtonState == ButtonState.Use) {
                    States.State<PKingUpgradeState>().useSkill(currentSwordListItem.getSwordData);
                }
                break;
            case SkillType.Armor:
                if (currentButtonState == ButtonState.Buy || currentButtonState == ButtonState.Upgrade) {
                    States.State<PKingUpgradeState>().buySkill(currentArmorListItem.getArmorData);
                }
                else if (currentButtonState == ButtonState.Use) {
                    States.State<PKingUpgradeState>().useSkill (currentArmorListItem.getArmorData);
                }
                break;
            case SkillType.Fence:
                if (currentButtonState == ButtonState.Buy || currentButtonState == ButtonState.Upgrade) {
                    States.State<PKingUpgradeState>().buySkill(currentFenceListItem.getFenceData);
                }
                else if (currentButtonState == ButtonState.Use) {
                    States.State<PKingUpgradeState>().useSkill(currentFenceListItem.getFenceData);
                }
                break;
        }
    }

    /// <summary>
    /// UIToggle.current is the tab toggle that just changed. This runs both when it turns on and
    /// when it turns off, so the same call hides the grid of the tab being left. ResetPosition
    /// scrolls the list back to its start.
    /// </summary>
    public void onAttackTabClick() {
        _inited = true;
        showAttackSkills(UIToggle.current.value);
        scrollView.ResetPosition();
    }
    public void onDefenceTabClick() {
        _inited = true;
        showDefenceSkills(UIToggle.current.value);
        scrollView.ResetPosition();
    }
    public void onFenceTabClick() {
        _inited = true;
        showFenceSkills(UIToggle.current.value);
        scrollView.ResetPosition();
    }

    /// <summary>
    /// showedLevel is cleared so the redraw jumps to the item's current level. On false, only the
    /// grid and its UIGrid are switched off; the selection and the info stay as they are.
    /// </summary>
    private void showAttackSkills(bool state) {
        showedLevel = 0; 
        if (state) {
            currentSkilltype = SkillType.Sword;
            if (attackSkills == null) {
                createAttackSkills();
            }
            showCurrentInfo();
        }
        attackGrid.gameObject.SetActive(state);
        attackGrid.GetComponent<UIGrid>().enabled = state;
    }

    /// <summary>
    /// Same steps as showAttackSkills, for the armor list.
    /// </summary>
    private void showDefenceSkills(bool state) {
        showedLevel = 0;
        if (state) {
            currentSkilltype = SkillType.Armor;
            if (defenceSkills == null) {
                createDefenceSkills();
            }
            showCurrentInfo();
        }
        defenceGrid.gameObject.SetActive(state);
        defenceGrid.GetComponent<UIGrid>().enabled = state;
    }

    /// <summary>
    /// Same steps as showAttackSkills, for the fence list.
    /// </summary>
    private void showFenceSkills(bool state) {
        showedLevel = 0;
        if (state) {
            currentSkilltype = SkillType.Fence;
            if (fenceSkills == null) {
                createFenceSkills();
            }
            showCurrentInfo();
        }
        fenceGrid.gameObject.SetActive(state);
        fenceGrid.GetComponent<UIGrid>().enabled = state;
    }

    /// <summary>
    /// Only a toggle turning on changes the selection; off changes are ignored. Clearing
    /// showedLevel makes the redraw select the new item's current level.
    /// </summary>
    public void onAttackSkillClick() {
        showedLevel = 0;
        UIToggle tg = UIToggle.current;
        if (tg.value) {
            currentSwordListItem = tg.gameObject.GetComponent<KingSwordSkillListItem>();
            showCurrentInfo();
        }
    }
    public void onDefenceSkillClick() {
        showedLevel = 0;
        UIToggle tg = UIToggle.current;
        if (tg.value) {
            currentArmorListItem = tg.gameObject.GetComponent<KingArmorSkillListItem>();
            showCurrentInfo();
        }
    }
    public void onFenceSkillClick() {
        showedLevel = 0;
        UIToggle tg = UIToggle.current;
        if (tg.value) {
            currentFenceListItem = tg.gameObject.GetComponent<KingFenceSkillListItem>();
            showCurrentInfo();
        }
    }
    
    /// <summary>
    /// Stores the clicked icon's level in showedLevel, so the show*Info methods keep it instead of
    /// replacing it with the item's current level.
    /// </summary>
    public void onLevelButtonClick() {
        UIToggle tg = UIToggle.current;
        if(tg.value){
            showedLevel = tg.gameObject.GetComponent<SkillLevelIcon>().level;
            currentLevelIcon = tg.GetComponent<SkillLevelIcon>();
            showCurrentInfo();
        }
    }


    /// <summary>
    /// Builds one list entry per kingSwordsDB record, in database order, naming each by its index.
    /// Expects at least one record, because the first entry is then selected by turning its toggle
    /// on.
    /// </summary>
    private void createAttackSkills() {
        attackSkills = new List<GameObject>();
        List<KingSwordData> data = Global.instance.kingSwordsDB;
        for (int i = 0; i < data.Count; i ++) {
            GameObject go = Instantiate(skillListSwordItemPrefab) as GameObject;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // to match the grid.
            go.transform.parent = attackGrid;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            UIToggle toggle = go.GetComponent<UIToggle>();
            // The delegate names the handler as a string, so renaming onAttackSkillClick breaks
            // list selection.
            EventDelegate del = new EventDelegate(this, "onAttackSkillClick");
            toggle.onChange.Add(del);
            go.GetComponent<KingSwordSkillListItem>().init(data[i]);
            attackSkills.Add(go);
        }
        // The grid is repositioned once, after all entries are added.
        attackGrid.GetComponent<UIGrid>().Reposition();
        currentSwordListItem = attackSkills[0].GetComponent<KingSwordSkillListItem>();
        currentSwordListItem.gameObject.GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Same steps as createAttackSkills, with kingArmorDB and the armor handler.
    /// </summary>
    private void createDefenceSkills() {
        defenceSkills = new List<GameObject>();
        List<KingArmorData> data = Global.instance.kingArmorDB;
        for (int i = 0; i < data.Count; i ++) {
            GameObject go = Instantiate(skillListArmorItemPrefab) as GameObject;
            go.transform.parent = defenceGrid;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            UIToggle toggle = go.GetComponent<UIToggle>();
            EventDelegate del = new EventDelegate(this, "onDefenceSkillClick");
            toggle.onChange.Add(del);
            go.GetComponent<KingArmorSkillListItem>().init(data[i]);
            defenceSkills.Add(go);
        }
        defenceGrid.GetComponent<UIGrid>().Reposition();
        currentArmorListItem = defenceSkills[0].GetComponent<KingArmorSkillListItem>();
        currentArmorListItem.gameObject.GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Same steps as createAttackSkills, with kingFenceDB and the fence handler.
    /// </summary>
    private void createFenceSkills() {
        fenceSkills = new List<GameObject>();
        List<KingFenceData> data = Global.instance.kingFenceDB;
        for (int i = 0; i < data.Count; i ++) {
            GameObject go = Instantiate(skillListFenceItemPrefab) as GameObject;
            go.transform.parent = fenceGrid;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            UIToggle toggle = go.GetComponent<UIToggle>();
            EventDelegate del = new EventDelegate(this, "onFenceSkillClick");
            toggle.onChange.Add(del);
            go.GetComponent<KingFenceSkillListItem>().init(data[i]);
            fenceSkills.Add(go);
        }
        fenceGrid.GetComponent<UIGrid>().Reposition();
        currentFenceListItem = fenceSkills[0].GetComponent<KingFenceSkillListItem>();
        currentFenceListItem.gameObject.GetComponent<UIToggle>().value = true;
    }


    /// <summary>
    /// The order matters. The type-specific step may set currentLevelIcon through setLevelValue,
    /// and fillSkillLevels then re-initialises the level icons. Only after that do showPropertyes
    /// and setButtonState read the icon's flags.
    /// </summary>
    private void showCurrentInfo () {
        switch (currentSkilltype) {
            case SkillType.Sword:
                showSwordInfo ();
                break;
            case SkillType.Armor:
                showArmorInfo (); 
                break;
            case SkillType.Fence:
                showFenceInfo (); 
                break;
        }
        fillSkillLevels ();
        showPropertyes();
        setButtonState();
    }

    /// <summary>
    /// With showedLevel at 0, the item's current level is selected; a value outside 1 to 3 leaves
    /// showedLevel at 0 and currentLevelIcon unchanged. The level data index is the icon level
    /// minus one, clamped to 0..2, so level 3 gives index 2.
    /// </summary>
    private void showSwordInfo () {
        KingSwordData data = currentSwordListItem.getSwordData;
        if(showedLevel == 0){
            setLevelValue(currentSwordListItem.currentLevelNum);
        }
        int index = Mathf.Clamp(currentLevelIcon.level - 1, 0, 2);
        string type = string.Empty;
        KingSwordLevelData levelData = currentSwordListItem.getSwordData.levels[index];
        type = levelData.type;
        showInfo(type, showedLevel);
        // Tells the state which sword is selected, on every redraw.
        States.State<PKingUpgradeState>().onSelectNewSword(data);
    }

    private void showArmorInfo () {
        KingArmorData data = currentArmorListItem.getArmorData;
        if(showedLevel == 0){
            setLevelValue(currentArmorListItem.currentLevelNum);
        }
        int index = Mathf.Clamp(currentLevelIcon.level - 1, 0, 2);
        string type = string.Empty;
        KingArmorLevelData levelData = currentArmorListItem.getArmorData.levels[index];
        type = levelData.type;
        showInfo(type, showedLevel);
        States.State<PKingUpgradeState>().onSelectNewArmor(data);
    }

    /// <summary>
    /// Same as showSwordInfo, except that the state also receives the clamped level index.
    /// </summary>
    private void showFenceInfo () {
        KingFenceData data = currentFenceListItem.getFenceData;
        if(showedLevel == 0){
            setLevelValue(currentFenceListItem.currentLevelNum);
        }
        int index = Mathf.Clamp(currentLevelIcon.level - 1, 0, 2);
        string type = string.Empty;
        KingFenceLevelData levelData = currentFenceListItem.getFenceData.levels[index];
        type = levelData.type;
        showInfo(type, showedLevel);
        States.State<PKingUpgradeState>().onSelectNewFence(data, index);
    }

    /// <summary>
    /// Turns on the matching level icon's toggle and records that icon as the selection; values
    /// other than 1, 2 or 3 change nothing.
    /// </summary>
    private void setLevelValue(int value){
        UIToggle tg;
        switch (value) {
            case 1:
                tg = progressIcon1.GetComponent<UIToggle>();
                showedLevel = 1;
                currentLevelIcon = progressIcon1;
                tg.value = true;
                break;
            case 2:
                tg = progressIcon2.GetComponent<UIToggle>();
                showedLevel = 2;
                currentLevelIcon = progressIcon2;
                tg.value = true;
                break;
            case 3:
                tg = progressIcon3.GetComponent<UIToggle>();
                showedLevel = 3;
                currentLevelIcon = progressIcon3;
                tg.value = true;
                break;
        }
    }

    /// <summary>
    /// Title and description come from LocDB keys built from the level's type string; e.g. type "x"
    /// gives "#x" and "#x_desc".
    /// </summary>
    private void showInfo (string skillType, int lvl) {
        title.text = LocDB.Get("#" + skillType);
        description.text = LocDB.Get("#" + skillType + "_desc");
    }

    /// <summary>
    /// Re-initialises the three level icons with their level data and reads the saved level, with
    /// no save counting as 0. A cost panel is shown while its level is above the saved level, so
    /// saved level 1 hides panel 1 and shows panels 2 and 3 with their gold costs. Hidden panels
    /// get the text "0".
    /// </summary>
    private void fillSkillLevels () {
        bool lbought = false;
        int lvl1cost = 0;
        bool m2bought = false;
        int lvl2cost = 0;
        bool h2bought = false;
        int lvl3cost = 0;
        int saveLevel = 0;
        switch (currentSkilltype) {
            case SkillType.Sword:
                KingSwordData srow = currentSwordListItem.getSwordData;
                progressIcon1.init(srow.levels[0], srow.type, 1);
                progressIcon2.init(srow.levels[1], srow.type, 2);
                progressIcon3.init(srow.levels[2], srow.type, 3);
                KingSwordSave save = Global.instance.playerManager.getSwordSave(srow.type);
                if(save != null){
                    saveLevel = save.level;
                }
                if (saveLevel == 0) {
                    lbought = true;
                    lvl1cost = srow.buyGoldCost;
                }
                if (saveLevel <= 1) {
                    m2bought = true;
                    lvl2cost = srow.level2GoldCost;
                }
                if (saveLevel <= 2) {
                    h2bought = true;
                    lvl3cost = srow.level3GoldCost;
                }
                break;
            case SkillType.Armor:
                KingArmorData arow = currentArmorListItem.getArmorData;
                progressIcon1.init(arow.levels[0], arow.type, 1);
                progressIcon2.init(arow.levels[1], arow.type, 2);
                progressIcon3.init(arow.levels[2], arow.type, 3);
                KingArmorSave arsave = Global.instance.playerManager.getArmorSave(arow.type);
                if(arsave != null){
                    saveLevel = arsave.level;
                }
                if (saveLevel == 0) {
                    lbought = true;
                    lvl1cost = arow.buyGoldCost;
                }
                if (saveLevel <= 1) {
                    m2bought = true;
                    lvl2cost = arow.level2GoldCost;
                }
                if (saveLevel <= 2) {
                    h2bought = true;
                    lvl3cost = arow.level3GoldCost;
                }
                break;
            case SkillType.Fence:
                KingFenceData frow = currentFenceListItem.getFenceData;
                progressIcon1.init(frow.levels[0], frow.type, 1);
                progressIcon2.init(frow.levels[1], frow.type, 2);
                progressIcon3.init(frow.levels[2], frow.type, 3);
                KingFenceSave fsave = Global.instance.playerManager.getFenceSave(frow.type);
                if(fsave != null){
                    saveLevel = fsave.level;
                }
                if (saveLevel == 0) {
                    lbought = true;
                    lvl1cost = frow.buyGoldCost;
                }
                if (saveLevel <= 1) {
                    m2bought = true;
                    lvl2cost = frow.level2GoldCost;
                }
                if (saveLevel <= 2) {
                    h2bought = true;
                    lvl3cost = frow.level3GoldCost;
                }
                break;
        }
        upgrade1CostPanel.SetActive(lbought);
        upgrade1Cost.text = lvl1cost.ToString();
        upgrade2CostPanel.SetActive(m2bought);
        upgrade2Cost.text = lvl2cost.ToString();
        upgrade3CostPanel.SetActive(h2bought);
        upgrade3Cost.text = lvl3cost.ToString();
    }

    /// <summary>
    /// An owned level gives the Use action, enabled only when it is the highest owned level and not
    /// already in use; with level 2 owned, selecting level 1 shows a disabled Use button. An
    /// unowned level gives Buy for level 1 and Upgrade for higher levels, enabled only when the
    /// icon is saleable.
    /// </summary>
    private void setButtonState() {
        if (currentLevelIcon.isBought) {
            currentButtonState = ButtonState.Use;
            bttnText.text = useText;
            uppgradeBttn.isEnabled = (!currentLevelIcon.inUse && currentLevelIcon.isMaxLevel);
        }   else {
            if (currentLevelIcon.level == 1) {
                currentButtonState = ButtonState.Buy;
                bttnText.text = buyText;
            } else {
                currentButtonState = ButtonState.Upgrade;
                bttnText.text = upgradeText;
            }
            uppgradeBttn.isEnabled = currentLevelIcon.isSaleable;
        }
    }

    /// <summary>
    /// The arguments are ignored; the whole current view is redrawn.
    /// </summary>
    private void onUpgradeSkill(SkillType skillType, string type, int newLevel) {
        showCurrentInfo();
    }
    private void onUseNewSkill(SkillType skillType) {
        showCurrentInfo();
    }

    /// <summary>
    /// Fills the four property rows from the selected level's data, indexed by icon level minus
    /// one. Rows given zero or false hide themselves, so for a sword only attack and cooldown can
    /// appear, and for armor only defence.
    /// </summary>
    private void showPropertyes() {
        switch (currentSkilltype) {
            case SkillType.Sword:
                KingSwordLevelData swordData = currentSwordListItem.getSwordData.levels[currentLevelIcon.level - 1];
                properties[0].init(SkillPropertyView.PropertyType.Attack, swordData.damage);
                properties[1].init(SkillPropertyView.PropertyType.Cooldown, swordData.cooldown);
                properties[2].init(SkillPropertyView.PropertyType.Radius, 0);
                properties[3].init(SkillPropertyView.PropertyType.Flight, false);
            break;
            case SkillType.Armor:
                KingArmorLevelData armorData = currentArmorListItem.getArmorData.levels[currentLevelIcon.level - 1];
                properties[0].init(SkillPropertyView.PropertyType.Defence, armorData.protection);
                properties[1].init(SkillPropertyView.PropertyType.Cooldown, 0);
                properties[2].init(SkillPropertyView.PropertyType.Radius, 0);
                properties[3].init(SkillPropertyView.PropertyType.Flight, false);
            break;
            case SkillType.Fence:
                KingFenceLevelData fenceData = currentFenceListItem.getFenceData.levels[currentLevelIcon.level - 1];
                properties[0].init(SkillPropertyView.PropertyType.Defence, fenceData.protection);
                // The fence attack row shows the prefab's SpikeShieldEffect returning damage as a
                // percentage; without that component the row gets 0 and hides.
                SpikeShieldEffect spike = fenceData.prefab.GetComponent<SpikeShieldEffect>();
                properties[1].init(SkillPropertyView.PropertyType.Attack, spike == null ? 0 : spike.returningDamage, true);   
                // The Flight row shows only when flightProtect is true.
                properties[2].init(SkillPropertyView.PropertyType.Flight, fenceData.flightProtect);
                properties[3].init(SkillPropertyView.PropertyType.Cooldown, 0);
            break;
        }
    }
}

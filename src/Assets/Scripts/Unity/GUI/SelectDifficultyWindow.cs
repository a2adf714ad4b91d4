/*
 * Fills the difficulty window for one level: title and image, one button per difficulty with its
 * gold reward and stars, the first three inventory traps, and the ant slots. A difficulty unlocks
 * only when the one below it has stars, and the highest unlocked button is preselected. Toggle
 * changes are written into PStateSelectDifficulty.difficulty as 0, 1 or 2, and OK and Cancel are
 * forwarded to that state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectDifficultyWindow : AnimatedWindow {
    public UILabel levelTitle;
    public UI2DSprite levelImg;
    public SpriteResizable levelResizable;

    public UISprite skill1;
    public UISprite skill2;
    public UISprite skill3;
    public TrapWindowInventotyItem[] traps;

    public UISprite ant1;
    public UISprite ant2;
    public UISprite ant3;
    public UISprite ant4;

    public UILabel antsCount;


    public SelectDifficultyBttn bttn1;
    public SelectDifficultyBttn bttn2;
    public SelectDifficultyBttn bttn3;

    public UILabel description;

    private SelectDifficultyBttn.Difficulty selected;

    public void show(int levelId) {
        levelTitle.text = LocDB.Get("#level_" +  levelId + "_name");

        // The level image is the first sprite of a SpriteStore loaded from Resources. If the store
        // is missing, only a warning is logged and the previous image stays.
        SpriteStore store = Resources.Load<SpriteStore>("levels/level_" + levelId + "/store");
        
        if (store == null) {
            Debug.LogWarning("Invalid sprites store : " + "levels/level_" + levelId);
        } else {
            levelImg.sprite2D = store.resourcesSprites[0];
        }

        LevelRewardsData rewards = Global.instance.findLevelRewardsData(levelId);
        LevelSave levelSave = Global.instance.playerManager.findLevelSave(levelId);
        LevelResultSave resultSave = levelSave.findOrCreateMode(0);

        // isLocked becomes true once a difficulty has no stars and never resets, so every higher
        // button is locked. For example, Normal with 2 stars and Hard with 0 leaves Normal and
        // Hard unlocked, locks Hardcore, and preselects Hard.
        bool isLocked = false;
        SelectDifficultyBttn firstNotLocked = null;

        int gold = Global.instance.playerManager.getLevelReward(levelId, 3, 0);
        bttn1.init(gold, resultSave == null ? 0 : resultSave.stars, isLocked);
        if (resultSave == null || resultSave.stars == 0) {
            isLocked = true;
            firstNotLocked = bttn1;
        }
        resultSave = levelSave.findOrCreateMode(1);
        if (resultSave != null) {
            gold = Global.instance.playerManager.getLevelReward(levelId, 3, 1);
            bttn2.init(gold, resultSave.stars, isLocked);
            if (!isLocked) {
                firstNotLocked = bttn2;
            }
        } 

        // This tests the mode 1 save, so Hardcore locks when Hard has no stars; the Normal button
        // is never locked.
        if (resultSave == null || resultSave.stars == 0) {
            isLocked = true;
        }
        resultSave = levelSave.findOrCreateMode(2);
        if (resultSave != null) {
            gold = Global.instance.playerManager.getLevelReward(levelId, 3, 2);     
            bttn3.init(gold, resultSave.stars, isLocked);
            if (!isLocked) {
                firstNotLocked = bttn3;
            }
        } 

        List<TrapInInventorySave> savedTraps = Global.instance.playerManager.getTrapsInventory();
        // Exactly three trap slots are filled, and any slot beyond the saved inventory gets null.
        // The traps array needs at least three entries.
        for (int i = 0; i < 3; i++) {
            if (savedTraps.Count > i) {
                traps[i].init(savedTraps[i]);
            } else {
                traps[i].init(null);
            }
        }

        // An allowedAnts value of 0 to 3 shows that many ant icons, counting from ant1.
        ant1.gameObject.SetActive(rewards.allowedAnts > 0);
        ant2.gameObject.SetActive(rewards.allowedAnts > 1);
        ant3.gameObject.SetActive(rewards.allowedAnts > 2);
        int antsMercs = Global.instance.playerManager.antMercenariesCount;
        antsCount.text = antsMercs.ToString();

        base.show();

        // firstNotLocked stays null when Normal has stars but the mode 1 save is null, and then no
        // button is preselected.
        if (firstNotLocked != null) {
            firstNotLocked.GetComponent<UIToggle>().value = true;
        }
    }

    public override void hide() {
        base.hide();
    }

    public override void onHideAnimationEnded() {
        base.onHideAnimationEnded();

        // The sprite reference is dropped before UnloadUnusedAssets, so nothing still refers to
        // the level image loaded from Resources and it can be freed.
        levelImg.sprite2D = null;
        Resources.UnloadUnusedAssets();
    }

    public void onSelectDiff() {
        UIToggle toggle = UIToggle.current;
        // A toggle group also reports the toggle being switched off, so only the one being
        // switched on updates the selection.
        if (toggle.value) {
            selected = toggle.GetComponent<SelectDifficultyBttn>().difficulty;
            PStateSelectDifficulty state = States.State<PStateSelectDifficulty>();
            switch (selected) {
                case SelectDifficultyBttn.Difficulty.Normal:
                    state.difficulty = 0;
                    break;
                case SelectDifficultyBttn.Difficulty.Hard:
                    state.difficulty = 1;
                    break;
                case SelectDifficultyBttn.Difficulty.Hardcore:
                default:
                    // Any other enum value is treated as Hardcore, which is 2.
                    state.difficulty = 2;
                    break;

            }
        }
    }

    public void onOKClick() {
        States.State<PStateSelectDifficulty>().onOKClick();
    }

    public void onCancelClick() {
        States.State<PStateSelectDifficulty>().onCancelClick();
    }
}

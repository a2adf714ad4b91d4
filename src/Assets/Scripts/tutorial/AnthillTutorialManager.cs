/*
 * Shows anthill tutorial hints from the shared TutorialSave cached in Awake. Opening the anthill
 * points at one button in a fixed priority order. Opening each screen shows timed hints on that
 * screen and bumps the counters and flags that the next anthill visit checks.
 */
using UnityEngine;

public class AnthillTutorialManager : TutorialManager
{
    private TutorialSave tutorial;

    public TutorialHintConfig itemsListHint;
    public TutorialHintConfig itemUpgradesHint;
    public TutorialHintConfig equippedItemsHint;
    public TutorialHintConfig itemsArmorHint;

    public TutorialHintConfig trapsListHint;
    public TutorialHintConfig trapUpgradesHint;
    public TutorialHintConfig equippedTrapsHint;

    public TutorialHintConfig upgradesResetHint;
    public TutorialHintConfig upgradesBuyHint;

	public Transform shopButton;
	public Transform skillsButton;
	public Transform upgradesButton;
	public Transform trapsButton;
	public Transform achievmentsButton;
	public Transform enciclopediaButton;
    
    void Awake()
    {
        tutorial = Global.instance.playerManager.tutorial;
    }

    public void onAnthillOpened()
    {
        if (tutorial.numOfWins == 0) // first battle not completed
        {
            return;
        }

        // Only the first missing step gets a hint: upgrades, then king, then traps if any are
        // owned, then shop. Only the upgrades hint carries an id, which destroyAllHints later
        // completes.
        if (tutorial.upgradesWasOpened == 0)
        {
            showHint(upgradesButton, LocDB.Get("#hint_go_to_upgrades"), TutorialManager.ANTHILL_UPGRADES);
        }
        else if (tutorial.skillsWasOpened == 0)
        {
            showHint(skillsButton, LocDB.Get("#hint_go_to_king"), TutorialManager.NONE);
        }
        else if (Global.instance.playerManager.getTraps().Count > 0 && !tutorial.trapTutorialInAnthillShowed)
        {
            showHint(trapsButton, LocDB.Get("#hint_go_to_traps"), TutorialManager.NONE);
        }
        else if (tutorial.shopWasOpened == 0)
        {
            showHint(shopButton, LocDB.Get("#hint_go_to_shop"), TutorialManager.NONE);
        }
    }

    public void onShopOpened()
    {
    }

    public void onSkillsOpened()
    {
        // skillsWasOpened rises on every visit: the first visit shows three five-second hints, the
        // second shows the armor hint, and later visits show none.
        if (tutorial.skillsWasOpened < 1)
        {
            showHint(itemsListHint, LocDB.Get("#hint_items_list"), TutorialManager.NONE, 5f);
            showHint(itemUpgradesHint, LocDB.Get("#hint_item_upgrades"), TutorialManager.NONE, 5f);
            showHint(equippedItemsHint, LocDB.Get("#hint_items_equipped"), TutorialManager.NONE, 5f);
        }
        else if (tutorial.skillsWasOpened < 2)
        {
            showHint(itemsArmorHint, LocDB.Get("#hint_items_armor"), TutorialManager.NONE, 5f);
        }

        // Counted even when no hint is shown, so it keeps growing past 2.
        tutorial.skillsWasOpened++;
    }

    public void onUpgradesOpened()
    {
        if (tutorial.upgradesWasOpened < 1)
        {
            // Incremented only here, so the counter stops at 1 after the first visit.
            tutorial.upgradesWasOpened++;

            showHint(upgradesResetHint, LocDB.Get("#hint_upgrades_reset"), TutorialManager.NONE, 5f);
            showHint(upgradesBuyHint, LocDB.Get("#hint_upgrades_buy"), TutorialManager.NONE, 5f);
        }
    }

    public void onTrapsOpened()
    {
        // Shares its condition with the anthill traps hint, so setting the flag below also stops
        // the button hint.
        if (Global.instance.playerManager.getTraps().Count > 0 && !tutorial.trapTutorialInAnthillShowed)
        {
            showHint(trapsListHint, LocDB.Get("#hint_traps_list"), TutorialManager.NONE, 5f);
            showHint(trapUpgradesHint, LocDB.Get("#hint_trap_upgrades"), TutorialManager.NONE, 5f);
            showHint(equippedTrapsHint, LocDB.Get("#hint_traps_equipped"), TutorialManager.NONE, 5f);

            tutorial.trapTutorialInAnthillShowed = true;
        }
    }
}

/*
 * Sets up the map screen. It shows the top resource panel and scrolls the map to the world of the
 * player's last level. While the last level is 1, it hides the anthill and shop buttons and the
 * resource "add" controls.
 */
using UnityEngine;

public class MapGUI : MonoBehaviour {
    public TopPanelGameResources topPanel;
    public MapScroller mapScroller;
    public MapTutorialManager mapTutorial;

    public UIButton anthillButton;
    public UIButton shopButton;
    public UISprite addGoldPlus;
    public UISprite addCrystalsPlus;
    public UISprite addAntsPlus;
    public BoxCollider addGoldCollider;
    public BoxCollider addCrystalsCollider;
    public BoxCollider addAntsCollider;

    public MapBattleDialog battleDialog;

    public void show() {
        topPanel.show();

        int lastLevel = Global.instance.playerManager.getLastLevel();

        // Levels 1–10 map to world 0, 11–20 to world 1, and 21 and up to world 2. For example,
        // level 25 gives ceil(2.5 - 1) = 2, and level 35 gives 3, which is clamped to 2.
        int focusWorld = Mathf.Clamp(Mathf.CeilToInt((Global.instance.playerManager.getLastLevel() / 10f) - 1), 0, 2);
        mapScroller.updateFocus(focusWorld);

        bool showGUIElements = !(lastLevel == 1);

        anthillButton.gameObject.SetActive(showGUIElements);
        shopButton.gameObject.SetActive(showGUIElements);
        addGoldPlus.enabled = showGUIElements;
        addCrystalsPlus.enabled = showGUIElements;
        addAntsPlus.enabled = showGUIElements;
        addGoldCollider.enabled = showGUIElements;
        addCrystalsCollider.enabled = showGUIElements;
        addAntsCollider.enabled = showGUIElements;

        // The battle dialog always starts hidden when the map is shown.
        battleDialog.gameObject.SetActive(false);
    }
    public void hide() {
        topPanel.hide();
    }

    public void onExitClick() {
        States.Change<MainMenuState>();
    }
}

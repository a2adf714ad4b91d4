/*
 * Receives main menu button callbacks and turns them into actions. Navigation goes through
 * MainMenuState, and the share button publishes a localized feed post through FacebookHelper. Link
 * buttons open external pages, and the numbered buttons start a battle at a fixed level.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{


    public GameObject mainMenuPanel;
    public GameObject mainMenu;

    //********** Intro video ********** 
    public string introVideoPath = "IntroVideo.mpg";

    public float introDuration = 10f;
    //********** ********** 
    public void onPlayClick()
    {
        States.State<MainMenuState>().goToMap();

    }

    public void onSettingsClick()
    {
        States.State<MainMenuState>().onSettingsClick();
    }

    public void onCreditsClick()
    {
        States.State<MainMenuState>().onCreditsClick();
    }

    public void onFBClick()
    {
        // All four feed texts come from LocDB keys; the link is the same localized address that
        // onJoinPlusClick opens.
        FacebookHelper.publishFeed(LocDB.Get("#kingofbugs_url"), LocDB.Get("#facebook_link_name"), LocDB.Get("#facebook_link_description"), LocDB.Get("#facebook_link_caption"), this);
    }

    public void onShopClick()
    {
        Application.OpenURL("http://www.shop.example");
    }

    public void onPrivacyPolicy()
    {
        Application.OpenURL("http://studio.example/en/games/king-of-bugs/pp");
    }

    public void onJoinFbClick()
    {
        Application.OpenURL("https://m.facebook.com/examplegame");
    }

    public void onJoinInstClick()
    {
        Application.OpenURL("https://instagram.com/examplegame");
    }

    public void onJoinVkClick()
    {
        Application.OpenURL("https://vk.com/examplegame");
    }

    public void onJoinPlusClick()
    {
        Application.OpenURL(LocDB.Get("#kingofbugs_url"));
    }

    public void onTwitterClick()
    {
    }


    /// <summary>
    /// Each of these buttons starts the battle directly at the level in its name; e.g. on7Click
    /// loads level 7.
    /// </summary>
    public void on4Click()
    {
        onStartLevelClick(4);
    }

    public void on5Click()
    {
        onStartLevelClick(5);
    }

    public void on7Click()
    {
        onStartLevelClick(7);
    }

    public void on12Click()
    {
        onStartLevelClick(12);
    }

    /// <summary>
    /// levelToLoad must be set on the BattleState instance before States.Change, because the change
    /// is handed that same instance.
    /// </summary>
    private void onStartLevelClick(int level)
    {
        BattleState state = States.State<BattleState>();
        state.levelToLoad = level;
        States.Change(state);
    }
}

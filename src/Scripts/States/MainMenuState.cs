/*
 * Drives the main menu as a state: on enter it finds the scene's MainMenuController, shows its
 * menu and starts the achievements service with an empty callback. Pausing and resuming hide and
 * reshow the menu panel while another state sits on top. Button handlers push the settings or
 * credits state or change to the map, and debug builds add buttons to reset progress and clear
 * transactions.
 */
using UnityEngine;

/// <summary>
/// Main menu state. Shows all required elements of main menu.
/// </summary>
public class MainMenuState : BaseState
{
    private MainMenuController gui;

    private static System.Action<bool> pw;

    #region State Members

    public override void OnEnter()
    {
        base.OnEnter();

        // The found controller is kept until OnExit clears it, and OnPaused and OnResume act on it
        // in between.
        gui = FindObjectOfType<MainMenuController>();

        gui.mainMenu.SetActive(true);

        AchievementsManager.initiate(delegate(bool success)
        {

        });
    }

    public override void OnExit()
    {
        base.OnExit();

        gui = null;
    }

    public override void OnPaused()
    {
        base.OnPaused();

        gui.mainMenuPanel.SetActive(false);
    }

    public override void OnResume()
    {
        base.OnResume();
        // Once OnExit has cleared gui, resuming leaves the panel alone.
        if (gui != null)
        {
            gui.mainMenuPanel.SetActive(true);
        }
    }
    #endregion

    #region Debug GUI

    private void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            if (GUILayout.Button("Reset player progress"))
            {
                Global.instance.playerManager.resetPlayer();
            }
            if (GUILayout.Button("Clear transactions"))
            {
                Unibiller.clearTransactions();
            }
        }
    }

    #endregion

	public void onSettingsClick() {
        // The flag is set on the settings state before pushing it, so it is already in place when
        // that state enters.
        States.State<PSettingsState>().fromMainMenu = true;
        States.Push<PSettingsState>();
	}

    public void onCreditsClick()
    {
        States.Push<PCreditsState>();
    }

	public void goToMap () {
        States.Change<MapState>();
	}

    private System.Collections.IEnumerator playVideo() {
        Handheld.PlayFullScreenMovie(gui.introVideoPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

        // The menu reappears only after the configured intro duration, whether or not the movie
        // ended sooner.
        yield return new WaitForSeconds(gui.introDuration);

        gui.mainMenu.SetActive(true);
    }
}

/*
 * Runs the rate-the-app prompt: entering finds the RateGUI and shows its window, and exiting hides
 * it. A star click logs the rating with the player's level and marks the app rated, and high
 * ratings close the prompt while low ones open a feedback dialog.
 */
using UnityEngine;

public class PRateState : BaseState
{
    private RateGUI gui;

    #region State Members

    public override void OnEntered()
    {
        base.OnEntered();

        gui = FindObjectOfType<RateGUI>();

        gui.window.show();
    }

    public override void OnExit()
    {
        base.OnExit();

        if (gui != null)
        {
            gui.window.hide();
            gui = null;
        }
    }

    #endregion

    #region GUI Callbacks

    public void onStarClick(int starID)
    {
        MixpanelHelper.rateApp(starID, Global.instance.playerManager.playerLevel);

        PlayerPrefs.SetInt("app_rated", 1);
        // For example, starID 3 shows the feedback dialog, while 4 pops the state straight away.
        if (starID >= 4)
        {
            States.Pop();
        }
        else
        {
            gui.leaveFeedbackDialog.show();
        }
    }

    public void onSkipClick()
    {
        States.Pop();
    }

    public void onFeedbackYesClick()
    {
		gui.leaveFeedbackDialog.hide();
        if (LocDB.Instance().curLangID == "RU")
        {
			Application.OpenURL("https://m.facebook.com/examplestudio");
        }
        else
        {
			Application.OpenURL("https://m.facebook.com/examplestudio");
        }
        States.Pop();
    }

    public void onFeedbackNoClick()
    {
        gui.leaveFeedbackDialog.hide();
        States.Pop();
    }
    #endregion

}

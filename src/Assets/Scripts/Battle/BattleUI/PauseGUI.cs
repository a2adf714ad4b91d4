/*
 * Pause overlay. show activates the panel, plays the top tween forward and the consumables and
 * traps tweens in reverse; hide does the opposite. Restart and exit open a confirmation dialog and
 * store the matching PPauseState action. Confirm runs that action, then clears it and closes the
 * dialog; cancel only closes it.
 */
using UnityEngine;

public class PauseGUI : MonoBehaviour {

    public GameObject pausePanel;
    public BattleDialog settingsWindow;
    public BattleDialog restartDialog;
    public BattleDialog exitDialog;
    public TweenPosition topPanelTween;
    public TweenPosition consumablesTween;
    public TweenPosition trapsTween;

    private BattleDialog currenDialog;
    private System.Action currentAction;

    public void show()
    {
        pausePanel.SetActive(true);
        topPanelTween.PlayForward();
        consumablesTween.PlayReverse();
        trapsTween.PlayReverse();
    }

    public void hide()
    {
        pausePanel.SetActive(false);
        topPanelTween.PlayReverse();
        consumablesTween.PlayForward();
        trapsTween.PlayForward();
    }

    public void onSettingsBttnClick()
    {
        States.Push<PSettingsState>();
    }

    public void onRestartBttnClick()
    {
        showDialog(restartDialog);
        // The action is stored after the dialog opens, and it runs only if Confirm is clicked.
        currentAction = States.State<PPauseState>().onRestartBattle;
    }

    public void onExitBttnClick()
    { 
        showDialog(exitDialog);
        currentAction = States.State<PPauseState>().onExitBattle;
    }

    public void onPlayBttnClick()
    {
        States.State<PPauseState>().onResumeBattle();
    }

    public void onInfoBttnClick()
    { 

    }

    public void onConfirmClick()
    {
        // Confirm with no stored action still closes the dialog.
        if (currentAction != null)
        { 
            currentAction();
        }

        hideDialog();
    }

    public void onCancelClick()
    {
        hideDialog();
    }

    private void showDialog(BattleDialog dialog)
    { 
        currenDialog = dialog;
        currenDialog.show();
    }

    /// <summary>
    /// Requires showDialog to have run first, because currenDialog is set only there.
    /// </summary>
    private void hideDialog()
    {
        currentAction = null;
        currenDialog.hide();
    }

}

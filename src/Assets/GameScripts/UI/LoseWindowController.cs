/*
 * Shows or hides the lose window and forwards the restart and exit buttons to PBattleLoseState;
 * show also enables the Animator.
 */
using UnityEngine;

public class LoseWindowController : MonoBehaviour
{
    public void show()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().enabled = true;
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void onRestartClick()
    {
        States.State<PBattleLoseState>().restart();
    }

    public void onExitClick()
    {
        States.State<PBattleLoseState>().exit();
    }
}

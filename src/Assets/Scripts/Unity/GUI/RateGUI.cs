/*
 * Holds scene references to the rate window and the leave-feedback dialog.
 */
using UnityEngine;

public class RateGUI : MonoBehaviour {
    public RateWindow window;
    public LeaveFeedbackDialog leaveFeedbackDialog;
}

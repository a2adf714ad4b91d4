/*
 * Passes show and hide calls through to its DagobaWindow.
 */
using UnityEngine;

public class DagobaGUI : MonoBehaviour {
    public DagobaWindow window;

    public void show() {
        window.show();
    }

    public void hide() {
        window.hide();
    }
}

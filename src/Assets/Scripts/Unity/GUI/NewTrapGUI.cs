/*
 * Passes show and hide calls through to its NewTrapWindow.
 */
using UnityEngine;

public class NewTrapGUI : MonoBehaviour {
    public NewTrapWindow window;

    public void show(TrapData trap) {
        window.show(trap);
    }

    public void hide() {
        window.hide();
    }
}

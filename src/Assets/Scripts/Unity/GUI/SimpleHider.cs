/*
 * Runs its onPress delegates when the object is pressed down; releasing it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleHider : MonoBehaviour {
    public List<EventDelegate> onPress = new List<EventDelegate>();

    public void OnPress(bool isPressed) {
        if (isPressed) {
            EventDelegate.Execute(onPress);
        }
    }

}

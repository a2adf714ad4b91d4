/*
 * Holds a scene reference to the window's text label.
 */
using UnityEngine;

public class DagobaFlagsWindow : MonoBehaviour {
    public UILabel text;
}

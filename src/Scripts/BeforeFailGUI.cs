/*
 * Holds the BeforeFailWindow reference for the screen that owns it.
 */
using UnityEngine;

public class BeforeFailGUI : MonoBehaviour 
{
    public BeforeFailWindow window;
}

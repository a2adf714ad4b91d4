/*
 * Holds a scene reference to the difficulty selection window.
 */
using UnityEngine;

public class SelectDifficultyGUI : MonoBehaviour {
    public SelectDifficultyWindow window;

}

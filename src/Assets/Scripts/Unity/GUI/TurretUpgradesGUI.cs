/*
 * Holds scene references to the upgrades window and the anthill controller.
 */
using UnityEngine;

public class TurretUpgradesGUI : MonoBehaviour {
    public UpgradesWindow window;

    public AnthillController anthillController;
}

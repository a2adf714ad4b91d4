/*
 * Holds a reference to an AnthillTurretsBttnController.
 */
using UnityEngine;

public class AntLoaderAnimator : MonoBehaviour {
    public AnthillTurretsBttnController controller;

    public void onDisapier() {

    }

    public void onCame() {

    }

}

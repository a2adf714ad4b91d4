/*
 * When onHidden is called, asks the controller to fire this object's "Start" animator trigger
 * after a random delay.
 */
using UnityEngine;

public class AntMinerAnimator : MonoBehaviour {
    public AnthillTurretsBttnController controller;

    private Animator animator;

    void Start() {
        animator = GetComponent<Animator>();
    }

    public void onHidden() {
        controller.animate(animator, "Start");
    }
}

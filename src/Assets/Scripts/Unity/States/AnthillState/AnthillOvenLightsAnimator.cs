/*
 * Fires the "StartPlay" trigger on Start, and again 1 to 3 seconds after each onAnimFinish call,
 * so the oven light animation loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnthillOvenLightsAnimator : MonoBehaviour {
    private Animator animator;

    void Start() {
        animator = GetComponent<Animator>();

        animator.SetTrigger("StartPlay");
    }

    public void onAnimFinish() {
        StartCoroutine(pause());
    }

    IEnumerator<WaitForSeconds> pause() {
        float duration = UnityEngine.Random.Range(1f, 3f);
        yield return new UnityEngine.WaitForSeconds(duration);
        animator.SetTrigger("StartPlay");
    }
}

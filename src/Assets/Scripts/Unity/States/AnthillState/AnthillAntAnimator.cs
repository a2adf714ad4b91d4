/*
 * Replays a sprite animation from the start again and again, waiting a random time between min and
 * max seconds before each replay.
 */
using UnityEngine;
using System.Collections;

public class AnthillAntAnimator : MonoBehaviour {
    public float min;
    public float max;

    private float duration;

    void Start() {
        animate();
    }

    private void animate() {
        StartCoroutine(animateCoroutine());
    }

    /// <summary>
    /// Each run starts the next run through animate, so the loop goes on until the object's
    /// coroutines stop.
    /// </summary>
    IEnumerator animateCoroutine() {
        duration = UnityEngine.Random.Range(min, max);
        yield return new UnityEngine.WaitForSeconds(duration);
        GetComponent<UISpriteAnimation>().ResetToBeginning();
        animate();
    }
}

/*
 * Fires an animator trigger after a random delay between waitingRange.x and waitingRange.y
 * seconds, and each call runs in its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class AnthillTurretsBttnController : MonoBehaviour {
    public Vector2 waitingRange;

    public void animate(Animator a, string triggerName) {
        StartCoroutine(showMiner(a, triggerName));
    }

    IEnumerator showMiner(Animator a, string triggerName) {
        float r = UnityEngine.Random.Range(waitingRange.x, waitingRange.y);
        yield return new WaitForSeconds(r);
        a.SetTrigger(triggerName);
    }
}

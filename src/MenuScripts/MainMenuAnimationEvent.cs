/*
 * Switches off the Animator component on this GameObject when called.
 */
using UnityEngine;

public class MainMenuAnimationEvent : MonoBehaviour
{
    public void disableAnimatior()
    {
        GetComponent<Animator>().enabled = false;
    }
}

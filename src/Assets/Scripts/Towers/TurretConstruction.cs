/*
 * Plays a build sound on Start, runs onBuilt at most once from onAnimBuild, and destroys its
 * object from onAnimComplete.
 */
using UnityEngine;
using System;

public class TurretConstruction : MonoBehaviour
{
    public Action onBuilt;
    public AudioClip sound;

    void Start()
    {
        Global.instance.soundManager.playSound(sound);
    }

    public void onAnimBuild()
    {
        if (onBuilt != null)
        {
            onBuilt();
            onBuilt = null;
        }
    }
    public void onAnimComplete()
    {
        Destroy(gameObject);
    }
}

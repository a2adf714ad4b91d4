/*
 * Destroys its own GameObject waitTime seconds after Start, using a coroutine started by name.
 * WaitForSeconds runs on scaled time, so a zero timeScale holds off the destruction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AutoDestructByFX : MonoBehaviour
{
    public float waitTime = 5f;

    void Start()
    {
        StartCoroutine("destroySelf");
    }

    IEnumerator destroySelf()
    {
        yield return new WaitForSeconds(waitTime);
        UnityEngine.Object.Destroy(gameObject);
    }
}

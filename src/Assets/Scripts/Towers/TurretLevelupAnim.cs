/*
 * Destroys its own object once the level-up animation reports completion.
 */
using UnityEngine;

public class TurretLevelupAnim : MonoBehaviour {

    public void onAnimCompleted()
    {
        Destroy(gameObject);
    }
}

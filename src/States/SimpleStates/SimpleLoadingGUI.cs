/*
 * A loading curtain. The "Close" trigger plays it in and onClosed starts SimpleLoadingState
 * loading. The "Open" trigger plays it out, then onOpened destroys the parent object, which takes
 * this object with it, and frees unused assets.
 */
using UnityEngine;

public class SimpleLoadingGUI : MonoBehaviour {
    public GameObject objectToDestroy {
        get {
            return transform.parent.gameObject;
        }
    }

    public void startClosing() {
        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("Close");
    }

    public void onClosed() {
        States.State<SimpleLoadingState>().startLoading();
    }

    public void startOpening() {
        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("Open");
    }

    public void onOpened() {
        Destroy(objectToDestroy);
        Resources.UnloadUnusedAssets();
    }
}

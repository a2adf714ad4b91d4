/*
 * A slide-in info window that hides when OK is clicked, and deactivates itself only when the hide
 * tween ends.
 */
using UnityEngine;

public class TransactionInfoWindow : MonoBehaviour {
    public TweenPosition tp;
    
    private bool _isHiding = false;

    public void show() {
        gameObject.SetActive(true);
        _isHiding = false;

        tp.PlayForward();
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void hide() {
        _isHiding = true;

        tp.PlayReverse();
        tp.ResetToBeginning();
        // After PlayReverse, the reset jumps to the tween's fully shown end, so the reverse always
        // plays out in full.
        tp.PlayReverse();        
    }
    
     public void onAnimationEnded() {
        if (_isHiding) {
            gameObject.SetActive(false);
        }
    }

    public void onOkClick() {
        hide();
    }
}

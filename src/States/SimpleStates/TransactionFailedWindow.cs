/*
 * A slide-in window shown after a failed purchase. Yes and No pass the choice to the current
 * IBillingState and then slide the window out.
 */
using UnityEngine;

public class TransactionFailedWindow : MonoBehaviour {
    public TweenPosition tp;
    public UILabel descLabel;

    private bool _isHiding = false;

    public void show(string errorCode) {
        descLabel.text = LocDB.Get("#billing_error_desc");
        gameObject.SetActive(true);
        _isHiding = false;

        // Play, reset, play makes the tween restart from its beginning in the forward direction,
        // even if it was midway or had finished.
        tp.PlayForward();
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void hide() {
        _isHiding = true;

        tp.PlayReverse();
        tp.ResetToBeginning();
        tp.PlayReverse();
    }

    public void onAnimationEnded() {
        // The show animation also ends here, so only a hide deactivates the window.
        if (_isHiding) {
            gameObject.SetActive(false);
        }
    }

    public void onYesClick() {
        IBillingState state = States.Current as IBillingState;
        // If the current state does not implement IBillingState, only a warning is logged and the
        // window still hides.
        if (state == null) {
            Debug.LogWarning("Current state is not IBillingState");
        } else {
            state.repeatPurchase();
        }
        hide();
    }

    public void onNoClick() {
        IBillingState state = States.Current as IBillingState;
        if (state == null) {
            Debug.LogWarning("Current state is not IBillingState");
        } else {
            state.cancelPurchase();
        }
        hide();
    }
}

/*
 * An NGUI button that shows its highlight object while pressed and hides it on release.
 */
using UnityEngine;

public class HighlightButton : UIButton {
    public GameObject highlight;

    protected override void OnPress(bool isPressed) {
        // A disabled button ignores the press entirely, so the highlight is left alone too.
        if (isEnabled) {
            base.OnPress(isPressed);

            if (isPressed) {
                highlight.gameObject.SetActive(true);
            } else {
                highlight.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Renders one tutorial hint. init turns on the arrow sprite named by the config and pivots the
 * label to match, and hideAfter plays the Hide animation before destroying the object. placeArrow
 * copies a transform onto an arrow and picks the label pivot and the bob direction from its
 * rotation.
 */
using System.Collections;
using UnityEngine;

public class TutorialHint : MonoBehaviour
{
    public UILabel text;
    public UISprite back;
    public UISprite arrowBL;
    public UISprite arrowBR;
    public UISprite arrowB;
    public UISprite arrowT;
    public TweenPosition animated;

    public void init(TutorialHintConfig config, string s)
    {
        switch (config.type)
        {
            case TutorialArrowType.B:
                arrowB.gameObject.SetActive(true);
                text.pivot = UIWidget.Pivot.Bottom;
                break;

            case TutorialArrowType.T:
                arrowT.gameObject.SetActive(true);
                text.pivot = UIWidget.Pivot.Top;
                break;

            case TutorialArrowType.BL:
                arrowBL.gameObject.SetActive(true);
                text.pivot = UIWidget.Pivot.BottomLeft;
                break;

            case TutorialArrowType.BR:
                arrowBR.gameObject.SetActive(true);
                text.pivot = UIWidget.Pivot.BottomRight;
                break;

            // Types outside the four cases fall back to the bottom arrow.
            default:
                arrowB.gameObject.SetActive(true);
                text.pivot = UIWidget.Pivot.Bottom;
                break;
        }

        text.text = s;
    }

    public void onClick()
    {
    }

    private void placeArrow(Transform t, UISprite arrow)
    {
        arrow.transform.localRotation = t.localRotation;
        arrow.transform.localPosition = t.localPosition;

        // Unity reports eulerAngles.z from 0 to 360, so 270 gives a top pivot and 45 a bottom
        // pivot.
        if (t.localRotation.eulerAngles.z > 90)
        {
            text.pivot = UIWidget.Pivot.Top;
        }
        else
        {
            text.pivot = UIWidget.Pivot.Bottom;
        }

        float angle = Mathf.Abs(t.localRotation.eulerAngles.z);
        // Rotations within one degree of 90 or 270 bob sideways by 30; all others bob vertically
        // by 10.
        if ((89 < angle && angle < 91) || (269 < angle && angle < 271))
        {
            animated.to = new Vector3(30, 0, 0);
        }
        else
        {
            animated.to = new Vector3(0, 10, 0);
        }
    }
    
    public void hideAfter(float time)
    {
        StartCoroutine(destroyAfter(time));
    }

    private IEnumerator destroyAfter(float time)
    {
        // Zero or negative time hides at once, as destroyAllHints does with 0.
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }

        // Needs an Animator with a Hide trigger; the half-second wait lets it play before the
        // object goes.
        var animator = GetComponent<Animator>();
        animator.SetTrigger("Hide");

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}

/*
 * Slides a feedback prompt in from above and out downward with a TweenPosition, and forwards
 * yes/no clicks to the rate state. show and hide first set the tween's start y, then play, reset
 * to the beginning and play again, so each call runs the tween from its start in the new
 * direction.
 */
using UnityEngine;

public class LeaveFeedbackDialog : MonoBehaviour
{
	public TweenPosition tp;

	private bool _isHiding;

	public void show ()
	{
		gameObject.SetActive (true);
		_isHiding = false;
		tp.from.y = 1220;
		tp.PlayForward ();
		tp.ResetToBeginning ();
		tp.PlayForward ();
	}

	public void hide ()
	{
		_isHiding = true;
		tp.from.y = -1220;
		tp.PlayReverse ();
		tp.ResetToBeginning ();
		tp.PlayReverse ();
	}

	public void onAnimationEnded ()
	{
		// Only a hide deactivates the object, so a show animation ending leaves the dialog
		// visible.
		if (_isHiding)
		{
			gameObject.SetActive (false);
		}
	}

	public void onYesClick ()
	{
		PRateState rs = States.State<PRateState> ();
		rs.onFeedbackYesClick ();
	}

	public void onNoClick ()
	{
		PRateState rs = States.State<PRateState> ();
		rs.onFeedbackNoClick ();
	}
}

/*
 * Slides the dialog in from above on show and out downward on hide; the object is deactivated only
 * when onAnimationEnded is called after a hide.
 */
using UnityEngine;

public class BattleDialog : MonoBehaviour
{
	public TweenPosition tp;

	private bool _isHiding;

	public void show()
	{
		gameObject.SetActive(true);
		_isHiding = false;

		tp.from.y = 1100;
		tp.PlayForward();
		tp.ResetToBeginning();
		tp.PlayForward();
	}

	public void hide()
	{
		_isHiding = true;

		tp.from.y = -1100;
		tp.PlayReverse();
		tp.ResetToBeginning();
		tp.PlayReverse();
	}

	public void onAnimationEnded()
	{
		if(_isHiding) 
		{
			gameObject.SetActive(false);
		}
	}
}

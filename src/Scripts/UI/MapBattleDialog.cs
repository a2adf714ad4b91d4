/*
 * Battle prompt that slides in from +1020 and out toward -1020 with the same play, reset, play
 * sequence. Yes asks the map state to start the battle and then hides, and no only hides.
 */
using UnityEngine;

public class MapBattleDialog : MonoBehaviour
{
	public TweenPosition tp;

	private bool _isHiding;

	public void show ()
	{
		gameObject.SetActive (true);
		_isHiding = false;
		tp.from.y = 1020;
		tp.PlayForward ();
		tp.ResetToBeginning ();
		tp.PlayForward ();
	}

	public void hide ()
	{
		_isHiding = true;
		tp.from.y = -1020;
		tp.PlayReverse ();
		tp.ResetToBeginning ();
		tp.PlayReverse ();
	}

	public void onAnimationEnded ()
	{
		// The object is deactivated only after a hide, so a finished show leaves it active.
		if (_isHiding)
		{
			gameObject.SetActive (false);
		}
	}

	public void onYesClick ()
	{
		MapState ms = States.State<MapState> ();
		ms.onToBattleClick ();
		hide ();
	}

	public void onNoClick ()
	{
		hide ();
	}
}

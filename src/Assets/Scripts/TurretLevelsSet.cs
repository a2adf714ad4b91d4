/*
 * Opens and closes a set of three turret level buttons by playing every child tweener forward or
 * in reverse. onAnimationFinished flips isOpened, so it must be called exactly once per finished
 * animation. The level 2 and level 3 buttons take clicks only while the set is open.
 */
using UnityEngine;

public class TurretLevelsSet : MonoBehaviour {
	
	public TurretLevelButton lvl1Bttn;
	public TurretLevelButton lvl2Bttn;
	public TurretLevelButton lvl3Bttn;
	
	private bool isOpened;
	
	public void animateSet ()
	{
		UITweener[] tws = gameObject.GetComponentsInChildren<UITweener>();
		
		foreach(UITweener tw in tws)
		{
			playTween(tw);
		}
	}
	
	public void animateSetFromWindow(bool state)
	{	
		// Does nothing when the set is already in the requested state.
		if (isOpened == state)
		{
			return;
		}
		
		UITweener[] tws = gameObject.GetComponentsInChildren<UITweener>();
		
		foreach(UITweener tw in tws)
		{
			playTween(tw);
		}	
		
	}
	
	public void selectThisSet()
	{
		lvl1Bttn.GetComponent<UIToggle>().value = true;
	}
	
	public void onAnimationFinished()
	{
		isOpened = !isOpened;
		
		lvl2Bttn.collider.enabled = isOpened;
		lvl3Bttn.collider.enabled = isOpened;
	}
	
	private void playTween (UITweener tw)
	{		
		if (!isOpened)
		{
			// Opening waits 0.2 seconds and lasts 0.7 seconds. Closing starts at once and lasts
			// 0.4 seconds.
			tw.delay = 0.2f;
			tw.duration = 0.7f;
			tw.PlayForward();
		}
		else
		{
			tw.delay = 0;
			tw.duration = 0.4f;
			tw.PlayReverse();
		}
	}
}

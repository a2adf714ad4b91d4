/*
 * Forwards animateCounter1 to the scene's WinWindowController, found once in Awake.
 */
using UnityEngine;

public class WinWindowBttns : MonoBehaviour {
	
	WinWindowController controller;

	void Awake () 
	{
		controller = FindObjectOfType <WinWindowController>();
	}

	public void animateCounter1()
	{
		controller.animateRewardLable();
	}
}

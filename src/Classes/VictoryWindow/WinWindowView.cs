/*
 * Forwards startSpawnButtonsHandler to the scene's WinWindowController, found once in Awake.
 */
using UnityEngine;

public class WinWindowView : MonoBehaviour 
{

	WinWindowController controller;
	
	void Awake () 
	{
		controller = FindObjectOfType <WinWindowController>();
	}

	public void startSpawnButtonsHandler()
	{
		controller.spawnButtons();
	}
}

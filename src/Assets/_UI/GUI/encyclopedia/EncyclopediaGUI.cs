/*
 * Passes show and hide straight through to its EncyclopediaWindow.
 */
using UnityEngine;

public class EncyclopediaGUI : MonoBehaviour
{
	public EncyclopediaWindow window;
	
	public void show() {
		window.show();
	}
	
	public void hide() {
		window.hide();
	}
}

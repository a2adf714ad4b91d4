/*
 * Shows and hides the shop by forwarding to its AnimatedWindow.
 */
using UnityEngine;

public class ShopWindow : MonoBehaviour {

	public AnimatedWindow window;
	public string[] atlases;
	public UIToggle bankToggle;
	public BankTab bankTab;

	public void show ()
	{
		window.show();
	}

	public void hide ()
	{
		window.hide();
	}
}

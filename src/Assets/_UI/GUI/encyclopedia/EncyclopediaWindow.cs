/*
 * An animated window with a bugs tab and a turrets tab. Showing it prepares both panels. Switching
 * to the bugs tab first resets the turret selection, then swaps which panel object is active.
 */
using UnityEngine;

public class EncyclopediaWindow : AnimatedWindow
{
	public EncyclopediaBugsWindow bugsPanel;
	public EncyclopediaTurretsWindow turretsPanel;
	
	public override void show () {
		base.show();

		bugsPanel.show();
		bugsPanel.selectFirstBug();
		turretsPanel.init();
	}

	public void onBugsTabSelected() {
		var toggle = UIToggle.current;

		if (toggle.value) {
			turretsPanel.hide();
			turretsPanel.gameObject.SetActive(false);
			bugsPanel.gameObject.SetActive(true);
		}
	}
	
	public void onTurretsTabSelected() {
		var toggle = UIToggle.current;
		
		if (toggle.value) {
			turretsPanel.gameObject.SetActive(true);
			bugsPanel.gameObject.SetActive(false);
		}
	}
}

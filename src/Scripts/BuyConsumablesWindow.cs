/*
 * Tabbed purchase window for ants, health and gears. show fills in names and store prices, falling
 * back to cached prices, then activates the window and switches on one toggle. Each toggle handler
 * records the chosen purchase in PBattleBuyState, shows its page and sets the title and
 * description. Buy and close clicks are forwarded to the same state.
 */
using UnityEngine;

public class BuyConsumablesWindow : MonoBehaviour 
{
	public UIToggle[] toggles;
	public GameObject[] pages;

	public UILabel	title;

	public UILabel	ant1Count;
	public UILabel	ant1Cost;
	public UILabel	ant2Count;
	public UILabel	ant2Cost;
	public UILabel	healthCount;
	public UILabel	healthCost;
	public UILabel	gearsCount;
	public UILabel	gearsCost;

	public UILabel	description;
	
	public void show(int tab)
	{
		PurchasableItem ant1	= Unibiller.GetPurchasableItemById("com.garrator.kob.ant1");
		PurchasableItem ant2	= Unibiller.GetPurchasableItemById("com.garrator.kob.ant2");
		PurchasableItem health	= Unibiller.GetPurchasableItemById("com.garrator.kob.bighp");
		PurchasableItem gears	= Unibiller.GetPurchasableItemById("com.garrator.kob.gears");

		ant1Count.text		= LocDB.Get("#buy_window_label_ants");
		ant1Cost.text		= ant1.localizedPriceString;
		// An empty store price is replaced by the price cached in playerManager for the same id;
		// the same fallback follows for health and gears.
		if (string.IsNullOrEmpty(ant1Cost.text))
		{
			ant1Cost.text = Global.instance.playerManager.getCachedPrice("com.garrator.kob.ant1");
		}
		healthCount.text	= LocDB.Get("#buy_window_label_health");
        healthCost.text		= health.localizedPriceString;
		if (string.IsNullOrEmpty(healthCost.text))
		{
			healthCost.text = Global.instance.playerManager.getCachedPrice("com.garrator.kob.bighp");
		}
		gearsCount.text		= LocDB.Get("#buy_window_label_gears");
        gearsCost.text		= gears.localizedPriceString;
		if (string.IsNullOrEmpty(gearsCost.text))
		{
			gearsCost.text = Global.instance.playerManager.getCachedPrice("com.garrator.kob.gears");
		}
		
        gameObject.SetActive(true);
		
		// tab must be a valid index into toggles; turning a toggle on raises its change handlers,
		// one of the toggle methods below.
		toggles[tab].value = true;
	}
	
	public void hide()
	{
        gameObject.SetActive(false);
	}
	
	public	void	onAntToggle()
	{
		// UIToggle.current is the toggle whose change caused this call; the handler runs on both
		// on and off, so the page follows the value and the flag in PBattleBuyState is cleared
		// when the tab is left.
		UIToggle toggle = UIToggle.current;
		States.State<PBattleBuyState>().isAntPurchase = toggle.value;
		pages[0].SetActive(toggle.value);

		if (toggle.value)
		{
			title.text			= LocDB.Get("#buy_window_title_ants");
			description.text	= LocDB.Get("#buy_window_desc_ants");
		}
		
		// An active tab's collider is disabled so it cannot be clicked again, and it is re-enabled
		// when the toggle turns off.
		toggle.GetComponent<BoxCollider>().enabled	= !toggle.value;
	}
	
	public	void	onHealthToggle()
	{
		UIToggle toggle = UIToggle.current;
		States.State<PBattleBuyState>().isBigPotionPurchase = toggle.value;
		pages[1].SetActive(toggle.value);

		if (toggle.value)
		{
			title.text			= LocDB.Get("#buy_window_title_health");
			description.text	= LocDB.Get("#buy_window_desc_health");
		}

		toggle.GetComponent<BoxCollider>().enabled	= !toggle.value;
	}
	
	public	void	onGearsToggle()
	{
		UIToggle toggle = UIToggle.current;
		States.State<PBattleBuyState>().isGearsBagPurchase = toggle.value;
		pages[2].SetActive(toggle.value);

		if (toggle.value)
		{
			title.text			= LocDB.Get("#buy_window_title_gears");
			description.text	= LocDB.Get("#buy_window_desc_gears");
		}

		toggle.GetComponent<BoxCollider>().enabled	= !toggle.value;
	}

	public	void	onBuyAnt1()
	{
		States.State<PBattleBuyState>().onBuyAnt1Click();
	}
	
	public	void	onBuyAnt2()
	{
	}
	
	public	void	onBuyHPClick()
	{
		States.State<PBattleBuyState>().onBuyHPClick();
	}
	
	public	void	onBuyGearsClick()
	{
		States.State<PBattleBuyState>().onBuyGearsClick();
	}
	
	public	void	onCloseClick()
	{
		States.State<PBattleBuyState>().onCloseWindow();
	}
}

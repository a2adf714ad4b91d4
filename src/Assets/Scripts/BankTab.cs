/*
 * Shows the bank tab and, on its first show only, fills eight BankItem buttons with fixed types,
 * counts and product ids. Each show raises the tutorial's shop-opened counter, activates the tab
 * and refreshes the parent UIPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using Unibill;

public class BankTab : MonoBehaviour {

	public List<BankItem> buttons;
	public UILabel noInternetLabel;

	private bool isInited = false;

	private void Start ()
	{

	}

	private void OnDestroy ()
	{
	}

	public void show ()
	{
		Global.instance.playerManager.tutorial.shopWasOpened++;

		// isInited keeps initButtons to one run per tab instance, so later shows reuse the prices
		// read that first time.
		if (!isInited)
		{
			initButtons();
		}
		gameObject.SetActive(true);		
		transform.parent.GetComponent<UIPanel>().Refresh();
	}

	public void hide ()
	{
		gameObject.SetActive(false);
	}

	public void onBuyClick ()
	{
		BankItem item = UIButton.current.transform.parent.GetComponent<BankItem>();
	}

	private void initButtons ()
	{
		// buttons must hold at least eight entries, since indices 0 to 7 are filled in order.
		buttons[0].init(BankItem.PurchaseType.Gold, 1000, "com.garrator.kob.gold1");
		buttons[1].init(BankItem.PurchaseType.Gold, 5000, "com.garrator.kob.gold2");

		buttons[2].init(BankItem.PurchaseType.Crystals, 10, "com.garrator.kob.crystal1");
		buttons[3].init(BankItem.PurchaseType.Crystals, 50, "com.garrator.kob.crystal2");

		buttons[4].init(BankItem.PurchaseType.AntWorker, 2, "com.garrator.kob.ant1");
		buttons[5].init(BankItem.PurchaseType.AntWorker, 5, "com.garrator.kob.ant2");
		buttons[6].init(BankItem.PurchaseType.AntWorker, 30, "com.garrator.kob.ant3");

		buttons[7].init(BankItem.PurchaseType.Pack, 0, "com.garrator.kob.pack1");

		isInited = true;

		// The no-internet label follows the billing flag only as it was at first initialization
		// and is not updated on later shows.
		noInternetLabel.gameObject.SetActive(!Global.instance.isBillingActive);
	}
}

/*
 * Shows the shop window on its bank tab as a billing state. A purchase logs an analytics start
 * event with price and currency amount, then hands the product id to the billing library.
 * purchaseMade is empty here.
 */
using UnityEngine;

public class PBankState : IBillingState
{
	ShopWindow shopWindow;
	
	public PBankState()
		: base()
	{
		
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// OnExit clears the cached window, so it is normally looked up again on each entry.
		if(shopWindow == null)
		{
			shopWindow = GameObject.FindObjectOfType<ShopWindow>();
		}

		shopWindow.show();
		shopWindow.bankTab.show();
	}

	public override void OnEntered()
	{
		base.OnEntered ();

		if(Global.instance.playerManager.tutorial.tutorIsActive)
		{
			shopWindow.gameObject.GetComponent<AnthillController>().anthillTutorail.onShopOpened();
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		shopWindow.hide();
		shopWindow = null;
	}


	public override void makePurchase (string _id)
	{
		//---------------------------------------
		// Validate
		//---------------------------------------
		if(!Global.instance.isBillingActive)
		{
			// With billing inactive, only the info popup appears and no purchase starts.
			billingGui.showInfo();
			return;
		}


		base.makePurchase (_id);

		// _purchasingItem is read only after the base call.
		PurchasableItem item = Unibiller.GetPurchasableItemById(_purchasingItem);
		// Currency amount reported to analytics. Product ids not listed below report 0.
		int amountMoney = 0;
		int realMoney = Global.getItemPrice(_purchasingItem);
		
		switch(_purchasingItem)
		{
		case "com.garrator.kob.crystal1" :
			amountMoney = 10;
			break;
		case "com.garrator.kob.crystal2" :
			amountMoney = 50;
			break;
		case "com.garrator.kob.pack1" :
			amountMoney = 100;
			break;
		}
		
		MixpanelHelper.purchaseStart(_purchasingItem, item.name, realMoney, amountMoney, Global.instance.playerManager.playerLevel);	
		
		Unibiller.initiatePurchase(_purchasingItem, string.Empty);
		
	}

	protected override void purchaseMade (PurchasableItem item)
	{
	}
}

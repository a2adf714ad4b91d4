/*
 * In-battle purchase popup. The flags set before pushing pick the window page: ant 0, big potion
 * 1, anything else 2. The buy buttons start a purchase of the matching product. On success the
 * optional callback runs once and the state pops; cancelling drops the callback and pops. OnExit
 * resets all flags and the callback, so each push starts from defaults.
 */
using UnityEngine;
using System;

public class PBattleBuyState : IBillingState
{
    public bool isAntPurchase = false;
    public bool isBigPotionPurchase = false;
	public bool isGearsBagPurchase = false;

    public Action callback;

	BattleBuyGUI battleBuyGui;

    public PBattleBuyState()
        : base()
    {

    }

    public override void OnEntered()
    {
        base.OnEntered();

		battleBuyGui = GameObject.FindObjectOfType<BattleBuyGUI>();

        // Ant takes priority over potion when both are set. Every other case, including gears,
        // shows page 2.
        if (isAntPurchase)
        {
			battleBuyGui.buyWindow.show(0);
                               
        }
        else if (isBigPotionPurchase)
        {
			battleBuyGui.buyWindow.show(1);
        }
		else
		{
			battleBuyGui.buyWindow.show(2);
		}
    }

    public override void OnExit()
    {
        base.OnExit();

        isAntPurchase = false;
        isBigPotionPurchase = false;
		isGearsBagPurchase = false;


		// Skipped when no GUI was found in OnEntered.
		if(battleBuyGui)
		{
			battleBuyGui.buyWindow.hide();
			battleBuyGui = null;
		}

        callback = null;
    }

    protected override void purchaseMade(PurchasableItem item)
    {       
        if (callback != null)
        {
            callback();
            // Cleared right after running so it fires at most once.
            callback = null;
        }
        States.Pop();
    }

    public override void cancelPurchase()
    {
        base.cancelPurchase();
        callback = null;
        States.Pop();
    }

    public override void makePurchase(string type)
    {
        //---------------------------------------
        // Validate
        //---------------------------------------
		if(!Global.instance.isBillingActive)
		{
			billingGui.showInfo();
			return;
		}

        base.makePurchase(type);

        PurchasableItem item = Unibiller.GetPurchasableItemById(_purchasingItem);
        
        int realMoney = Global.getItemPrice(_purchasingItem);


        // These items report a currency amount of 0 to analytics.
        MixpanelHelper.purchaseStart(_purchasingItem, item.name, realMoney, 0,Global.instance.playerManager.playerLevel);
        
		Unibiller.initiatePurchase(_purchasingItem, string.Empty);
        
    }

    public void onBuyAnt1Click()
    {
        makePurchase("com.garrator.kob.ant0");
    }

    public void onBuyHPClick()
    {
        makePurchase("com.garrator.kob.bighp");
    }

	public void onBuyGearsClick()
	{
		makePurchase("com.garrator.kob.gears");
	}

    public void onCloseWindow()
    {
		battleBuyGui.buyWindow.hide();
        States.Pop();
    }

    void OnGUI()
    {
       

    }

}

/*
 * Base for billing states. On entry it finds the billing GUI and subscribes to Unibiller's
 * complete, failed and refunded events; on exit it unsubscribes, clears the pending item and hides
 * the GUI. makePurchase records the pending item id, and each handler ignores events for any other
 * id. A completed purchase is sent to analytics, clears the pending id, hides the GUI and passes
 * the item to the subclass's purchaseMade.
 */
using System;

public abstract class IBillingState : BaseState
{
    protected BillingGUI billingGui;
    /// <summary>
    /// Id of the purchase in progress; an empty string means none is pending.
    /// </summary>
    protected string _purchasingItem = string.Empty;


    public override void OnEntered ()
    {
        base.OnEntered();

        billingGui = UnityEngine.Object.FindObjectOfType<BillingGUI>();
    
        Unibiller.onPurchaseCompleteEvent += onPurchaseComplete;
        Unibiller.onPurchaseFailed += onPurchaseFailed;
        Unibiller.onPurchaseRefunded += onPurchaseRefunded;
    }

    public override void OnExit ()
    {
        base.OnExit();
      
        // Unsubscribing mirrors OnEntered, so store events raised after exit no longer reach this
        // state.
        Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
        Unibiller.onPurchaseFailed -= onPurchaseFailed;
        Unibiller.onPurchaseRefunded -= onPurchaseRefunded;

        _purchasingItem = string.Empty;
        
        if (billingGui != null)
        {
            billingGui.hide();
        }
        
        billingGui = null;
    }

    /// <summary>
    /// The base version only shows the hider and records the pending id.
    /// </summary>
    public virtual void makePurchase(string id)
    {
        billingGui.showHider();
        _purchasingItem = id;
    }

    void onPurchaseComplete(Unibill.PurchaseEvent e)
    {
        UnityEngine.Debug.Log("Tes1");

        if (e.PurchasedItem.Id != _purchasingItem)
            return;

        UnityEngine.Debug.Log("Tes2");
        
        int crystalsCount = 0;
        // An id not listed here leaves crystalsCount at 0 in the analytics call.
        switch (_purchasingItem)
        {
            case "com.garrator.kob.crystal1":
        {
                crystalsCount = 10;
                break;
            }
            case "com.garrator.kob.crystal2":
            {
                crystalsCount = 50;
                break;
            }
            case "com.garrator.kob.pack1":
            {
                crystalsCount = 100;
                break;
            }
        }

        UnityEngine.Debug.Log("Tes3");

        int price = Global.getItemPrice(_purchasingItem);

        UnityEngine.Debug.Log("Tes4");

        string type = Global.getItemType(_purchasingItem);

        UnityEngine.Debug.Log("Tes5");

        string cart = Global.getItemCart(_purchasingItem);

        UnityEngine.Debug.Log("Tes6");

        MixpanelHelper.purchaseMade(_purchasingItem, e.PurchasedItem.description, price, crystalsCount,Global.instance.playerManager.playerLevel, cart, e.Receipt);

        GoogleAnalyticsHelper.logItem(e.TransactionId, e.PurchasedItem.name, e.PurchasedItem.Id, string.Empty, System.Convert.ToDouble(e.PurchasedItem.localizedPrice), 1, "USD");
        
        // Clearing the id before purchaseMade makes a repeated completion event for the same item
        // be ignored.
        _purchasingItem = string.Empty;
        
        billingGui.hide();
        
        purchaseMade(e.PurchasedItem);
    }

    void onPurchaseCancelled(PurchasableItem item)
    {
        if (item.Id != _purchasingItem)
            return;
        
        cancelPurchase();
    }

    public virtual void cancelPurchase()
    {
        _purchasingItem = string.Empty;
        billingGui.hide();
    }

    void onPurchaseRefunded(PurchasableItem item)
    {
        if (item.Id != _purchasingItem)
            return;

        _purchasingItem = string.Empty;
    }

    protected void onPurchaseFailed(Unibill.PurchaseFailedEvent item)
    {
        if (item.PurchasedItem.Id != _purchasingItem)
            return;

        // A user cancel goes through the virtual cancelPurchase; any other reason shows an error
        // instead.
        if (item.Reason == Unibill.PurchaseFailureReason.USER_CANCELLED)
        {
            onPurchaseCancelled(item.PurchasedItem);
        }
        else
        {
            // Only the first reported error is shown, with "Unknown" when the list is null or
            // empty.
            if (Unibiller.Errors != null && Unibiller.Errors.Length > 0)
                billingGui.showError(Unibiller.Errors[0].ToString());
            else
                billingGui.showError("Unknown");
        }
    }

    public virtual void repeatPurchase()
    {
        billingGui.showHider();
        
        // Reuses the stored id, so this only repeats the item while a purchase is still pending.
        makePurchase(_purchasingItem);
    }

    protected abstract void purchaseMade(PurchasableItem item);
}

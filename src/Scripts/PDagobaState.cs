/*
 * Base for dagoba popups. Entering finds and shows the DagobaGUI that subclasses fill; exiting
 * hides it and drops the reference. Purchases are started through Unibiller only while billing is
 * active.
 */
using UnityEngine;

public class PDagobaState : IBillingState
{
	protected DagobaGUI _gui;

	public override void OnEntered()
	{
		base.OnEntered();
		_gui = FindObjectOfType<DagobaGUI>();
		_gui.show();
	}

	public override void OnExit()
	{
		base.OnExit();
		if(_gui!=null)
		{
			_gui.hide();
			_gui = null;       
		}
	}

	public override void makePurchase(string id)
	{
		// Without billing, the info window is shown and neither the base purchase step nor
		// Unibiller is called.
		if(!Global.instance.isBillingActive)
		{
			billingGui.showInfo();
			return;
		}
		base.makePurchase(id);
		Unibiller.initiatePurchase(_purchasingItem, string.Empty);
	}

	override protected void purchaseMade(PurchasableItem item)
	{
	}

	public virtual void onCancelClick()
	{
		States.Pop();
	}
}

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

	override protected void purchaseMade(PurchasableItem item)
	{
	}

	public virtual void onCancelClick()
	{
		States.Pop();
	}
}

/*
 * Last-chance popup before a battle is lost. A countdown from pauseBeforeLose runs on unscaled
 * time; when it ends or the player closes the popup, the state pops and the battle's lose() is
 * called. Buying the big potion stops the countdown. A completed purchase runs the callback and
 * pops without losing, while a cancel resumes the countdown where it stopped.
 */
using UnityEngine;
using System;

public class PBeforeFailState : IBillingState 
{
	[HideInInspector]
	public Action callback;

	/// <summary>
	/// Remaining seconds, counted down from pauseBeforeLose.
	/// </summary>
	float timer;
	/// <summary>
	/// Gates the countdown. It is false while a purchase is pending and set back by cancelPurchase.
	/// </summary>
	bool isPlaying;
	
	private BeforeFailGUI _gui;

	public PBeforeFailState()
		: base()
	{
		
	}
	
	public override void OnEntered()
	{
		base.OnEntered();
		
		_gui = GameObject.FindObjectOfType<BeforeFailGUI>();
		_gui.window.show();

		timer = Global.instance.pauseBeforeLose;
		isPlaying = true;
	}

	public override void OnPaused ()
	{
		base.OnPaused ();
		_gui.window.onPause();
	}

	public override void OnResume ()
	{
		base.OnResume ();
		_gui.window.onResume();
	}
	
	public override void OnExit()
	{
		base.OnExit();
		_gui.window.hide();
		_gui = null;
		callback = null;
	}

	public override void OnUpdate ()
	{
		base.OnUpdate ();
		
		if(!isPlaying)
			return;
		
		if (timer <= 0)
		{
			onTimeEnd();
		}
		else
		{
			// Unscaled time keeps the countdown moving even when timeScale is zero.
			timer -= Time.unscaledDeltaTime;
			// Receives remaining and total time, e.g. 1.5 of 3 seconds.
			_gui.window.updateBar(timer, Global.instance.pauseBeforeLose);
		}
	}

	void onTimeEnd ()
	{
		// Popped first, so lose() runs with this popup already off the stack.
		States.Pop();
		States.State<BattleState>().lose();
	}

	public void onCloseClick()
	{
		States.Pop();
		States.State<BattleState>().lose();
	}

	public void onBuyClick()
	{
		isPlaying = false;
		makePurchase("com.garrator.kob.bighp");
	}

	public override void makePurchase (string type)
	{
		//---------------------------------------
		// Validate
		//---------------------------------------
		if(!Global.instance.isBillingActive)
		{
			return;
		}
		
		
		base.makePurchase(type);

		PurchasableItem item = Unibiller.GetPurchasableItemById(_purchasingItem);
		int realMoney = Global.getItemPrice("com.garrator.kob.bighp");
		
		
		MixpanelHelper.purchaseStart(_purchasingItem, item.name, realMoney, 0,Global.instance.playerManager.playerLevel);
		
		Unibiller.initiatePurchase(_purchasingItem, string.Empty);
		
	}

	protected override void purchaseMade (PurchasableItem item)
	{
		if(callback != null)
		{
			callback();
		}
		States.Pop();
	}

	public override void cancelPurchase ()
	{
		base.cancelPurchase ();
		isPlaying = true;
	}
}

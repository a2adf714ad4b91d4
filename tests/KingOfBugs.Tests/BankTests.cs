/*
 * Tests of the bank's purchases. Each purchase starts from the bank or the advisor window and puts
 * a waiting cover over the billing GUI's transaction-failed panel. Crystals or mercenaries are
 * credited only when Unibiller.CompletePurchaseForTest completes a purchase that is pending.
 * waiting() and screen<T>() both search under that panel, so each test must first open a scene
 * whose billing GUI is loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BankTests : GameTest
{
	/// <summary>
	/// Read once, when xUnit builds the test object. The counts are compared through this manager,
	/// while the saved value is read back through a fresh PlayerManager.
	/// </summary>
	PlayerManager player = Global.instance.playerManager;

	static bool waiting()
	{
		// True while the panel's "hider(Clone)" child is active, which is the cover shown while a
		// purchase waits on the store. Transform.Find returns null if that child is absent, so the
		// call then throws.
		return Object.FindObjectOfType<BillingGUI>().transactionFailedPanel.transform.Find("hider(Clone)").gameObject.activeSelf;
	}

	static T screen<T>() where T : Component
	{
		// Passing true also finds inactive windows, so a hidden window still counts. It returns
		// null when no such component exists under the panel, which the billing-off test relies
		// on.
		return Object.FindObjectOfType<BillingGUI>().transactionFailedPanel.GetComponentsInChildren<T>(true).FirstOrDefault();
	}

	[Fact]
	public void BankPurchaseIsUnpaidUntilTheStoreCompletesIt()
	{
		Frames.OpenScene("anthill");
		AnthillController hub = Scenes.anthill();
		States.Change<AnthillState>();
		hub.showBank();
		BankTab bank = hub.GetComponent<ShopWindow>().bankTab;
		Assert.Equal("1000", bank.buttons[0].countText.text);
		Assert.Equal("$0.99", bank.buttons[2].priceText.text);
		int crystals = player.crystalsCount;

		// The third button is the $0.99 pack checked above. One frame after the click the store
		// has failed it, so the failed window shows, the cover is gone and the crystal count is
		// unchanged.
		bank.buttons[2].button.OnClick();
		Assert.True(waiting());
		Frames.Run(1);
		TransactionFailedWindow failed = screen<TransactionFailedWindow>();
		Assert.True(failed.gameObject.activeSelf);
		Assert.False(waiting());
		Assert.Equal(crystals, player.crystalsCount);

		// The failed purchase is no longer pending, so completing it now returns false and credits
		// nothing.
		Assert.False(Unibiller.CompletePurchaseForTest(Global.BANK_CRYSTALS1));
		Assert.Equal(crystals, player.crystalsCount);

		// Yes on the failed window starts the purchase again, so the cover returns and this time
		// completion credits BANK_CRYSTALS1_AMOUNT.
		failed.onYesClick();
		Assert.True(waiting());
		Assert.True(Unibiller.CompletePurchaseForTest(Global.BANK_CRYSTALS1));
		Assert.Equal(crystals + Global.BANK_CRYSTALS1_AMOUNT, player.crystalsCount);
		Assert.False(waiting());
		// After PlayerPrefs is reloaded, a new manager sees the credited total, which proves the
		// crystals were saved as well as counted.
		PlayerPrefs.Reload();
		Assert.Equal(crystals + Global.BANK_CRYSTALS1_AMOUNT, new PlayerManager().crystalsCount);

		// Forty frames later the failed window has closed without crediting the pack a second
		// time.
		Frames.Run(40);
		Assert.False(failed.gameObject.activeSelf);
		Assert.Equal(crystals + Global.BANK_CRYSTALS1_AMOUNT, player.crystalsCount);
	}

	[Fact]
	public void WithBillingInactiveTheBankOnlyInforms()
	{
		Frames.OpenScene("anthill");
		AnthillController hub = Scenes.anthill();
		States.Change<AnthillState>();
		hub.showBank();
		// Restored in the finally block, so later tests find billing active even if an assert here
		// fails.
		Global.instance.isBillingActive = false;
		try
		{
			hub.GetComponent<ShopWindow>().bankTab.buttons[0].button.OnClick();
			Assert.True(screen<TransactionInfoWindow>().gameObject.activeSelf);
			Assert.Null(screen<TransactionFailedWindow>());
		}
		finally
		{
			Global.instance.isBillingActive = true;
		}
	}

	[Fact]
	public void AdvisorStartsThePurchaseLikeTheBank()
	{
		Frames.OpenScene("map");
		Scenes.map();
		States.Change<MapState>();
		States.Push<PDagobaAntsState>();
		DagobaAntsWindow window = Object.FindObjectOfType<DagobaAntsWindow>();

		window.ants2.onClick();
		Assert.True(waiting());
		Assert.Equal(0, player.antMercenariesCount);

		Assert.True(Unibiller.CompletePurchaseForTest(Global.BANK_ANT1));
		Assert.Equal(Global.BANK_ANT1_AMOUNT, player.antMercenariesCount);
		Assert.False(waiting());
	}
}

/*
 * Fills one bank button with a count and a price, and on click starts a purchase through the
 * current billing state. init must run before onClick, because onClick sends the product id that
 * init stores.
 */
using UnityEngine;

public class BankItem : MonoBehaviour {
	public enum PurchaseType {
		Gold,
		Crystals,
		AntWorker,
		Pack 
	}

	public PurchaseType type;

	public UILabel countText;
	public UILabel priceText;
	public UIButton button;

	private int _count;
	private string _localizedPrice;
	private string _id;

	/// <summary>
	/// Leaves the button enabled by passing true for active_.
	/// </summary>
	public void init (PurchaseType type_, int count_, string id)
	{
		init(type_, count_, id, true);
	}

	public void init (PurchaseType type_, int count_, string id, bool active_)
	{
		PurchasableItem item = Unibiller.GetPurchasableItemById(id);

		type = type_;
		_count = count_;
		_localizedPrice = item.localizedPriceString;
		// When the billing item gives a null or empty price string, the price cached by the player
		// manager is shown instead.
		if (string.IsNullOrEmpty(_localizedPrice))
		{
			_localizedPrice = Global.instance.playerManager.getCachedPrice(id);
		}

		_id = id;

		setView();
		button.isEnabled = active_;
	}

	private void setView ()
	{
		if (type != PurchaseType.Pack)
		{
			countText.text = _count.ToString();
		}
		else
		{
			countText.text = LocDB.Get("#bank_pack_title");
		}
		priceText.text = _localizedPrice;
		
	}

	public void onClick ()
	{
		IBillingState state = States.Current as IBillingState;
		state.makePurchase(_id);
	}
}

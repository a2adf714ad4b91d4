/*
 * Window offered before a loss. show activates it with a random king icon and fills in the health
 * price; buy and close clicks go to PBeforeFailState. updateBar drives a countdown fill, and
 * onPause and onResume switch the Animator between scaled and unscaled time.
 */
using UnityEngine;

public class BeforeFailWindow : MonoBehaviour 
{
    public UISprite timeBar;
    public UILabel healthCount;
    public UILabel healthCost;
    public UISprite kingIcon;
	public UIButton buyButton;
	public UILabel noInternetLabel;
    
    public void show()
    {
        gameObject.SetActive(true);
        // Range(1, 4) yields 1 to 3, picking one of three icon variants.
        kingIcon.spriteName = "loss_ikin_king_v" + Random.Range(1, 4);
        kingIcon.MakePixelPerfect();
		
		initPrice();
    }
    
    public void hide()
    {
        gameObject.SetActive(false);
    }
    
    public void onCloseClick()
    {
        States.State<PBeforeFailState>().onCloseClick();
    }
    
    public void onBuyClick()
    {
        States.State<PBeforeFailState>().onBuyClick();
    }
    
    public void updateBar(float time, float duration)
    {        
        // The fill is the ratio time/duration, so 3 of 5 seconds gives 0.6; duration must be
        // nonzero.
        timeBar.fillAmount = (time / duration);
    }
    
    public void onPause()
    {
        // Normal update mode follows Time.timeScale, while the UnscaledTime mode set in onResume
        // ignores it.
        GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
    }
    
    public void onResume()
    {
        GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
    }
    
    public void onAnimationEnd()
    {
    }
	
	private void initPrice()
	{
		PurchasableItem hpPost = Unibiller.GetPurchasableItemById("com.garrator.kob.bighp");
		healthCount.text = LocDB.Get("#buy_window_label_health");
		string hpPrice = hpPost.localizedPriceString;
		// An empty store price falls back to the price cached by playerManager for the same id.
		if(string.IsNullOrEmpty(hpPrice))
		{
			hpPrice = Global.instance.playerManager.getCachedPrice("com.garrator.kob.bighp");
		}
		// Without active billing, the buy button is disabled and the no-internet label is shown;
		// the price text is set in both cases.
		if(Global.instance.isBillingActive)
		{
			noInternetLabel.gameObject.SetActive(false);
			buyButton.enabled = true;
		}
		else
		{
			noInternetLabel.gameObject.SetActive(true);
			buyButton.enabled = false;
		}
		healthCost.text = hpPrice;
	}
}

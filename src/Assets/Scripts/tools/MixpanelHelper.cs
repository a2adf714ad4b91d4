/*
 * Reports player lifecycle, purchase, shop, level, progression, tutorial and rating events to
 * GameAnalytics, plus one AppsFlyer purchase event. PlayerPrefs flags make the registration,
 * first-payment and tutorial-step events fire once per stored value rather than once per call.
 * Most reporting methods first set the custom area to the player level padded to three digits.
 * They then send a design or resource event whose name embeds ids padded by the two format
 * helpers.
 */
using UnityEngine;

public class MixpanelHelper {
    private const string TOKEN = "YOUR_MIXPANEL_TOKEN";

    public static void init()
    {
		// The first call on a device with no stored flag sends userRegister and stores the flag;
		// every call, first or not, then sends userLogin.
		if (PlayerPrefs.GetInt("userAlreadyRegistered", 0) == 0){
			PlayerPrefs.SetInt("userAlreadyRegistered", 1);
			PlayerPrefs.Save();

			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("userRegister");
		}

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("userLogin");

		// Also public, so it can be called again once Facebook finishes logging in.
		fbInited();
    }

	public static void fbInited(){		
		if (FB.IsInitialized && FB.IsLoggedIn) {
			GameAnalyticsSDK.GameAnalytics.SetFacebookId(FB.UserId);
		}
	}

	public static void openPurchaseWindow(string inapp_id, bool isBank, int player_level){
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		// The event name reflects only where the window opened: isBank true gives
		// openPurchaseWindow:anthill, false gives openPurchaseWindow:battle.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("openPurchaseWindow:{0}", (isBank ? "anthill" : "battle")));
	}

	public static void purchaseStart(string inapp_id, string inapp_string, int inapp_amount, int hard_amount, int player_level){
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("purchaseStart:{0}", inapp_id));
	}

	public static void purchaseMade(string inapp_id, string inapp_type, int inapp_amount, int hard_amount, int player_level, string cart_type, string receipt){
		// Everything, including userMadePayment and the AppsFlyer call, sits inside the try, so a
		// failure is logged instead of reaching the purchase flow.
		try {
		userMadePayment();
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("purchaseMade:{0}", inapp_id));

		//Post billing to AppsFlyer
		var eventValues = new System.Collections.Generic.Dictionary<string, string>();
		// AppsFlyer values are strings: af_revenue takes inapp_amount and af_quantity takes
		// hard_amount.
		eventValues ["af_revenue"] = inapp_amount.ToString();
		eventValues ["af_content_id"] = inapp_id.ToString();
		eventValues ["af_quantity"] = hard_amount.ToString();
		eventValues ["player_level"] = player_level.ToString();
		AppsFlyer.trackRichEvent ("af_purchase", eventValues);
		}
		catch (System.Exception e) {
			Debug.LogError("MixpanelHelper exception in purchaseMade : " + e.ToString());
		}
	}

	/// <summary>
	/// Sends uniquePayingUser only on the first purchase recorded in PlayerPrefs.
	/// </summary>
	private static void userMadePayment(){
		if (PlayerPrefs.GetInt("userHasBoughtSomething", 0) == 0){
			PlayerPrefs.SetInt("userHasBoughtSomething", 1);
			PlayerPrefs.Save();
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("uniquePayingUser");
		}
	}

	public static void gameShopPurchaseHard(string item_name, int amount_spent, int player_level, int player_cash){		
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("gameShopPurchaseHard:{0}", item_name), (float)amount_spent);
	}

	public static void gameShopPurchaseSoft(string item_name, string item_type, int amount_spent, int player_level, int player_cash){
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		// The sign picks the flow and the amount is sent unsigned: -50 gives a Sink of 50 Gold,
		// while 30 or 0 gives a Source.
		GameAnalyticsSDK.GAResourceFlowType type = (amount_spent < 0) ? GameAnalyticsSDK.GAResourceFlowType.Sink : GameAnalyticsSDK.GAResourceFlowType.Source;
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent(type, "Gold", Mathf.Abs(amount_spent), item_type, item_name);
	}

	public static void deathLevel(int level_id, float time_played, int player_level, bool trueDeath, int waveID) {
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		string type = trueDeath ? "death" : "agony";
		// Example: level 3, wave 12 and trueDeath false give deathLevel:03:12:agony.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("deathLevel:{0}:{1}:{2}", formatStepID0(level_id), formatStepID0(waveID), type));
	}

	public static void completeLevel(int level_id, float time_played, int player_level){
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("completeLevel:{0}", formatStepID0(level_id)));
	}

	public static void progressionStart(int world_id, int level_id, int wave_id){
		trackProgression(GameAnalyticsSDK.GAProgressionStatus.Start, world_id.ToString(), level_id.ToString(), wave_id);
	}

	public static void progressionWin(int world_id, int level_id, int wave_id){
		trackProgression(GameAnalyticsSDK.GAProgressionStatus.Complete, world_id.ToString(), level_id.ToString(), wave_id);
	}

	public static void progressionFail(int world_id, int level_id, int wave_id){
		trackProgression(GameAnalyticsSDK.GAProgressionStatus.Fail, world_id.ToString(), level_id.ToString(), wave_id);
	}

	private static void trackProgression(GameAnalyticsSDK.GAProgressionStatus status, string world_id, string level_id, int wave_id) {
		// World and level go in as strings, and the wave id as the integer argument.
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(status, world_id, level_id, wave_id);
	}

	public static void completeTutor(int next_step_id, float time_played, int player_level){		
		int last_tut_step = PlayerPrefs.GetInt("lastTutorialStep", 0);
		// Only a step beyond the stored maximum is reported: with 4 stored, step 4 sends nothing,
		// and step 5 stores 5 and sends completeTutor:05.
		if (last_tut_step < next_step_id){
			PlayerPrefs.SetInt("lastTutorialStep", next_step_id);
			PlayerPrefs.Save();

			GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("completeTutor:{0}", formatStepID0(next_step_id)));
		}
	}

	public static void rateApp(int stars, int player_level){
		GameAnalyticsSDK.GameAnalytics.SettingsGA.SetCustomArea(formatStepID00(player_level));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("rateApp", (float)stars);
	}

	private static string formatStepID0(int step){
		// Pads to two digits: 5 gives 05, and 12 stays 12.
		return (step < 10) ? "0" + step.ToString() : step.ToString();
	}

	private static string formatStepID00(int step){
		// Pads to three digits: 7 gives 007, 42 gives 042, and 123 stays 123.
		return (step < 10) ? "00" + step.ToString() : (step < 100) ? "0" + step.ToString() : step.ToString();
	}
}

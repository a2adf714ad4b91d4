/*
 * Static wrappers that forward screen, event, exception, item, social and transaction hits to one
 * GoogleAnalyticsV4 instance set in the inspector. Awake copies that instance into a static field,
 * so the static methods work only after some GoogleAnalyticsHelper has woken. logTiming instead
 * uses the instance field directly.
 */
using UnityEngine;

public class GoogleAnalyticsHelper : MonoBehaviour {
	
	public GoogleAnalyticsV4 GoogleAnalytics;
	
	private static GoogleAnalyticsV4 googleAnalytics;

	private void Awake() {
		if (GoogleAnalytics == null) {
			Debug.Log("Error load Google Analytics!");
		}
		// Assigned even when null, so the static wrappers depend on the inspector field being set.
		googleAnalytics = GoogleAnalytics;
	}

	public static void logScreen() {
		// Always reports the same screen name, whatever the caller.
		googleAnalytics.LogScreen("Menu");
	}

	public static void logEvent( string category, string action, string descript, long value = 0 ) {
		googleAnalytics.LogEvent(category, action, descript, value);
	}

	public static void logException() {
		googleAnalytics.LogException("Description", false);
	}

	public static void logItem( string transID, string name, string sku, string category, double price, long quantity, string currencyCode ) {		
		googleAnalytics.LogItem(
			transID,
			name,
			sku,
			category,
			price,
			quantity,			
			currencyCode
		);
	}
	
	public static void logSocial( string socialNetwork, string actiom, string socialTarget ) {
		googleAnalytics.LogSocial(socialNetwork, actiom, socialTarget);
	}
	
	public static void logTransaction(string transID, string affil, double revenue, double tax, double shipping, string currencyCode) {
		googleAnalytics.LogTransaction(transID, affil, revenue, tax, shipping, currencyCode);
	}

	public void logTiming() {
		GoogleAnalytics.LogTiming( new TimingHitBuilder()
			.SetTimingCategory("Loading")
			.SetTimingInterval(50L)
			.SetTimingName("AssetBundles")
			.SetTimingLabel("First Load")
		);
	}
}

// Stand-ins for the analytics services (GameAnalytics, GoogleAnalyticsV4, AppsFlyer): each records and logs the
// event, nothing more.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete, Fail }
	public enum GAResourceFlowType { Source, Sink }

	namespace Setup
	{
		public class Settings
		{
			public string customArea;
			public void SetCustomArea(string area) { customArea = area; }
		}
	}

	public static class GameAnalytics
	{
		public static readonly List<string> events = new List<string>();
		public static readonly Setup.Settings SettingsGA = new Setup.Settings();
		static void record(string e) { events.Add(e); Debug.Log("GameAnalytics: " + e); }
		public static void NewDesignEvent(string eventName) { record(eventName); }
		public static void NewDesignEvent(string eventName, float value) { record(eventName + "=" + value); }
		public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, int score) { record(status + ":" + p1 + ":" + p2 + ":" + score); }
		public static void NewResourceEvent(GAResourceFlowType flow, string currency, float amount, string itemType, string itemId) { record(flow + ":" + currency + ":" + amount + ":" + itemType + ":" + itemId); }
		public static void SetFacebookId(string id) { }
	}
}

public static class AppsFlyer
{
	/// <summary>
	/// Only the event name is logged and eventValues are ignored, whereas AppsFlyer sends the event
	/// with its values.
	/// </summary>
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { Debug.Log("AppsFlyer: " + eventName); }
}

public class TimingHitBuilder
{
	public string category, name, label;
	public long interval;
	public TimingHitBuilder SetTimingCategory(string c) { category = c; return this; }
	public TimingHitBuilder SetTimingInterval(long i) { interval = i; return this; }
	public TimingHitBuilder SetTimingName(string n) { name = n; return this; }
	public TimingHitBuilder SetTimingLabel(string l) { label = l; return this; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public readonly List<string> hits = new List<string>();
	void record(string hit) { hits.Add(hit); Debug.Log("GoogleAnalytics: " + hit); }
	public void LogScreen(string title) { record("screen " + title); }
	public void LogEvent(string category, string action, string label, long value) { record("event " + category + "/" + action + "/" + label + "/" + value); }
	public void LogException(string description, bool isFatal) { record("exception " + description); }
	/// <summary>
	/// Only sku, price and currency reach the record in this stub; the other arguments are dropped.
	/// </summary>
	public void LogItem(string transId, string name, string sku, string category, double price, long quantity, string currency) { record("item " + sku + " " + price + " " + currency); }
	public void LogSocial(string network, string action, string target) { record("social " + network + "/" + action); }
	public void LogTransaction(string transId, string affiliation, double revenue, double tax, double shipping, string currency) { record("transaction " + transId + " " + revenue); }
	public void LogTiming(TimingHitBuilder builder) { record("timing " + builder.category + "/" + builder.name + " " + builder.interval); }
}

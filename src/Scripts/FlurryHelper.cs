/*
 * Static analytics entry points init, deinit and logEvent, each with an empty body.
 */
using UnityEngine;
public static class FlurryHelper
{
	const string FLURRY_API = "FLURRY_API_KEY_PLACEHOLDER";

	public static void init()
	{
	}
    public static void deinit()
    {
    }

	public static void logEvent()
	{
	}
}

// Stand-in for the Google Play OBB downloader (a device service): this is not an Android device.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static string GetPatchOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() { }
}

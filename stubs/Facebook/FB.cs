// Stand-in for the Facebook SDK, a sign-in service the machines here lack: Init completes, but the user
// never signs in; Login answers with an error and Feed with an error, so nothing is posted.
using System.Collections.Generic;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return ""; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		UnityEngine.Debug.Log("Facebook: sign-in not available");
		if (callback != null) callback(new FBResult("", "Facebook sign-in is not available"));
	}
	public static void ActivateApp() { }
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult("", "Not signed in"));
	}
}

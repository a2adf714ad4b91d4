/*
 * Shares a link to the Facebook feed, initializing the SDK and logging in first when needed.
 * publishFeed resets the shared error flag and starts a coroutine on the caller's MonoBehaviour.
 * The coroutine polls once per frame until FB reports it is initialized, then until the user is
 * logged in or LoginCallback sets error, and only then opens the feed dialog. The static error
 * flag is the only link between the login and feed callbacks and the coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public static class FacebookHelper
{
    private static bool error = false;

    public static void publishFeed(string link, string linkName, string linkDesc, string linkCaption, MonoBehaviour mb)
    {
        // Cleared before each share so a failure left over from an earlier call does not abort
        // this one.
        error = false;
        mb.StartCoroutine(publishFeedCoroutine(link, linkName, linkDesc, linkCaption));
    }

    private static IEnumerator publishFeedCoroutine(string link, string linkName, string linkDesc, string linkCaption) {
        if (!FB.IsInitialized)
        {
            CallFBInit();
            while (!FB.IsInitialized)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        if (!FB.IsLoggedIn)
        {
            CallFBLogin();
            // Stops waiting on success, or when LoginCallback reports a failed or cancelled login
            // through error.
            while (!FB.IsLoggedIn && !error)
            {
                yield return new WaitForEndOfFrame();
            }
            if (error)
            {
                // A failed login ends the coroutine, and no feed dialog is opened.
                yield break;
            }
            // ActivateApp is reached only after a login made in this coroutine, not when the user
            // was already logged in.
            FB.ActivateApp();
        }
        // Any exception thrown while opening the dialog is logged as a warning and is not rethrown
        // to the caller.
        try
        {
            CallFBFeed(link,linkName,linkDesc,linkCaption);
            Debug.Log("Facebook Feed dialog called");
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Facebook Exception: " + ex.Message);
        }
        
    }

    private static void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }


    private static void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
    }

    private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    private static void CallFBLogin()
    {
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    private static void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogWarning("Facebook Error Response:\n" + result.Error);
            error = true;
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.LogWarning("Facebook Login cancelled by Player");
            error = true;
        }
        else
        {
            Debug.Log("Facebook Login was successful!");
            MixpanelHelper.fbInited();
        }
    }

    private static void CallFBFeed(string link, string linkName, string linkDesc, string linkCaption)
    {
        // The outcome of the share arrives later, in Callback.
        FB.Feed(linkCaption: linkCaption, linkDescription: linkDesc, link: link, linkName: linkName, callback: Callback);
    }

    private static void Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogWarning("Facebook Error Response:\n" + result.Error);
            error = true;
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            Debug.LogWarning("Facebook Success Response:\n" + result.Text);
        }
        else
        {
            Debug.LogWarning("Facebook Empty Response\n");
        }
    }
}

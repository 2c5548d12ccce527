/*
 * Static wrappers around Play Game Services for sign-in, sign-out, achievements and leaderboards.
 * SignIn attaches GPGManager success and failure handlers, and whichever one fires detaches both.
 * When there is no network, a popup is shown and a button handler either retries or ends the
 * attempt. shouldShowAchievement carries a request to open the achievements screen across the
 * asynchronous sign-in, and is cleared once it is used.
 */
using UnityEngine;
using Prime31;
using System;



public class GameServicesHelper : MonoBehaviour
{
	#region GPGS SIGN IN & SIGN OUT


	public static void authenticate() {		
		PlayGameServices.authenticate();
	}

	public static bool isAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}

	// signing in
	public static void SignIn(bool achSignal = false, bool trigFlurry = true, string flurryProp = null)
	{
		Debug.Log("GPGS SignIN");
		if (Application.internetReachability != NetworkReachability.NotReachable) {


			// Each online call adds these handlers again; they are removed only when a success or
			// failure result arrives.
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += authenticationFailedEvent;
			shouldShowAchievement = achSignal;
			if (!PlayGameServices.isSignedIn ()) {
				PlayGameServices.authenticate ();
			} else {
				// Already signed in: no event will come, so the success handler runs now.
				authenticationSucceededEvent (string.Empty);
			}

		}
		else
		{
			// Offline: the button handler is attached before the popup, and it detaches itself on
			// the first click.
			EtceteraAndroidManager.alertButtonClickedEvent += SignInHandler;
			EventManager.PopupEvent (true, "GOOGLE+ SIGN IN", "UNABLE TO CONNECT TO THE INTERNET.");
		}
	}


	static void SignInHandler(string text)
	{
		
		EtceteraAndroidManager.alertButtonClickedEvent -= SignInHandler;

		// "OK!" ends the attempt, "Retry" runs SignIn again and keeps the achievement request, and
		// "Update Now" opens the Play Services store page.
		if (text == ("OK!"))
		{
			return;
		}
		else if(text == ("Retry"))
		{
			if (shouldShowAchievement) {
				SignIn(true);
			} else {
				SignIn();
			}
		}
		else if(text == ("Update Now"))
		{
			Application.OpenURL("market://details?id=com.google.android.gms");
		}
	}
		

	static void SignOutHandler(string text)
	{
		
		// Sign-out never shows achievements, so any pending request is dropped.
		shouldShowAchievement = false;
		EtceteraAndroidManager.alertButtonClickedEvent -= SignOutHandler;

		if (text == ("OK!"))
		{
			return;
		}
		else if(text == ("Retry"))
		{
			SignOut();
		}

	}



	public static void SignOut()
	{
		Debug.Log("SignOut");
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			PlayGameServices.signOut ();
			Debug.Log ("SignOut");
		}
		else
		{
			EtceteraAndroidManager.alertButtonClickedEvent += SignOutHandler;
			EventManager.PopupEvent (true, "GOOGLE+ SIGN IN", "UNABLE TO CONNECT TO THE INTERNET.");
		}
	}

	static bool shouldShowAchievement = false;
	// the signIn succeeded this is required to confirm the login otherwise will be known
	static void authenticationSucceededEvent(string param)
	{
		Debug.Log("Auth Succeeds GameServiceHelper Class");
		Debug.Log("authenticationSucceededEvent: " + param);

		if (shouldShowAchievement) {
			// Cleared before showing, so a single sign-in opens the achievements screen only once.
			shouldShowAchievement = false;
			showAchievements ();
		}

		// Cleanup the sign in failed/succeeded handler. always do this to ensure you only register your event handlers once per invocation
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	}


	// the sign in failed
	static void authenticationFailedEvent(string error)
	{
		Debug.Log("Auth Fails GameServiceHelper Class");
		Debug.Log("authenticationFailedEvent: " + error);

		if (error == "Canceled") {
			Debug.Log ("Canceled by User");
			// A user cancel is recorded under "StopAutoSignIn"; nothing in this class reads it.
			PlayerPrefs.SetInt(key:"StopAutoSignIn", 1);
		}

		// Cleanup the sign in failed/succeeded handler
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
			if(error.Contains("SERVICE_VERSION_UPDATE_REQUIRED"))
		{
				// The update popup reuses SignInHandler, whose "Update Now" branch opens the store
				// page.
				EtceteraAndroidManager.alertButtonClickedEvent += SignInHandler;
				EventManager.PopupEvent(true, "Update Google Play Services", "Unfortunately your Google Play Services App is not updated. Please update it with the latest version and restart the game.");
		}
	}

	#endregion


	#region Achievements and leaderboards unlocking and showing


	public static void UnlockAchievements(string id)
	{

		// A PlayerPrefs key equal to the achievement ID marks it as sent, so each ID is submitted
		// at most once per device; when signed out nothing is stored and a later call tries again.
		if(!PlayerPrefs.HasKey(id) && PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement(id, true);
			PlayerPrefs.SetInt (id,1);

			PlayerPrefs.Save ();
		}
	}

	public static void showAchievements()
	{
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.showAchievements ();
		}
	}

	public static void showLeaderboard(string id)
	{
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.showLeaderboard(id);
		}
	}

	#endregion
}

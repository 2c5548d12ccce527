/*
 * Runs the intro screen. On start it may trigger a single Play Games sign-in and top up an empty
 * coin balance, then after one second it schedules an automatic TapToContinue three real-time
 * seconds later. TapToContinue drives the consent flow: first the in-game privacy popup, then the
 * Android runtime permission request, and once the popup is acknowledged it opens character
 * selection or the ChapterSelect scene. The escape key toggles an exit panel, stopping the
 * automatic tap while it is open and restarting it when dismissed. Static flags on
 * RALVENIXGameConstants and isNativePermissionPopupShown keep each prompt from repeating when the
 * scene reloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Intro : MonoBehaviour 
{
	public GameObject exitGamePanel;
	public GameObject CharacterSelectPanel;
	public GameObject RALVENIXPermisssionPopup;
	/// <summary>
	/// Static, so it survives scene reloads. Both call sites of ShowNativePermissionPopup set it
	/// first, so the Android request is issued at most once per run, whichever path reaches it
	/// first.
	/// </summary>
	public static bool isNativePermissionPopupShown = false;

	/// <summary>
	/// Inspector toggle written to PlayerPrefsX in Awake, so the stored flag follows this scene's
	/// setting every time the intro loads.
	/// </summary>
	public bool UnlockEveryCar;

	void Awake() 
	{
		PlayerPrefsX.SetBool("UnlockEveryCar",UnlockEveryCar);
	}


	IEnumerator Start ()
	{
		// Needs a network. IsGooglePlaySignInShown is set even when the player is already signed
		// in, so later intro visits skip the whole check.
		if(Application.internetReachability != NetworkReachability.NotReachable && !RALVENIXGameConstants.IsGooglePlaySignInShown)
		{
			RALVENIXGameConstants.IsGooglePlaySignInShown = true;
			if(!Prime31.PlayGameServices.isSignedIn() && !RALVENIXGameConstants.HasBeenAskedToLogin)
			{
				RALVENIXGameConstants.HasBeenAskedToLogin = true;
				Prime31.PlayGameServices.authenticate();
			}
		}
		// Only a balance of zero or less is topped up, so a player who spent down to 0 gets the
		// giveaway again on the next intro visit. It comes before the wait, which the back key's
		// StopAllCoroutines may cut short.
		if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE,0) <= 0)
		{
			Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE,0) + RALVENIXGameConstants.AdditionalGiveAwayCoins);
			PlayerPrefs.Save();
		}
		yield return new WaitForSeconds(1f);
		// Started as its own coroutine so the escape handler and ExitGameNo can restart it alone;
		// from scene start the auto tap fires after about four seconds.
		StartCoroutine (AutomaticTap ());
	}

	IEnumerator AutomaticTap()
	{
		// Real-time wait, so the auto advance still happens if Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(3f);
		TapToContinue ();
	}

	void Update () 
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape closes the exit panel first, then the character panel; with neither open it
			// shows the exit panel. Closing the character panel does not restart the auto tap.
			if(exitGamePanel.activeInHierarchy)
			{
                RALVENIXGameConstants.isExitGamePopupActive = false;
				exitGamePanel.SetActive (false);
                StartCoroutine(AutomaticTap());
            }else if(CharacterSelectPanel.activeInHierarchy)
			{
				CharacterSelectPanel.gameObject.SetActive (false);
			}
			else{
                RALVENIXGameConstants.isExitGamePopupActive = true;
				exitGamePanel.SetActive (true);
				// Cancels the pending auto tap, and the Start wait if it is still running, so the
				// screen cannot advance behind the exit prompt.
				StopAllCoroutines();
			}
					
		}
	}
	public void TapToContinue()
	{
		// PlayerPrefs persists, so this analytics event fires only on the first tap ever.
		if (!PlayerPrefs.HasKey ("FTUE_Intro")) 
		{
			PlayerPrefs.SetString ("FTUE_Intro", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_intro_screen", new object[]{ "tap", "tap" });
		}
		Debug.Log ("mylog ---> RALVENIXPermissionPopupShown : " + RALVENIXGameConstants.RALVENIXPermissionPopupShown + "  isNativePermissionPopupShown : " + isNativePermissionPopupShown);
		
		// Unacknowledged privacy popup: show it and stop, because the check below is still false.
		// Acknowledged: issue the native request if not yet done, then RequestPermission, which
		// skips the request because the flag is now set.
		if (!RALVENIXGameConstants.RALVENIXPermissionPopupShown) 
		{
			RALVENIXPermisssionPopup.SetActive (true);
			GAHelper.LogFirebaseEvent ("privacy_popup_shown", new object[]{ "shown", "shown" });
		}else if (!isNativePermissionPopupShown) 
		{
			Debug.Log ("mylog ---> Tap to cont. - call to ShowNativePermissionPopup()");
			isNativePermissionPopupShown = true;
			ShowNativePermissionPopup ();
		}

		if (RALVENIXGameConstants.RALVENIXPermissionPopupShown)
		{
			RequestPermission ();
		}
	}

	public void ShowCharacterSelectPanel()
	{
		// No saved character means first run, so the picker is shown; otherwise go straight to
		// ChapterSelect.
		if(!PlayerPrefs.HasKey("CurrentlyChosenCharacter"))
		{
			CharacterSelectPanel.SetActive (true);
		}
		else
		{
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
	}

	/// <summary>
	/// Marks the privacy popup acknowledged, hides it and moves on to character selection.
	/// </summary>
	public void RequestPermission()
	{
		if (!isNativePermissionPopupShown) 
		{
			isNativePermissionPopupShown = true;
			Debug.Log ("mylog ---> Req Permission - call to ShowNativePermissionPopup()");
			ShowNativePermissionPopup ();
		}
		RALVENIXPermisssionPopup.SetActive (false);
		RALVENIXGameConstants.RALVENIXPermissionPopupShown = true;
		ShowCharacterSelectPanel ();
	}

	public void GAPermissionPopupClose()
	{
		// Status 1 when offline; raised to 2 only after setConsent(true) is sent. The ad SDK is
		// initialised in both cases.
		RALVENIXGameConstants.IronSourceConsentSetStatus = 1;

		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			IronSource.Agent.setConsent (true);
			RALVENIXGameConstants.IronSourceConsentSetStatus = 2; // Consent : true
		}

		Debug.LogError ("Intro ---> IronSource Consent Set Status : " + RALVENIXGameConstants.IronSourceConsentSetStatus);

		RALVENIXAdHelper.instance.InitIronSource ();

		if (!PlayerPrefs.HasKey ("FTUE_ad_permission")) 
		{
			PlayerPrefs.SetString ("FTUE_ad_permission", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_ad_permission", new object[]{ "tap", "tap" });
			GAHelper.LogFirebaseEvent ("privacy_popup_accept", new object[]{ "tap", "tap" });
		
		}
    }

	void ShowNativePermissionPopup()
	{
		Debug.Log ("mylog ---> ShowNativePermissionPopup()");
		string locationPermission = "android.permission.ACCESS_COARSE_LOCATION";
		string recordAudioPermission = "android.permission.RECORD_AUDIO";

		// Asks only for what is not yet granted: both, location only or audio only. If both are
		// granted nothing is requested. All three cases use the same request code.
		if(!Prime31.EtceteraAndroid.checkSelfPermission(locationPermission) && !Prime31.EtceteraAndroid.checkSelfPermission(recordAudioPermission))
		{
			Prime31.EtceteraAndroid.requestPermissions( new string[] {"android.permission.ACCESS_COARSE_LOCATION", "android.permission.RECORD_AUDIO" }, 575757 );
		}
		else if(!Prime31.EtceteraAndroid.checkSelfPermission(locationPermission))
		{
			Prime31.EtceteraAndroid.requestPermissions( new string[] {"android.permission.ACCESS_COARSE_LOCATION" }, 575757 );
		}
		else if(!Prime31.EtceteraAndroid.checkSelfPermission(recordAudioPermission))
		{
			Prime31.EtceteraAndroid.requestPermissions( new string[] { "android.permission.RECORD_AUDIO" }, 575757 );
		}
	}

	public void ShowTermsOfService()
	{
		// Offline shows the no-connection popup instead of opening the browser; analytics are
		// logged only when the page opens.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
		else
		{
			Application.OpenURL("http://www.gamestudio.example/corporate/terms-of-service.asp");	
			GAHelper.LogFirebaseEvent ("gdpr_popup", new object[]{ "Action", "gdpr_popup_tos"});
			GAHelper.LogFirebaseEvent ("tos", new object[]{ "tap", "tap" });
		}
	}

	public void ShowPrivacyPolicy()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
		else
		{
			Application.OpenURL("http://www.gamestudio.example/corporate/privacy-policy.asp");	
			GAHelper.LogFirebaseEvent ("gdpr_popup", new object[]{ "Action", "gdpr_popup_pp" });
			GAHelper.LogFirebaseEvent ("privacy_policy", new object[]{ "tap", "tap" });
		}
	}

	public void ExitGameNo()
	{
		RALVENIXGameConstants.isExitGamePopupActive = false;
		exitGamePanel.SetActive (false);
		// Restarts the auto tap that the escape handler stopped.
		StartCoroutine (AutomaticTap ());
	}

	public void ExitGameYes()
	{
		Application.Quit();
	}

	public void CharacterSelectContinue()
	{
		// Logs whatever character value RALVENIXGameConstants holds at this point.
		GAHelper.LogEvent("Select Instructor", "Instructor Name",RALVENIXGameConstants.CurrentlyChosenCharacter, 1);
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene("ChapterSelect");
	}

	public void StaticExitAd()
	{
		// Opens the store listing only when online; otherwise shows the no-connection popup.
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.drivingtest&referrer=utm_source%3Dbackfill");
		}else{
			EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}
}

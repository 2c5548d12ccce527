/*
 * Exercises the Intro screen and the instructor picker against a simulated frame clock. Each test
 * builds the scene through Screen or Instructors, then moves time forward with StandIn.Run for
 * seconds or StandIn.Step for single frames. It then reads panel visibility, stored preferences
 * and static game constants. The constructor resets static state that would outlive a test
 * instance: granted permissions, IronSource consent and user id. The link and back-key tests also
 * drive StandIn's reachability, key presses and opened-URL log.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	/// <summary>
	/// Static members survive between test instances, so clearing them here keeps one test's
	/// permissions or consent from carrying into the next. Without this, the permission and consent
	/// assertions could pass without the code under test doing anything.
	/// </summary>
	public IntroTests () { EtceteraAndroid.grantedPermissions.Clear (); IronSource.consent = false; IronSource.userId = null; }

	// The Intro scene as it opens: its panels start hidden, the message popup is among the persistent services.
	static Intro Screen ()
	{
		// The popup is built before Intro, with its panel hidden, so PopupScript.instance exists
		// when a button reports that there is no connection.
		Placeholders.Build<PopupScript> ().popupPanel.SetActive (false);
		Intro intro = Build<Intro> ();
		// The panels are hidden after Build so each test starts with none showing; an assertion
		// that a panel became active therefore shows that Intro opened it.
		intro.exitGamePanel.SetActive (false);
		intro.CharacterSelectPanel.SetActive (false);
		intro.RALVENIXPermisssionPopup.SetActive (false);
		return intro;
	}

	[Fact]
	public void StartUpSignsInTopsUpCoinsAndTapsByItselfAfterThreeSeconds ()
	{
		Intro intro = Screen ();
		// 1.1 seconds is enough for start-up to sign in and top up coins but falls short of the
		// automatic tap; the further 3 seconds crosses it, and the tap opens the permission popup.
		StandIn.Run (1.1f);
		Assert.True (PlayGameServices.isSignedIn ());
		Assert.Equal (RALVENIXGameConstants.AdditionalGiveAwayCoins, ScoreManager.GetCoinBalance ());
		Assert.False (intro.RALVENIXPermisssionPopup.activeSelf);
		StandIn.Run (3);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TapShowsPrivacyPopupThenAcceptAsksPermissionsAndShowsInstructors ()
	{
		Intro intro = Screen ();
		// With no stored flag saying the popup was shown, the tap opens the privacy popup instead
		// of moving on.
		intro.TapToContinue ();
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.False (intro.CharacterSelectPanel.activeSelf);
		// Accepting grants both permissions checked below and records that the popup was shown,
		// which is the flag the next test presets to skip it.
		intro.RequestPermission ();
		Assert.False (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.True (intro.CharacterSelectPanel.activeSelf);
		Assert.True (EtceteraAndroid.checkSelfPermission ("android.permission.ACCESS_COARSE_LOCATION"));
		Assert.True (EtceteraAndroid.checkSelfPermission ("android.permission.RECORD_AUDIO"));
		Assert.True (RALVENIXGameConstants.RALVENIXPermissionPopupShown);
	}

	[Fact]
	public void TapWithInstructorStoredGoesToChapterSelect ()
	{
		// With the shown flag preset and an instructor stored, the tap skips both the popup and
		// the instructor panel.
		RALVENIXGameConstants.RALVENIXPermissionPopupShown = true;
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Krish";
		Intro intro = Screen ();
		intro.TapToContinue ();
		// The scene change only takes effect on the next frame, so a Step is needed before
		// ActiveScene is read.
		StandIn.Step ();
		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.Equal (GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
		// RECORD_AUDIO is still granted on this path even though the privacy popup is skipped.
		Assert.True (EtceteraAndroid.checkSelfPermission ("android.permission.RECORD_AUDIO"));
	}

	[Fact]
	public void AdConsentAcceptSetsStatusAndInitialisesIronSource ()
	{
		Build<RALVENIXAdHelper> ();
		Intro intro = Screen ();
		intro.GAPermissionPopupClose ();
		// After an online accept the expected consent status is 2; the offline test below expects
		// 1 until the network returns.
		Assert.Equal (2, RALVENIXGameConstants.IronSourceConsentSetStatus);
		Assert.True (IronSource.consent);
		Assert.Equal ("standin-advertising-id", IronSource.userId);
		// The consent choice is also saved under FTUE_ad_permission.
		Assert.Equal ("oneTime", PlayerPrefs.GetString ("FTUE_ad_permission"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BackKeyOpensExitDialogAndStopsTheAutomaticTapNoClosesItYesQuits ()
	{
		Intro intro = Screen ();
		// Start-up is allowed to finish before the back key is pressed.
		StandIn.Run (1.1f);
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		Assert.True (intro.exitGamePanel.activeSelf);
		// Four seconds goes past the three-second automatic tap, so the popup staying hidden shows
		// that the open dialog held the tap back.
		StandIn.Run (4);
		Assert.False (intro.RALVENIXPermisssionPopup.activeSelf);
		intro.ExitGameNo ();
		Assert.False (intro.exitGamePanel.activeSelf);
		// After No, the automatic tap fires again within 3.1 seconds.
		StandIn.Run (3.1f);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		intro.ExitGameYes ();
		Assert.True (StandIn.QuitCalled);
	}

	[Fact]
	public void BackKeyAgainClosesTheExitDialogAndFirstClosesAnOpenInstructorPanel ()
	{
		Intro intro = Screen ();
		// An open instructor panel takes the first back press: the panel closes and the exit
		// dialog does not open.
		intro.CharacterSelectPanel.SetActive (true);
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		Assert.False (intro.CharacterSelectPanel.activeSelf);
		Assert.False (intro.exitGamePanel.activeSelf);
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		// The second press opens the dialog and sets the static flag; the third press closes it
		// and clears the flag, after which the automatic tap fires again.
		Assert.True (RALVENIXGameConstants.isExitGamePopupActive);
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		Assert.False (intro.exitGamePanel.activeSelf);
		Assert.False (RALVENIXGameConstants.isExitGamePopupActive);
		StandIn.Run (3.1f);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
	}

	[Theory]
	[InlineData ("ShowTermsOfService", "terms-of-service")]
	[InlineData ("ShowPrivacyPolicy", "privacy-policy")]
	[InlineData ("StaticExitAd", "play.google.com")]
	public void LinksOpenOnlineAndShowTheNoInternetPopupOffline (string button, string url)
	{
		Intro intro = Screen ();
		// Each row names a button handler and a fragment that the single opened URL must contain.
		Call (intro, button);
		Assert.Contains (url, Assert.Single (StandIn.OpenedUrls));
		// Offline, the same handler opens no further URL, so the log stays at one entry, and it
		// shows the shared popup titled NO INTERNET CONNECTION instead.
		StandIn.Reachability = NetworkReachability.NotReachable;
		Call (intro, button);
		Assert.Single (StandIn.OpenedUrls);
		Assert.True (PopupScript.instance.popupPanel.activeSelf);
		Assert.Equal ("NO INTERNET CONNECTION", PopupScript.instance.titleText.text);
	}

	[Fact]
	public void CharacterSelectContinueGoesToChapterSelect ()
	{
		Intro intro = Screen ();
		intro.CharacterSelectContinue ();
		StandIn.Step ();
		Assert.Equal ("ChapterSelect", ActiveScene);
	}

	[Fact]
	public void SignInIsAskedOncePerSessionAndNotOffline ()
	{
		// Offline start-up neither signs in nor marks the sign-in prompt as shown, so the next
		// online load still asks.
		StandIn.Reachability = NetworkReachability.NotReachable;
		Screen ();
		StandIn.Step ();
		Assert.False (PlayGameServices.isSignedIn ());
		Assert.False (RALVENIXGameConstants.IsGooglePlaySignInShown);
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Load ("Intro");
		Build<Intro> ();
		StandIn.Step ();
		Assert.True (PlayGameServices.isSignedIn ());
		// After a sign-out, reloading Intro does not sign in again, because the prompt is offered
		// only once per session.
		PlayGameServices.signOut ();
		Load ("Intro");
		Build<Intro> ();
		StandIn.Step ();
		Assert.False (PlayGameServices.isSignedIn ());
	}

	[Theory]
	[InlineData (-20, 80)]
	[InlineData (5, 5)]
	public void CoinsAreToppedUpOnlyWhenTheBalanceIsZeroOrLess (int balance, int expected)
	{
		// A balance of -20 ends at 80, while a balance of 5 stays at 5; a zero balance is covered
		// by the first test.
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, balance);
		Screen ();
		StandIn.Run (1.1f);
		Assert.Equal (expected, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void AdConsentOfflineIsMarkedAndIronSourceStartsWhenTheNetworkComesBack ()
	{
		StandIn.Reachability = NetworkReachability.NotReachable;
		Build<RALVENIXAdHelper> ();
		Screen ().GAPermissionPopupClose ();
		// While offline, the consent is recorded with status 1 and no user id; within 1.1 seconds
		// of the network returning, IronSource is started with status 2.
		StandIn.Run (1.5f);
		Assert.Equal (1, RALVENIXGameConstants.IronSourceConsentSetStatus);
		Assert.Null (IronSource.userId);
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		StandIn.Run (1.1f);
		Assert.Equal (2, RALVENIXGameConstants.IronSourceConsentSetStatus);
		Assert.True (IronSource.consent);
		Assert.Equal ("standin-advertising-id", IronSource.userId);
	}

	[Fact]
	public void IntroductionLoadsTheNextSceneAfterTwoSeconds ()
	{
		// Introduction waits two seconds: at 1.9 seconds the starting scene is still active, and
		// by 2.1 seconds Chapters has loaded.
		Build<Introduction> ();
		StandIn.Run (1.9f);
		Assert.Equal ("Untitled", ActiveScene);
		StandIn.Run (0.2f);
		Assert.Equal ("Chapters", ActiveScene);
	}

	static SelectInstructor Instructors ()
	{
		// The array length is set before Build so that the tick array gets four entries, one per
		// instructor, each hidden before the first frame reads the stored choice.
		Placeholders.ArrayLengths ["SelectInstructor.Chosen_CharacterTick"] = 4;
		SelectInstructor s = Build<SelectInstructor> ();
		foreach (GameObject tick in s.Chosen_CharacterTick) tick.SetActive (false);
		StandIn.Step ();
		return s;
	}

	[Fact]
	public void PickingAnInstructorStoresItShowsItsTickAndGoesToChapterSelect ()
	{
		SelectInstructor s = Instructors ();
		Assert.False (s.ContinueCharacterSelection.interactable);
		// Index 2 stores Navya, turns on only the third tick and enables Continue; the following
		// frame moves to ChapterSelect without Continue being pressed.
		s.SelectCharacter (2);
		Assert.Equal ("Navya", PlayerPrefs.GetString ("CurrentlyChosenCharacter"));
		Assert.Equal (new[] { false, false, true, false }, System.Array.ConvertAll (s.Chosen_CharacterTick, t => t.activeSelf));
		Assert.True (s.ContinueCharacterSelection.interactable);
		StandIn.Step ();
		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.Equal (GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void TheStoredInstructorHasItsTickWhenTheScreenOpens ()
	{
		// A stored Rishi lights the fourth tick, and Continue is enabled as soon as the screen
		// opens.
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Rishi";
		SelectInstructor s = Instructors ();
		Assert.True (s.ContinueCharacterSelection.interactable);
		Assert.Equal (new[] { false, false, false, true }, System.Array.ConvertAll (s.Chosen_CharacterTick, t => t.activeSelf));
	}
}

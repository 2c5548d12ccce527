/*
 * Tests the billing, push-message, Firebase analytics and game-services helpers against StandIn
 * fakes whose static collections (IAP.prices and purchase lists, FirebaseAnalytics.loggedEvents,
 * PlayGameServices.shownScreens, StandIn.Log and OpenedUrls) record what each helper asked for. A
 * test first sets the fake's state, such as prices, owned purchases or network reachability, and
 * then builds the helper whose start-up reads it. Firebase() builds FirebaseHelper and steps once;
 * tests use it to mark the moment Firebase becomes ready.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Firebase.Messaging;
using Prime31;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// The step lets FirebaseHelper's Start run, after which queued analytics are expected to be
	/// sent.
	/// </summary>
	static void Firebase ()
	{
		Placeholders.Build<FirebaseHelper> ();
		StandIn.Step ();
	}

	// ---- G2WIAPHelper

	[Fact]
	public void StorePricesComeFromTheBillingService ()
	{
		// Prices must be in the fake before G2WIAPHelper is built, because its first step
		// retrieves them.
		IAP.prices ["com.ralnovan.dai.noads"] = "₹149";
		IAP.prices ["com.ralnovan.dai.pack1"] = "₹79";
		IAP.prices ["com.ralnovan.dai.combo"] = "₹799";
		Placeholders.Build<G2WIAPHelper> ();
		StandIn.Step ();
		Assert.True (G2WIAPHelper.productsRetrieved);
		// The Lamborghini price is expected as "$0.99" even though no price for it was placed in
		// IAP.prices.
		Assert.Equal ("$0.99", RALVENIXGameConstants.Lamborghini_IAP);
		Store store = Placeholders.Build<Store> ();
		StandIn.Step ();
		Assert.Equal ("₹149", store.LocalizedNoAds.text);
		Assert.Equal ("₹79", store.LocalizedCoinPack1.text);
		Assert.Equal ("₹799", store.localizedCombo.text);
		Assert.False (RALVENIXGameConstants.NoAdsPurchased);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AStorePurchaseBeforeThePricesArrivedWaitsForThemThenAsksBillingUnpaid ()
	{
		Placeholders.Build<DateMaster> ();
		IAP.prices ["com.ralnovan.dai.pack1"] = "₹79";
		Store store = Placeholders.Build<Store> ();
		StandIn.Step ();
		// The helper is built after the store, and the purchase is made before the helper has
		// stepped; the step then retrieves prices and sends exactly one purchase request, which
		// leaves NoAds unbought.
		Placeholders.Build<G2WIAPHelper> ();
		store.BuyNoAds ();
		StandIn.Step ();
		Assert.True (G2WIAPHelper.productsRetrieved);
		Assert.Equal ("₹79", store.LocalizedCoinPack1.text);
		Assert.Equal (new[] { "com.ralnovan.dai.noads" }, IAP.purchaseRequests);
		Assert.False (RALVENIXGameConstants.NoAdsPurchased);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AnOwnedComboIsRestoredAndRemovesTheBanner ()
	{
		RALVENIXGameConstants.IronSourceConsentSetStatus = 2;
		Placeholders.Build<RALVENIXAdHelper> ();
		StandIn.Step ();
		// The test's own success path: the store reports the combo as owned.
		IAP.androidPurchasedItems.Add (new GooglePurchase { productId = "com.ralnovan.dai.combo", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		Placeholders.Build<G2WIAPHelper> ();
		StandIn.Step ();
		Assert.True (RALVENIXGameConstants.ComboPurchased);
		Assert.True (RALVENIXGameConstants.NoAdsPurchased);
		Assert.False (IronSource.bannerLoaded);
	}

	// ---- G2WPNSAndroid

	[Fact]
	public void PushMessageOpensItsUrlOnceAndTheTokenIsLogged ()
	{
		Placeholders.Build<DateMaster> ();
		Placeholders.Build<G2WPNSAndroid> ();
		Firebase ();
		FirebaseMessaging.DeliverToken ("token-1");
		Assert.Contains ("[Log] Registration Recieved token-1", StandIn.Log);
		Dictionary<string, string> data = new Dictionary<string, string> { ["open_url"] = "https://example.invalid/offer" };
		// A delivery with false opens nothing; of two deliveries with true, only the first opens
		// the url.
		FirebaseMessaging.DeliverMessage (data, false);
		Assert.Empty (StandIn.OpenedUrls);
		FirebaseMessaging.DeliverMessage (data, true);
		FirebaseMessaging.DeliverMessage (data, true);
		Assert.Equal (new[] { "https://example.invalid/offer" }, StandIn.OpenedUrls);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void APushMessageIsHandledOnceAfterFocusWasLostTwiceAndNotAfterDisable ()
	{
		Placeholders.Build<DateMaster> ();
		G2WPNSAndroid pns = Placeholders.Build<G2WPNSAndroid> ();
		Firebase ();
		// After two focus losses and one delivery, two JSONDict log lines are expected, and none
		// are added once the object is disabled.
		StandIn.Send (pns, "OnApplicationFocus", false);
		StandIn.Send (pns, "OnApplicationFocus", false);
		FirebaseMessaging.DeliverMessage (new Dictionary<string, string> (), true);
		Assert.Equal (2, StandIn.Log.Count (l => l.StartsWith ("[Log] JSONDict")));
		pns.gameObject.SetActive (false);
		FirebaseMessaging.DeliverMessage (new Dictionary<string, string> (), true);
		Assert.Equal (2, StandIn.Log.Count (l => l.StartsWith ("[Log] JSONDict")));
	}

	// ---- GAHelper

	[Fact]
	public void FirebaseEventsAreNormalisedAndQueuedUntilFirebaseIsReady ()
	{
		// Before Firebase is ready the event is only queued; the name is trimmed, lowercased and
		// joined with underscores, as are the parameter names, while values keep their case.
		GAHelper.LogFirebaseEvent (" Also Play ", "Slot Number", 3, "Campaign ID", "Spring Sale");
		Assert.Empty (FirebaseAnalytics.loggedEvents);
		Firebase ();
		var e = Assert.Single (FirebaseAnalytics.loggedEvents);
		Assert.Equal ("also_play", e.name);
		Assert.Equal (new[] { "slot_number=3", "campaign_id=Spring Sale" }, e.parameters.Select (p => p.Name + "=" + p.Value));
		// Once Firebase is ready, events go out at once instead of being queued.
		GAHelper.LogFirebaseEvent ("Screen");
		Assert.Equal ("screen", FirebaseAnalytics.loggedEvents.Last ().name);
	}

	[Fact]
	public void UserPropertiesAreSetAsTheStoreCountsItsViews ()
	{
		Placeholders.Build<Store> ();
		StandIn.Step ();
		// One started store is expected to set IAP_viewed to "1".
		Assert.Equal ("1", FirebaseAnalytics.userProperties ["IAP_viewed"]);
	}

	// ---- GameServicesHelper

	[Fact]
	public void SignInThenOutWithAchievementsShownAfterSignIn ()
	{
		GameServicesHelper.SignIn (true);
		Assert.True (GameServicesHelper.isAuthenticated ());
		Assert.Equal (new[] { "achievements" }, PlayGameServices.shownScreens);
		GameServicesHelper.SignOut ();
		Assert.False (GameServicesHelper.isAuthenticated ());
	}

	[Fact]
	public void OfflineSignInShowsThePopupAndRetrySignsIn ()
	{
		Placeholders.Build<PopupScript> ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		GameServicesHelper.SignIn ();
		Assert.Equal ("GOOGLE+ SIGN IN", PopupScript.instance.titleText.text);
		Assert.False (GameServicesHelper.isAuthenticated ());
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The Retry button of the offline popup repeats the sign-in, this time online.
		EtceteraAndroidManager.clickAlertButton ("Retry");
		Assert.True (GameServicesHelper.isAuthenticated ());
	}

	[Fact]
	public void OfflineSignOutShowsThePopupAndRetrySignsOut ()
	{
		Placeholders.Build<PopupScript> ();
		GameServicesHelper.SignIn ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		GameServicesHelper.SignOut ();
		Assert.True (PopupScript.instance.popupPanel.activeSelf);
		Assert.True (GameServicesHelper.isAuthenticated ());
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		EtceteraAndroidManager.clickAlertButton ("Retry");
		Assert.False (GameServicesHelper.isAuthenticated ());
	}

	[Fact]
	public void AnAchievementIsUnlockedOnceAndOnlyWhenSignedIn ()
	{
		// An unlock while signed out is dropped; once signed in, two unlocks record the
		// achievement and its log line once.
		GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Color_It);
		Assert.Empty (PlayGameServices.unlockedAchievements);
		GameServicesHelper.authenticate ();
		GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Color_It);
		GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Color_It);
		Assert.Equal (new[] { RALVENIXGameConstants.ACH_Color_It }, PlayGameServices.unlockedAchievements);
		Assert.Single (StandIn.Log, l => l.Contains ("achievement unlocked"));
	}

	[Fact]
	public void LeaderboardIsShownOnlyWhenSignedIn ()
	{
		GameServicesHelper.showLeaderboard ("best_score");
		Assert.Empty (PlayGameServices.shownScreens);
		GameServicesHelper.authenticate ();
		GameServicesHelper.showLeaderboard ("best_score");
		Assert.Equal (new[] { "leaderboard:best_score" }, PlayGameServices.shownScreens);
	}
}

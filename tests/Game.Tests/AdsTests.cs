/*
 * Exercises the ad helper against a fake ad SDK. Each test sets consent, bought-ads flags,
 * platform or network state, then builds the helper through StartAds or Services and advances
 * simulated time with StandIn. It then reads the counters and fields left on the fake IronSource,
 * on PlayerPrefs and on the game constants. StartAds steps one frame after building, so whatever
 * the helper does on its first frame has run before any assertion. Most tests end by requiring
 * StandIn.Exceptions to be empty, so an exception StandIn recorded fails them even when the other
 * checks pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// Setting the consent status to 2 is what the consented case relies on. With consented false
	/// the status is left as the test found it, and WithoutConsentIronSourceIsNotInitialised
	/// expects no app key then.
	/// </summary>
	static RALVENIXAdHelper StartAds (bool consented = true)
	{
		if (consented) RALVENIXGameConstants.IronSourceConsentSetStatus = 2;
		RALVENIXAdHelper ads = Placeholders.Build<RALVENIXAdHelper> ();
		StandIn.Step ();
		return ads;
	}

	[Fact]
	public void StartUpInitialisesIronSourceWithTheAdvertisingIdAndLoadsTheBanner ()
	{
		StartAds ();
		// The same advertising id must reach both the SDK user id and the saved adid pref.
		Assert.Equal ("standin-advertising-id", IronSource.userId);
		Assert.Equal ("standin-advertising-id", PlayerPrefs.GetString ("adid"));
		Assert.NotNull (IronSource.appKey);
		Assert.Equal (1, IronSource.bannerLoads);
		Assert.True (RALVENIXAdHelper.isBannerCreated);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void InTheMacEditorTheAdvertisingIdIsTheTestOneAndIronSourceStarts ()
	{
		// On the Mac editor the helper is expected to use the fixed id "macbook" in place of the
		// platform id, and still start the SDK.
		StandIn.Platform = RuntimePlatform.OSXEditor;
		StartAds ();
		Assert.Equal ("macbook", RALVENIXAdHelper.advertisingID);
		Assert.Equal ("macbook", IronSource.userId);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("NoAdsPurchased")]
	[InlineData ("ComboPurchased")]
	public void NoBannerWhenAdsAreBought (string pref)
	{
		// Either purchase pref set to 1 suppresses the banner but not SDK start-up: appKey is
		// still set while bannerLoads stays 0.
		PlayerPrefs.SetInt (pref, 1);
		StartAds ();
		Assert.NotNull (IronSource.appKey);
		Assert.Equal (0, IronSource.bannerLoads);
	}

	[Fact]
	public void WithoutConsentIronSourceIsNotInitialised ()
	{
		StartAds (false);
		Assert.Null (IronSource.appKey);
	}

	[Fact]
	public void OfflineStartUpRetriesEverySecondUntilOnline ()
	{
		// Offline for 3 s, start-up must not happen. Once back online, 1.1 s must be enough for an
		// attempt to load the banner once. The further 3 s must not load it again, so attempts
		// stop after one succeeds.
		StandIn.Reachability = NetworkReachability.NotReachable;
		StartAds ();
		StandIn.Run (3);
		Assert.Null (IronSource.appKey);
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		StandIn.Run (1.1f);
		Assert.Equal (1, IronSource.bannerLoads);
		StandIn.Run (3);
		Assert.Equal (1, IronSource.bannerLoads);
	}

	[Theory]
	[InlineData ("Garage", false)]
	[InlineData ("ChapterSelect", false)]
	[InlineData ("LevelSelect", true)]
	public void BannerIsShownOrHiddenPerScene (string scene, bool shown)
	{
		// Of these three scenes, only LevelSelect keeps the banner visible after loading.
		StartAds ();
		Load (scene);
		Assert.Equal (shown, IronSource.bannerVisible);
	}

	[Fact]
	public void InterstitialIsLoadedThenShownOnceTheTimerPassesTheThreshold ()
	{
		// Trace with T = InterstitialTimer. The first check only loads the ad, and after T/2 a
		// check shows nothing. After another T/2 + 1, a total of T + 1, the check shows the ad
		// once and the impression count becomes 1. The helper's timer then drops below 1, so an
		// immediate further check shows nothing.
		StartAds ();
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.True (RALVENIXGameConstants.isInterstitialLoaded);
		StandIn.Run (RALVENIXGameConstants.InterstitialTimer / 2);
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.Equal (0, IronSource.interstitialShows);
		StandIn.Run (RALVENIXGameConstants.InterstitialTimer / 2 + 1);
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.Equal (1, IronSource.interstitialShows);
		Assert.Equal (1, RALVENIXGameConstants.interstitial_impression);
		Assert.True (RALVENIXAdHelper.interstitialTimer < 1);
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.Equal (1, IronSource.interstitialShows);
	}

	[Fact]
	public void NoInterstitialWhenAdsAreBought ()
	{
		// The NoAdsPurchased constant, not a pref, must stop any interstitial load even after the
		// timer has passed the threshold.
		RALVENIXGameConstants.NoAdsPurchased = true;
		StartAds ();
		StandIn.Run (RALVENIXGameConstants.InterstitialTimer + 1);
		RALVENIXAdHelper.CheckForInterstitial ();
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.Equal (0, IronSource.interstitialLoads);
	}

	[Fact]
	public void OfflineNoInterstitialIsRequested ()
	{
		StartAds ();
		// Going offline after start-up must stop the request before it is flagged, so
		// isInterstitialRequested stays false.
		StandIn.Reachability = NetworkReachability.NotReachable;
		RALVENIXAdHelper.CheckForInterstitial ();
		Assert.Equal (0, IronSource.interstitialLoads);
		Assert.False (RALVENIXGameConstants.isInterstitialRequested);
	}

	// The persistent services the first scene holds, with the ad helper awake.
	static RALVENIXAdHelper Services ()
	{
		Placeholders.Build<DateMaster> ();
		Placeholders.Build<PopupScript> ();
		// Built last, so DateMaster and PopupScript already exist when the helper is created.
		return Placeholders.Build<RALVENIXAdHelper> ();
	}

	[Theory]
	[InlineData ("isWatchVideoForCarUnlock", "Car_Unlock")]
	[InlineData ("isWatchVideoForCarColorUnlock", "Color_Unlock")]
	[InlineData ("isWatchVideoForCarColorPickerUnlock", "Color_Picker_Unlock")]
	[InlineData ("isWatchVideoForModeUnlock", "mode_unlock")]
	public void RewardedVideoIsShownWithThePlacementOfItsFlag (string flag, string placement)
	{
		Services ();
		// The flag is set by reflection from its name. One show must use the matching placement,
		// clear the flag and raise both counters to 1.
		typeof (RALVENIXGameConstants).GetField (flag).SetValue (null, true);
		RALVENIXAdHelper.ShowRewardedVideo ();
		Assert.Equal (new[] { placement }, IronSource.rewardedVideoShows);
		Assert.False ((bool)typeof (RALVENIXGameConstants).GetField (flag).GetValue (null));
		Assert.Equal (1, RALVENIXGameConstants.watched_video);
		Assert.Equal (1, RALVENIXGameConstants.rewarded_impression);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (NetworkReachability.ReachableViaLocalAreaNetwork, "NO VIDEO AVAILABLE", "no_ads")]
	[InlineData (NetworkReachability.NotReachable, "NO INTERNET CONNECTION", "no_internet")]
	public void WithoutAVideoThePopupSaysWhy (NetworkReachability net, string title, string popup)
	{
		Services ();
		Placeholders.Build<FirebaseHelper> ();
		StandIn.Step ();
		// noFill leaves the fake SDK with no video to show. The network state then picks the popup
		// title and the last parameter of the final rewarded analytics event: reachable gives
		// no_ads, unreachable no_internet. The pending double-coin reward must be cleared either
		// way.
		IronSource.noFill = true;
		StandIn.Reachability = net;
		RALVENIXGameConstants.isDoubleCoin = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
		Assert.Empty (IronSource.rewardedVideoShows);
		Assert.Equal (title, PopupScript.instance.titleText.text);
		Assert.True (PopupScript.instance.popupPanel.activeSelf);
		var e = Firebase.Analytics.FirebaseAnalytics.loggedEvents.Last ();
		Assert.Equal ("rewarded", e.name);
		Assert.Equal (popup, e.parameters.Last ().Value);
		Assert.False (RALVENIXGameConstants.isDoubleCoin);
		Assert.Empty (StandIn.Exceptions);
	}
}

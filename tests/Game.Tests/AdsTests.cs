using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	public AdsTests () { IronSource.rewardedVideoShows.Clear (); Firebase.Analytics.FirebaseAnalytics.loggedEvents.Clear (); }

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
		Assert.Equal ("standin-advertising-id", IronSource.userId);
		Assert.Equal ("standin-advertising-id", PlayerPrefs.GetString ("adid"));
		Assert.NotNull (IronSource.appKey);
		Assert.Equal (1, IronSource.bannerLoads);
		Assert.True (RALVENIXAdHelper.isBannerCreated);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("NoAdsPurchased")]
	[InlineData ("ComboPurchased")]
	public void NoBannerWhenAdsAreBought (string pref)
	{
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
	[InlineData ("GamePlay", true)]
	public void BannerIsShownOrHiddenPerScene (string scene, bool shown)
	{
		StartAds ();
		Load (scene);
		Assert.Equal (shown, IronSource.bannerVisible);
	}

	[Fact]
	public void InterstitialIsLoadedThenShownOnceTheTimerPassesTheThreshold ()
	{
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
		return Placeholders.Build<RALVENIXAdHelper> ();
	}

	static GameManager Level ()
	{
		GameManager gm = Placeholders.Build<GameManager> ();
		gm.gameObject.AddComponent<AudioSource> ();
		return gm;
	}

	static BaseGarage Garage (string car, int videos)
	{
		_DynamicCarProperties c = new _DynamicCarProperties { _CarName = car, _VideoCountValue = videos };
		Placeholders.Build<CarDynamicData> ().DynamicCars = new[] { c };
		BaseGarage g = Placeholders.Build<BaseGarage> ();
		g.LocalGarageOrder.Add (c);
		return g;
	}

	[Theory]
	[InlineData ("isWatchVideoForCarUnlock", "Car_Unlock")]
	[InlineData ("isWatchVideoForCarColorUnlock", "Color_Unlock")]
	[InlineData ("isWatchVideoForCarColorPickerUnlock", "Color_Picker_Unlock")]
	[InlineData ("isWatchVideoForModeUnlock", "mode_unlock")]
	[InlineData ("isRewardFromStore", "DefaultRewardedVideo")]
	public void RewardedVideoIsShownWithThePlacementOfItsFlag (string flag, string placement)
	{
		Services ();
		typeof (RALVENIXGameConstants).GetField (flag).SetValue (null, true);
		RALVENIXAdHelper.ShowRewardedVideo ();
		Assert.Equal (new[] { placement }, IronSource.rewardedVideoShows);
		Assert.False ((bool)typeof (RALVENIXGameConstants).GetField (flag).GetValue (null));
		Assert.Equal (1, RALVENIXGameConstants.watched_video);
		Assert.Equal (1, RALVENIXGameConstants.rewarded_impression);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void StoreVideoGivesTheRewardVideoCoins ()
	{
		Services ();
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 50);
		Placeholders.Build<Store> ().WatchVideoBtn ();
		Assert.Equal (50 + RALVENIXGameConstants.RewardVideo_Coins, ScoreManager.GetCoinBalance ());
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void InterimScreenDoubleCoinsVideoDoublesTheLevelsCoins ()
	{
		Services ();
		Level ();
		RALVENIXGameConstants.bonusCoinsEarned = 30;
		RALVENIXGameConstants.rewardedCoinsEarned = 20;
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 100);
		InterimScreen s = Placeholders.Build<InterimScreen> ();
		StandIn.Step ();
		s.DoubleYourCoins ();
		Assert.Equal (new[] { "DoubleCoin" }, IronSource.rewardedVideoShows);
		Assert.Equal (150, ScoreManager.GetCoinBalance ());
		Assert.Equal ("100", s.EarnedCoinsValue.text);
		Assert.False (s.DoubleCoinsButton.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void FreeGiftVideoOpensTheRewardBoxes ()
	{
		Services ();
		Placeholders.Build<RewardSystem> ();
		Placeholders.Build<RewardButton> ();
		RewardInterface r = Placeholders.Build<RewardInterface> ();
		StandIn.Step ();
		r.WatchVideoToResetRewardTimer ();
		Assert.Equal (new[] { "Collect_Now" }, IronSource.rewardedVideoShows);
		Assert.True (RewardSystem.instance.isRewardAvailablebyVideo);
		Assert.False (r.isRewardsUnlockablebyVideo);
		Assert.True (r.RewardScreenPanel.activeSelf);
		Assert.False (r.CollectNowButton.gameObject.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void FreeGiftDoubleItVideoGivesTheBoxCoinsAgain ()
	{
		Services ();
		Placeholders.Build<RewardSystem> ();
		Placeholders.Build<RewardButton> ();
		RewardInterface r = Placeholders.Build<RewardInterface> ();
		StandIn.Step ();
		Set (r, "_coinsWon", 150);
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 150);
		r.WatchVideoToDoubleCoins ();
		Assert.Equal (new[] { "Gift_Double_IT" }, IronSource.rewardedVideoShows);
		StandIn.Run (1.1f);
		Assert.Equal (300, ScoreManager.GetCoinBalance ());
		Assert.False (r.DoubleItButton.gameObject.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageCarVideoUnlocksTheCarOnceItsVideosAreWatched ()
	{
		Services ();
		BaseGarage g = Garage ("Hummer_H3", 2);
		g.WatchVideoToUnlockCar ();
		Assert.False (Prime31.P31Prefs.getBool ("CarIsUnlock_Hummer_H3"));
		g.WatchVideoToUnlockCar ();
		Assert.True (Prime31.P31Prefs.getBool ("CarIsUnlock_Hummer_H3"));
		Assert.Equal (2, RALVENIXGameConstants.CarUnlockVideosWatched);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageColourVideoUnlocksAndPaintsThatColour ()
	{
		Services ();
		BaseGarage g = Garage ("Hummer_H3", 5);
		Cars car = Placeholders.Build<Cars> ();
		car.carName = "Hummer_H3";
		g.WatchVideoToUnlockColor (2);
		Assert.True (Prime31.P31Prefs.getBool ("Hummer_H3" + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
		Assert.Equal (2, car.currentColor);
		Assert.Equal (1, RALVENIXGameConstants.ColorUnlockVideosWatched);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageColourPickerVideosUnlockThePicker ()
	{
		Services ();
		BaseGarage g = Garage ("Hummer_H3", 5);
		RALVENIXGameConstants.ColorPickerUnlockVideosCount = 2;
		g.WatchVideoToUnlockColorPicker ();
		Assert.False (RALVENIXGameConstants.IsColorPickerPurchased);
		g.WatchVideoToUnlockColorPicker ();
		Assert.True (RALVENIXGameConstants.IsColorPickerPurchased);
		Assert.True (g.ColorSliderParent.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ModeVideoUnlocksNightModeAfterItsVideos ()
	{
		Services ();
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		RALVENIXGameConstants.UnlockNightMode_Video = 2;
		ChapterLockUnlock lockPopup = Placeholders.Build<ChapterLockUnlock> ();
		lockPopup.WatchVideoToUnlockMode ();
		Assert.Equal (0, Prime31.P31Prefs.getInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0));
		lockPopup.WatchVideoToUnlockMode ();
		Assert.Equal (1, Prime31.P31Prefs.getInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0));
		Assert.True (lockPopup.UnlockPanel.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ReviveVideoRestoresTheCarAndHidesTheRevivePanel ()
	{
		Services ();
		GameManager gm = Level ();
		UIManager ui = Placeholders.Build<UIManager> ();
		StandIn.Step ();
		gm.currentDamage = 0;
		ui.revivePanel.SetActive (true);
		ui.onScreenUIPanel.SetActive (false);
		gm.Revive ();
		Assert.Equal (new[] { "DefaultRewardedVideo" }, IronSource.rewardedVideoShows);
		Assert.Equal (gm.maxDamage, gm.currentDamage);
		Assert.False (ui.revivePanel.activeSelf);
		Assert.True (ui.onScreenUIPanel.activeSelf);
		Assert.True (gm.GetComponent<AudioSource> ().enabled);
		Assert.Equal (1, RALVENIXGameConstants.reviveVideoWatched);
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
		Assert.True (RALVENIXGameConstants.isDoubleCoin);
		Assert.Empty (StandIn.Exceptions);
	}
}

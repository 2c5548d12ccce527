// Stand-in for the IronSource ads SDK: banners and interstitials are recorded, and loads and shows are
// reported through IronSourceEvents; a rewarded video is available while the network is reachable.
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
	static readonly IronSource agent = new IronSource();
	public static IronSource Agent { get { return agent; } }

	public static string appKey;
	public static string userId;
	public static bool consent;
	public static int bannerLoads, interstitialLoads, interstitialShows;
	public static bool bannerLoaded, bannerVisible, interstitialReady;
	public static List<string> rewardedVideoShows = new List<string>();
	// A test may set it: the ad network has no rewarded video to fill, though the network is reachable.
	public static bool noFill;

	static bool reachable { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	/// <summary>
	/// Events are raised synchronously before each call returns, init included, unlike the SDK,
	/// which reports availability, loads and shows later through its callbacks.
	/// </summary>
	public void init(string appKey, params string[] adUnits)
	{
		IronSource.appKey = appKey;
		Debug.Log("IronSource init: " + string.Join(",", adUnits));
		IronSourceEvents.raiseRewardedVideoAvailabilityChanged(isRewardedVideoAvailable());
	}

	public void setConsent(bool consent) { IronSource.consent = consent; }

	public void setUserId(string userId) { IronSource.userId = userId; }

	public void onApplicationPause(bool isPaused) { Debug.Log("IronSource paused: " + isPaused); }

	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
	{
		bannerLoads++;
		Debug.Log("IronSource loadBanner " + size.Description + " " + position);
		if (!reachable)
		{
			IronSourceEvents.raiseBannerAdLoadFailed(IronSourceError.NoInternet);
			return;
		}
		bannerLoaded = true;
		bannerVisible = true;
		IronSourceEvents.raiseBannerAdLoaded();
	}

	public void displayBanner() { if (bannerLoaded) bannerVisible = true; }

	public void hideBanner() { bannerVisible = false; }

	public void destroyBanner() { bannerLoaded = false; bannerVisible = false; }

	public void loadInterstitial()
	{
		interstitialLoads++;
		Debug.Log("IronSource loadInterstitial");
		if (!reachable)
		{
			IronSourceEvents.raiseInterstitialAdLoadFailed(IronSourceError.NoInternet);
			return;
		}
		interstitialReady = true;
		IronSourceEvents.raiseInterstitialAdReady();
	}

	public void showInterstitial()
	{
		if (!interstitialReady)
		{
			IronSourceEvents.raiseInterstitialAdShowFailed(new IronSourceError(509, "No ads to show"));
			return;
		}
		interstitialReady = false;
		interstitialShows++;
		Debug.Log("IronSource showInterstitial");
		IronSourceEvents.raiseInterstitialAdShown();
	}

	public bool isRewardedVideoAvailable() { return reachable && !noFill; }

	public void showRewardedVideo() { showRewardedVideo("DefaultRewardedVideo"); }

	/// <summary>
	/// With no video available this stub only logs and raises no event, unlike the SDK, which
	/// reports a show failure.
	/// </summary>
	public void showRewardedVideo(string placementName)
	{
		if (!isRewardedVideoAvailable())
		{
			Debug.Log("IronSource showRewardedVideo: no video available");
			return;
		}
		rewardedVideoShows.Add(placementName);
		Debug.Log("IronSource showRewardedVideo " + placementName);
		IronSourceEvents.raiseRewardedVideoShown(new IronSourcePlacement());
	}
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
	public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
	public readonly string Description;

	public IronSourceBannerSize(string description) { Description = description; }
}

public enum IronSourceBannerPosition { TOP = 1 }

public class IronSourceError
{
	internal static IronSourceError NoInternet { get { return new IronSourceError(520, "Internet connection unavailable"); } }
	readonly int code;
	readonly string description;

	public IronSourceError(int errorCode, string errorDescription) { code = errorCode; description = errorDescription; }
	public int getCode() { return code; }
	public string getDescription() { return description; }
}

public class IronSourcePlacement
{
}

// Stand-in for IronSourceEvents: the static ad events, raised synchronously by the IronSource stand-in.
using System;

public static class IronSourceEvents
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;

	public static event Action onBannerAdLoadedEvent;
	public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
#pragma warning disable 67
	/// <summary>
	/// These events are declared but never raised in this stub, so their handlers never run.
	/// </summary>
	public static event Action onBannerAdClickedEvent;
	public static event Action onBannerAdScreenPresentedEvent;
	public static event Action onBannerAdScreenDismissedEvent;
	public static event Action onBannerAdLeftApplicationEvent;
	public static event Action onInterstitialAdClickedEvent;
#pragma warning restore 67

	public static event Action onInterstitialAdReadyEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action onInterstitialAdShowSucceededEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdClosedEvent;

	internal static void raiseRewardedVideoAvailabilityChanged(bool available)
	{
		if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available);
	}

	/// <summary>
	/// The whole rewarded run fires at once in a fixed order, rewarded before closed; in the SDK
	/// these come over the ad's playback, and rewarded may arrive after closed.
	/// </summary>
	internal static void raiseRewardedVideoShown(IronSourcePlacement placement)
	{
		if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
		if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent();
		if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent();
		if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
		if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
	}

	internal static void raiseBannerAdLoaded()
	{
		if (onBannerAdLoadedEvent != null) onBannerAdLoadedEvent();
	}

	internal static void raiseBannerAdLoadFailed(IronSourceError error)
	{
		if (onBannerAdLoadFailedEvent != null) onBannerAdLoadFailedEvent(error);
	}

	internal static void raiseInterstitialAdReady()
	{
		if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent();
	}

	internal static void raiseInterstitialAdLoadFailed(IronSourceError error)
	{
		if (onInterstitialAdLoadFailedEvent != null) onInterstitialAdLoadFailedEvent(error);
	}

	internal static void raiseInterstitialAdShown()
	{
		if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent();
		if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent();
		if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
	}

	internal static void raiseInterstitialAdShowFailed(IronSourceError error)
	{
		if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error);
	}
}

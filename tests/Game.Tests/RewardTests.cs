/*
 * Checks RewardSystem's world-clock fetch and reward timer, and the Rewards screen's gift boxes,
 * against a LocalServer that answers utcnow with one fixed time. StartRewardSystem points the
 * system at that server and steps once so that the fetch has run. OpenRewards adds the ad helper,
 * LevelSelect and a RewardButton, and hooks sceneLoaded to build the interface with five boxes
 * when Rewards loads. SetLastReward writes the last claim relative to the fixed clock, so each
 * test chooses whether a reward is due. The asserts expect a four-hour interval.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RewardTests : GameTest, IDisposable
{
	const string Clock = "2030-01-01T12:00+00:00";
	/// <summary>
	/// Parsed from Clock on each access, so both always agree.
	/// </summary>
	static DateTime ClockTime { get { return DateTime.Parse (Clock); } }

	readonly LocalServer server = new LocalServer ();

	/// <summary>
	/// Every test's server answers utcnow with Clock as currentDateTime.
	/// </summary>
	public RewardTests () { server.Put ("utcnow", "{\"currentDateTime\":\"" + Clock + "\"}"); }

	/// <summary>
	/// The class lists IDisposable itself, so xUnit's Dispose call maps to this method. It stops
	/// the server, then runs the base cleanup.
	/// </summary>
	public new void Dispose () { server.Dispose (); base.Dispose (); }

	/// <summary>
	/// Stored in round-trip "O" format. For example, 1 means one hour before the fixed clock.
	/// </summary>
	static void SetLastReward (double hoursAgo) { PlayerPrefs.SetString ("LastRewardTime", ClockTime.AddHours (-hoursAgo).ToString ("O")); }

	/// <summary>The persistent RewardSystem, its clock fetched on its first frame.</summary>
	RewardSystem StartRewardSystem (int maxRetries = 3)
	{
		RewardSystem rs = Build<RewardSystem> ();
		// URL and retries are set before the step, because that frame starts the fetch.
		rs.worldClockUrl = server.Url + "utcnow";
		rs.maxRetries = maxRetries;
		StandIn.Step ();
		return rs;
	}

	/// <summary>LevelSelect with its free-gift button, the ad helper, and the "Rewards" screen loaded on top with five gift boxes.</summary>
	RewardInterface OpenRewards ()
	{
		Build<RALVENIXAdHelper> ();
		StartRewardSystem ();
		Load ("LevelSelect");
		RewardButton button = Build<RewardButton> ();
		// Builds the interface inactive, fills its fields and parents five boxes, then activates
		// it, so its Awake and OnEnable run only after the boxes exist.
		SceneManager.sceneLoaded += (s, m) => {
			if (s.name != "Rewards") return;
			GameObject go = new GameObject ("RewardInterface");
			go.SetActive (false);
			RewardInterface ri = go.AddComponent<RewardInterface> ();
			// Five glows, one per box.
			Placeholders.ArrayLengths ["RewardInterface.giftGlows"] = 5;
			Placeholders.Fill (ri);
			for (int i = 0; i < 5; i++) Placeholders.Build<RewardBox> ("Box" + i).transform.SetParent (ri.BoxesPanel.transform, false);
			go.SetActive (true);
		};
		button.OpenRewards ();
		StandIn.Frames (2);
		return RewardInterface.instance;
	}

	static RewardBox[] Boxes (RewardInterface ri) { return ri.BoxesPanel.GetComponentsInChildren<RewardBox> (); }

	[Fact]
	public void WorldClockSetsNowAndKeepsTheOffsetFromDeviceTime ()
	{
		RewardSystem rs = StartRewardSystem ();
		Assert.True (rs.isInitialized);
		Assert.Equal (ClockTime, rs.now);
		// Device time plus the offset must land within five seconds of the fixed clock.
		Assert.InRange ((DateTime.Now + rs.GlobalTimeOffset - ClockTime).TotalSeconds, 0, 5);
		StandIn.Run (2.1f);
		Assert.InRange ((rs.now - ClockTime).TotalSeconds, 0, 5);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ClockIsRetriedUpToMaxRetriesThenDeviceTimeIsUsed ()
	{
		server.Status = 500;
		RewardSystem rs = StartRewardSystem (2);
		// maxRetries 2 gives three requests: the first plus two retries.
		Assert.Equal (3, server.Count ("utcnow"));
		Assert.True (rs.isInitialized && rs.isErrorConnect);
		// After failing, the offset stays zero and now follows device time.
		Assert.Equal (TimeSpan.Zero, rs.GlobalTimeOffset);
		Assert.InRange ((DateTime.Now - rs.now).TotalSeconds, 0, 5);
	}

	/// <summary>
	/// Never claimed: available, four hours left. Claimed one hour ago: three hours left. Claimed
	/// five hours ago: available and one hour past (-1).
	/// </summary>
	[Theory]
	[InlineData (null, true, 4)]
	[InlineData (1.0, false, 3)]
	[InlineData (5.0, true, -1)]
	public void RewardIsAvailableWhenNeverClaimedOrAfterTheInterval (double? hoursAgo, bool available, double remainingHours)
	{
		if (hoursAgo.HasValue) SetLastReward (hoursAgo.Value);
		RewardSystem rs = StartRewardSystem ();
		Assert.Equal (available, rs.isRewardAvailable);
		Assert.Equal (TimeSpan.FromHours (remainingHours), rs.GetRemainingTime ());
	}

	[Fact]
	public void ResetTimerStoresTheClaimTimeAndStartsANewInterval ()
	{
		RewardSystem rs = StartRewardSystem ();
		rs.isRewardAvailablebyVideo = true;
		rs.ResetTimer ();
		// The stored claim time is the world clock's time, not device time.
		Assert.Equal (ClockTime, DateTime.Parse (PlayerPrefs.GetString ("LastRewardTime")));
		Assert.False (rs.isRewardAvailable || rs.isRewardAvailablebyVideo);
		Assert.Equal (TimeSpan.FromHours (4), rs.GetRemainingTime ());
	}

	[Fact]
	public void ClockIsFetchedAgainWhenFocusReturns ()
	{
		SetLastReward (1);
		RewardSystem rs = StartRewardSystem ();
		StandIn.Run (1.1f);
		int fetched = server.Count ("utcnow");
		server.Put ("utcnow", "{\"currentDateTime\":\"2030-01-01T17:00+00:00\"}");
		// Time passing alone does not refetch, even though the server's answer has changed.
		StandIn.Run (2);
		Assert.Equal (fetched, server.Count ("utcnow"));
		StandIn.Broadcast ("OnApplicationFocus", false);
		StandIn.Broadcast ("OnApplicationFocus", true);
		// Losing and regaining focus fetches again, moving now five hours on and past the
		// interval.
		Assert.Equal (ClockTime.AddHours (5), rs.now);
		Assert.True (rs.GetRemainingTime () < TimeSpan.Zero);
	}

	[Fact]
	public void RewardsScreenShowsTheBoxesShuffledWithTheRewardValues ()
	{
		RewardInterface ri = OpenRewards ();
		// Box values run 100 to 200 in steps of 25. They are sorted because the boxes come
		// shuffled.
		Assert.Equal (new[] { 100, 125, 150, 175, 200 }, Boxes (ri).Select (b => b.coins).OrderBy (c => c));
		Assert.All (Boxes (ri), b => Assert.True (b.BoxButton.interactable));
		Assert.True (ri.RewardScreenPanel.activeSelf && ri.Title.activeSelf && ri.giftGlows.All (g => g.activeSelf));
		Assert.False (ri.TimeRemainingPanel.activeSelf);
		Assert.True (RALVENIXGameConstants.RewardsOpen);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TimerPanelCountsDownWhileNoRewardIsAvailable ()
	{
		SetLastReward (1);
		RewardInterface ri = OpenRewards ();
		Assert.True (ri.TimeRemainingPanel.activeSelf && ri.CollectNowButton.gameObject.activeSelf);
		Assert.All (Boxes (ri), b => Assert.False (b.BoxButton.interactable));
		// One hour after the last claim, three hours remain.
		Assert.Equal ("03:00:00", ri.TimerText.text);
		StandIn.Run (2.1f);
		Assert.InRange (TimeSpan.Parse (ri.TimerText.text), TimeSpan.Parse ("02:59:50"), TimeSpan.Parse ("02:59:59"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PressingAGiftBoxGrantsItsCoinsAndRestartsTheTimer ()
	{
		RewardInterface ri = OpenRewards ();
		RewardBox box = Boxes (ri) [2];
		box.BoxButton.onClick.Invoke ();
		Assert.True (ri.CoinsWonPanel.activeSelf);
		Assert.False (ri.RewardScreenPanel.activeSelf);
		Assert.Same (box.boxOpenedSprite, ri.BoxWon.sprite);
		Assert.Equal (box.coins.ToString (), ri.CoinsWon.text);
		// The whole balance equals the box value, so nothing else was credited.
		Assert.Equal (box.coins, ScoreManager.GetCoinBalance ());
		Assert.Equal (ClockTime, DateTime.Parse (PlayerPrefs.GetString ("LastRewardTime")));
		StandIn.Run (5);
		Assert.Equal (box.coins.ToString (), ri.TotalCoinsDisplay.text);
		ri.CloseCoinsWonPanel ();
		Assert.True (ri.TimeRemainingPanel.activeSelf);
		StandIn.Step ();
		// The reopened timer must show nearly the full four hours.
		Assert.InRange (TimeSpan.Parse (ri.TimerText.text), TimeSpan.Parse ("03:59:50"), TimeSpan.Parse ("04:00:00"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void VideoResetsTheTimerAndOpensTheBoxes ()
	{
		SetLastReward (1);
		RewardInterface ri = OpenRewards ();
		ri.WatchVideoToResetRewardTimer ();
		Assert.Equal ("Collect_Now", IronSource.rewardedVideoShows.Last ());
		Assert.False (ri.TimeRemainingPanel.activeSelf || ri.CollectNowButton.gameObject.activeSelf);
		Assert.All (Boxes (ri), b => Assert.True (b.BoxButton.interactable));
		// The video-unlocked state is used up by the reset.
		Assert.False (ri.isRewardsUnlockablebyVideo);
		Boxes (ri) [0].BoxButton.onClick.Invoke ();
		// Opening a box then clears isRewardAvailablebyVideo.
		Assert.False (RewardSystem.instance.isRewardAvailablebyVideo);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void VideoDoublesTheCoinsWonThenTheBoxesReturn ()
	{
		RewardInterface ri = OpenRewards ();
		RewardBox box = Boxes (ri) [0];
		box.BoxButton.onClick.Invoke ();
		ri.WatchVideoToDoubleCoins ();
		Assert.Equal ("Gift_Double_IT", IronSource.rewardedVideoShows.Last ());
		Assert.Equal ("TOTAL WON", ri.CoinsWonCaptionText.text);
		Assert.False (ri.DoubleItButton.gameObject.activeSelf);
		StandIn.Run (1.1f);
		// After 1.1 s the balance and the label both show twice the box value.
		Assert.Equal (2 * box.coins, ScoreManager.GetCoinBalance ());
		Assert.Equal ((2 * box.coins).ToString (), ri.CoinsWon.text);
		StandIn.Run (4);
		// Four more seconds close the coins panel and return to the boxes with the timer showing.
		Assert.False (ri.CoinsWonPanel.activeSelf);
		Assert.True (ri.RewardScreenPanel.activeSelf && ri.TimeRemainingPanel.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BackClosesTheCoinsPanelThenTheRewardsScreen ()
	{
		RewardInterface ri = OpenRewards ();
		Boxes (ri) [0].BoxButton.onClick.Invoke ();
		ri.Goback ();
		Assert.False (ri.CoinsWonPanel.activeSelf);
		Assert.True (ri.RewardScreenPanel.activeSelf);
		// The first Goback closes only the coins panel. The second unloads Rewards, clears
		// RewardsOpen and leaves LevelSelect active with the persistent RewardSystem still alive.
		ri.Goback ();
		StandIn.Step ();
		Assert.False (SceneManager.GetSceneByName ("Rewards").isLoaded);
		Assert.False (RALVENIXGameConstants.RewardsOpen);
		Assert.Equal ("LevelSelect", ActiveScene);
		Assert.True (RewardSystem.instance);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheFreeGiftButtonOpensTheBoxesOverItsScreen ()
	{
		RewardInterface ri = OpenRewards ();
		Assert.True (Loaded ("Rewards") && RALVENIXGameConstants.RewardsOpen);
		Assert.Equal ("LevelSelect", ActiveScene);
		Assert.Equal (5, Boxes (ri).Length);
		Assert.True (ri.CoinAnimation.playOnAwake);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ALowMemoryDeviceSkipsTheCoinEffect ()
	{
		// With 2048 reported as system memory, the coin effect must not play on awake.
		StandIn.Device ["systemMemorySize"] = 2048;
		Assert.False (OpenRewards ().CoinAnimation.playOnAwake);
	}
}

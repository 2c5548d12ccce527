using System.Linq;
using UnityEngine;
using Xunit;
using static RuleZoneTests;

public class LevelRuntimeTests : GameTest
{
	/// <summary>
	/// Both properties read the static singletons on every access, so each test sees whichever
	/// instance is current at that moment.
	/// </summary>
	static GameManager GM { get { return GameManager.gameManager; } }
	static UIManager UI { get { return UIManager.ui; } }

	/// <summary>
	/// Sets signalDodge on a restricted-area zone and sends it three trigger entries from the car.
	/// The tests rely on these three hits using up every life.
	/// </summary>
	static void LoseAllLives (Collider car)
	{
		RestrictedArea signal = Zone<RestrictedArea> ();
		signal.signalDodge = true;
		for (int i = 0; i < 3; i++)
			Send (signal, "OnTriggerEnter", car);
	}

	/// <summary>
	/// With revive on, the Untitled scene stays in REVIVE state with the revive panel up. With it
	/// off, GameOver loads and the state is GAME_LOSE. In both cases, after 2.1 seconds the
	/// on-screen UI is hidden and the level is not marked won.
	/// </summary>
	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void LivesGoneLoseTheLevelOrOfferTheRevive (bool revive)
	{
		Collider car = Level ();
		GameConstants.isReviveOn = revive;
		LoseAllLives (car);
		StandIn.Run (2.1f);
		Assert.Equal (revive, UI.revivePanel.activeSelf);
		Assert.False (UI.onScreenUIPanel.activeSelf);
		Assert.Equal (revive ? GameManager.AllGameStates.REVIVE : GameManager.AllGameStates.OTHER, GM.currentGameState);
		Assert.Equal (revive ? "Untitled" : "GameOver", ActiveScene);
		Assert.Equal (revive ? GameStates.GAME_PLAY : GameStates.GAME_LOSE, RALVENIXGameConstants.gameState);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void RevivingByVideoGivesTheLivesBackAndPlaysOn ()
	{
		// The ad helper exists before the level so that the revive can be read afterwards from its
		// static GA_ReviveUsed flag.
		new GameObject ("Ads").AddComponent<RALVENIXAdHelper> ();
		Collider car = Level ();
		GameConstants.isReviveOn = true;
		LoseAllLives (car);
		StandIn.Step ();
		UI.ReviveByVideo ();
		StandIn.Step ();
		Assert.True (RALVENIXAdHelper.GA_ReviveUsed);
		// Reviving sets damage back to 3, shows every life icon again and counts one watched
		// video.
		Assert.Equal (3, GM.currentDamage);
		Assert.Equal (GameManager.AllGameStates.PLAYING, GM.currentGameState);
		Assert.False (UI.revivePanel.activeSelf);
		Assert.True (UI.onScreenUIPanel.activeSelf);
		Assert.All (UI.lifeIcons, l => Assert.True (l.activeSelf));
		Assert.Equal (1, RALVENIXGameConstants.reviveVideoWatched);
	}

	/// <summary>
	/// Each double-line crossing costs one star: 0 gives 3, 1 gives 2 and 2 gives 1. The stars are
	/// saved under level 4's key, level 5 is unlocked and the 50 reward coins become the whole
	/// balance.
	/// </summary>
	[Theory]
	[InlineData (0, 3)]
	[InlineData (1, 2)]
	[InlineData (2, 1)]
	public void FourParkingTriggersAndAStoppedCarWinTheLevel (int rulesBroken, int stars)
	{
		Collider car = Level ();
		GM.thisLevelNumber = 4;
		GM.nextLevelNumber = 5;
		GM.levelRewardCoins = 50;
		for (int i = 0; i < rulesBroken; i++)
			Send (Zone<DoubleLine> (), "OnTriggerEnter", car);
		MainParker spot = Zone<MainParker> ();
		ParkCheck[] checks = Enumerable.Range (0, 4).Select (i => Zone<ParkCheck> (spot.transform)).ToArray ();
		StandIn.Step ();
		// While the car moves at speed 5, the four triggers alone keep the state PLAYING for a
		// full second. Stopping it ends play within 0.2 seconds, and two seconds later the interim
		// screen loads.
		Drive (5);
		foreach (ParkCheck c in checks)
			Send (c, "OnTriggerEnter", car);
		StandIn.Run (1);
		Assert.Equal (GameManager.AllGameStates.PLAYING, GM.currentGameState);
		Drive (0);
		StandIn.Run (0.2f);
		Assert.Equal (GameManager.AllGameStates.OTHER, GM.currentGameState);
		StandIn.Run (2);
		Assert.Equal ("InterimScreen", ActiveScene);
		Assert.True (RALVENIXGameConstants.Level_win_lose);
		Assert.Equal (stars, RALVENIXGameConstants.currentStarCount);
		Assert.Equal (stars, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_LEVELSTARS + "Level_1_4"));
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_5"));
		Assert.Equal (GameStates.GAME_WIN, RALVENIXGameConstants.gameState);
		Assert.Equal (50, RALVENIXGameConstants.rewardedCoinsEarned);
		Assert.Equal (50, ScoreManager.GetCoinBalance ());
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Both the entry and stay messages are sent, so the spot wins whether it is a checkpoint or
	/// waits for the car to rest.
	/// </summary>
	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void OneTriggerSpotWinsOnEntryAsCheckpointOrWithTheCarResting (bool checkpoint)
	{
		Collider car = Level ();
		MainParker spot = Zone<MainParker> ();
		spot._checkpoint = checkpoint;
		ParkCheck check = Zone<ParkCheck> (spot.transform);
		StandIn.Step ();
		Send (check, "OnTriggerEnter", car);
		Send (check, "OnTriggerStay", car);
		StandIn.Run (2.1f);
		Assert.Equal ("InterimScreen", ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AICarParkingFirstLosesTheLevel ()
	{
		Level ();
		MainParker spot = Zone<MainParker> ();
		ParkCheck check = Zone<ParkCheck> (spot.transform);
		check.checkForAi = true;
		StandIn.Step ();
		// The car is tagged Obstacles and goes through StandIn.Trigger while checkForAi is set.
		// The level is still PLAYING at 1.7 seconds and has been lost by 3.9.
		GameObject ai = new GameObject ("AICar") { tag = "Obstacles" };
		StandIn.Trigger (check.gameObject, "OnTriggerEnter", ai.AddComponent<BoxCollider> ());
		StandIn.Run (1.7f);
		Assert.Equal (GameManager.AllGameStates.PLAYING, GM.currentGameState);
		StandIn.Run (2.2f);
		Assert.Equal ("GameOver", ActiveScene);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
	}

	[Fact]
	public void TimeTrialClockRunningOutLosesTheLevel ()
	{
		Level ();
		GM.maxTimeInSeconds = 5;
		StandIn.Run (4.9f);
		// Five seconds minus 4.9 reads as 1, so the remaining time is counted in whole seconds.
		Assert.Equal (1, GM.timeRemaining);
		StandIn.Run (2.2f);
		Assert.Equal ("GameOver", ActiveScene);
	}

	[Theory]
	[InlineData (0, false, false, 0)]
	[InlineData (1, true, true, 1)]
	public void ControlsShownFollowTheChosenControlAndHand (int control, bool flipped, bool left, int shown)
	{
		RALVENIXGameConstants.CurrentControl = control;
		PlayerPrefs.SetInt ("drive", flipped ? 2 : 1);
		Level ();
		GameObject[] hand = left ? UI.leftHandControls : UI.rightHandControls;
		// For shown 1 the expected mask is false, true, false, compared element by element with
		// the chosen hand's active flags.
		Assert.Equal (new[] { 0, 1, 2 }.Select (i => i == shown), hand.Select (c => c.activeSelf));
		Assert.All (left ? UI.rightHandControls : UI.leftHandControls, c => Assert.False (c.activeSelf));
	}

	[Fact]
	public void ChosenInstructorsFaceIsShown ()
	{
		// The character Navya selects index 2 in both the happy and the angry face arrays.
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Navya";
		Level ();
		Assert.Same (UI.happyFaces [2], UI.instructorFace.sprite);
		Assert.Same (UI.angryFaces [2], UI.angryFace);
	}

	[Fact]
	public void NoThanksToTheReviveLosesTheLevel ()
	{
		Collider car = Level ();
		GameConstants.isReviveOn = true;
		LoseAllLives (car);
		StandIn.Step ();
		UI.NoThanks ();
		StandIn.Run (2.1f);
		Assert.False (UI.revivePanel.activeSelf);
		Assert.Equal ("GameOver", ActiveScene);
		Assert.Equal (GameStates.GAME_LOSE, RALVENIXGameConstants.gameState);
		Assert.Empty (StandIn.Exceptions);
	}
}

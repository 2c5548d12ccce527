/*
 * Plays a lesson to its end and checks the GameOver results screen: its texts, stars and coins,
 * which levels and modes it unlocks, and what each button loads, pays or shows. The constructor
 * builds the persistent services and a three-car catalogue, records every popup title raised
 * through EventManager, and hooks scene loading so that each time GameOver loads, EndScreen builds
 * its behaviour into the screen field. Level creates a GameManager for a level number and reward.
 * Win routes through the interim screen and Lose lets the game end by damage, and after one more
 * frame both leave screen pointing at the built results screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
	// A 1x1 PNG, the promo image as RALVENIXYoYocaching caches it.
	static readonly byte[] Png = Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

	/// <summary>
	/// Set by the sceneLoaded hook each time GameOver loads; null until a test has won or lost a
	/// level.
	/// </summary>
	GameOver screen;
	/// <summary>
	/// Titles of every popup raised, in order, so tests can count the offline refusals.
	/// </summary>
	readonly List<string> popups = new List<string> ();

	public GameOverTests ()
	{
		// The first scene's services, with the car catalogue as CarDynamicData has loaded it.
		CarDynamicData cars = new GameObject ("CarDynamicData").AddComponent<CarDynamicData> ();
		cars.enabled = false;
		// Three cars by name only; later tests rely on index 1 being SuzukiMaruti and on
		// Lamborghini being in the list.
		cars.DynamicCars = new[] { "Suzuki_Maruti_800_1986", "SuzukiMaruti", "Lamborghini" }.Select (n => new _DynamicCarProperties { _CarName = n }).ToArray ();
		Build<DateMaster> ();
		Build<LevelDataManager> ();
		Build<RALVENIXAdHelper> ();
		EventManager.PopupEvent += (show, title, message) => popups.Add (title);
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "GameOver") screen = EndScreen (); };
		// Runs the frame that wakes the services before any level starts.
		StandIn.Step ();
	}

	// The end screen as its scene holds it: the next button, star images, a garage button that starts off, popups closed.
	static GameOver EndScreen ()
	{
		GameOver g = Placeholders.Build<GameOver> ();
		g.nextButton.AddComponent<Button> ();
		foreach (GameObject s in g.star) s.AddComponent<Image> ();
		// The garage button starts off so a test can watch the screen turn it on after its delay.
		g.garageButton.interactable = false;
		// Every panel the screen may open starts hidden, so an active panel afterwards shows the
		// screen opened it.
		foreach (GameObject p in new[] { g.FeedbackPanel, g.CarUnlockBlip, g.FreeDrivePopUp, g.ChallengeUnlockedPopUp, g.RateUsPanel, g.noInternetPopup, g.levelCarUnlockedPanel, g.freeDriveButtonsPanel })
			p.SetActive (false);
		return g;
	}

	static GameManager Level (int number, int next, int reward = 0)
	{
		GameManager gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.thisLevelNumber = number; gm.nextLevelNumber = next; gm.levelRewardCoins = reward;
		// A frame lets the manager start with these values before the test ends the level.
		StandIn.Step ();
		return gm;
	}

	// A road sign paid during the drive, as StopSign pays it.
	static void EarnOnTheRoad (int coins)
	{
		// Pays into the stored balance and into the level's earnings alike, so the screen can show
		// these coins as the road bonus.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + coins);
		RALVENIXGameConstants.CoinsEarned += coins;
	}

	// Won: GameManager goes to the interim screen, whose end-screen button opens GameOver.
	void Win (GameManager gm, int rulesBroken)
	{
		// signaldemage is the count of rules broken, which decides the status text and the stars.
		GameConstants.signaldemage = rulesBroken;
		gm.LevelWon ();
		// 2.1 s lets LevelWon's delayed switch to the interim screen happen.
		StandIn.Run (2.1f);
		Assert.Equal ("InterimScreen", ActiveScene);
		Load ("GameOver");
		StandIn.Step ();
	}

	void Lose (GameManager gm)
	{
		// Zero damage ends the level as lost; within 2.1 s the game itself loads GameOver, and one
		// more frame runs its start-up.
		gm.currentDamage = 0;
		StandIn.Run (2.1f);
		Assert.Equal ("GameOver", ActiveScene);
		StandIn.Step ();
	}

	/// <summary>
	/// Defaults to level 4 with 5 as the next, so the next level's key is Level_1_5.
	/// </summary>
	void LostLevel (int number = 4, int next = 5) { Lose (Level (number, next)); }

	/// <summary>
	/// Unlock flags are stored as 1 under KEY_ISLEVELUNLOCKED followed by the level key; a missing
	/// key reads 0, locked.
	/// </summary>
	static bool Unlocked (string key) { return PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + key, 0) == 1; }

	/// <summary>
	/// 0 rules broken give 3 stars, 1 gives 2 and 3 gives 1.
	/// </summary>
	[Theory]
	[InlineData (0, "WELL DONE!", 3)]
	[InlineData (1, "YOU CAN DO BETTER!", 2)]
	[InlineData (3, "WANT TO TRY AGAIN?", 1)]
	public void WonLessonShowsItsTextStarsAndCoins (int rulesBroken, string text, int stars)
	{
		GameManager gm = Level (4, 5, 100);
		EarnOnTheRoad (30);
		Win (gm, rulesBroken);
		Assert.Equal (text, screen.LevelStatusText.text);
		Assert.False (screen.LevelLoseTryAgain.gameObject.activeSelf);
		// 30 road coins plus the 100 reward make 130, which is also the whole balance because the
		// test starts at 0 coins.
		Assert.Equal (new[] { "30", "100", "130", "130" }, new[] { screen.LevelBonusText.text, screen.LevelRewardText.text, screen.TotalCoinText.text, screen.coinBalance.text });
		Assert.Equal (stars, screen.star.Take (3).Count (s => s.activeSelf && s.GetComponent<Image> ().sprite == screen.StarON));
		// The stars are stored for level 4 as well as shown.
		Assert.Equal (stars, ScoreManager.GetStarsFor (4));
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false, "OOPS! YOU CRASHED!")]
	[InlineData (true, "OUCH! YOU HIT A PEDESTRIAN!")]
	public void LostLessonSaysWhyAndHidesStarsAndDoubling (bool pedestrian, string text)
	{
		GameManager gm = Level (4, 5, 100);
		RALVENIXGameConstants.gameOverByPedestrian = pedestrian;
		Lose (gm);
		Assert.Equal (text, screen.LevelStatusText.text);
		Assert.True (screen.LevelLoseTryAgain.gameObject.activeSelf);
		Assert.False (screen.star [0].activeSelf);
		Assert.False (screen.doubleCoinButton.activeSelf);
		Assert.Equal ("0", screen.coinBalance.text);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// A lost lesson opens the next level once the retries reach unlockOnRetries: 2 of 3 stays
	/// shut, while 3 of 3 and 0 of 0 open it; -1 keeps it shut even after 9 retries.
	/// </summary>
	[Theory]
	[InlineData (3, 2, false)]
	[InlineData (3, 3, true)]
	[InlineData (0, 0, true)]
	[InlineData (-1, 9, false)]
	public void NextLevelOfALostLessonOpensByTheRetryRule (int unlockOnRetries, int retries, bool opens)
	{
		RALVENIXGameConstants.unlockOnRetries = unlockOnRetries;
		RALVENIXGameConstants.numberOfRetries = retries;
		LostLevel ();
		Assert.Equal (opens, Unlocked ("Level_1_5"));
		Assert.Equal (opens, screen.nextButton.GetComponent<Button> ().interactable);
	}

	/// <summary>
	/// Each mode has its own key prefix for the next level. In night mode 8 XP opens challenges
	/// without storing the night flag, 10 XP adds free drive, and missions open no mode even at 99
	/// XP.
	/// </summary>
	[Theory]
	[InlineData (GameMode.ACADEMY, 5, "Level_1_5", Unlocks.Night)]
	[InlineData (GameMode.ACADEMY, 4, "Level_1_5", Unlocks.None)]
	[InlineData (GameMode.NIGHT, 8, "Night_1_5", Unlocks.Challenges)]
	[InlineData (GameMode.NIGHT, 10, "Night_1_5", Unlocks.Challenges | Unlocks.FreeDrive)]
	[InlineData (GameMode.MISSIONS, 99, "Mission_1_5", Unlocks.None)]
	public void OpeningTheNextLevelAlsoOpensTheModesItsXPReaches (GameMode mode, int xp, string nextKey, Unlocks modes)
	{
		RALVENIXGameConstants.gameMode = mode;
		RALVENIXGameConstants.totalXPCount = xp;
		// 0 opens the next level on the first loss, so the mode unlocks that come with it are
		// reached.
		RALVENIXGameConstants.unlockOnRetries = 0;
		LostLevel ();
		Assert.True (Unlocked (nextKey));
		// Folds the three stored flags into one Unlocks value so each row is checked in a single
		// comparison.
		Assert.Equal (modes, (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED) == 1 ? Unlocks.Night : 0)
			| (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED) == 1 ? Unlocks.Challenges : 0)
			| (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED) == 1 ? Unlocks.FreeDrive : 0));
	}

	/// <summary>
	/// Bit flags, so a row can name any mix of modes.
	/// </summary>
	[Flags]
	public enum Unlocks { None = 0, Night = 1, Challenges = 2, FreeDrive = 4 }

	[Fact]
	public void BalanceBlipAndPurchaseButtonsFollowTheStateWhileShown ()
	{
		LostLevel ();
		screen.NoAdsButton.SetActive (true);
		screen.ComboButton.SetActive (true);
		// The screen keeps following shared state while it is shown: the balance, the blip and the
		// purchase flags all take effect within a frame.
		ScoreManager.UpdateCoinBalance (700);
		RALVENIXGameConstants.CarUnlockBlip = true;
		RALVENIXGameConstants.NoAdsPurchased = true;
		StandIn.Step ();
		Assert.Equal ("700", screen.coinBalance.text);
		Assert.True (screen.CarUnlockBlip.activeSelf);
		Assert.False (screen.NoAdsButton.activeSelf);
		// NoAdsPurchased hides only the no-ads button; the combo button waits for ComboPurchased.
		Assert.True (screen.ComboButton.activeSelf);
		RALVENIXGameConstants.ComboPurchased = true;
		StandIn.Step ();
		Assert.False (screen.ComboButton.activeSelf);
		Assert.False (screen.garageButton.interactable);
		// The garage button stays off until about 4 s have passed.
		StandIn.Run (4);
		Assert.True (screen.garageButton.interactable);
	}

	[Theory]
	[InlineData ("OpenStore", GameMode.ACADEMY, "Store")]
	[InlineData ("OpenSettings", GameMode.ACADEMY, "Settings")]
	[InlineData ("OpenChapterSelect", GameMode.ACADEMY, "ChapterSelect")]
	[InlineData ("Garage", GameMode.ACADEMY, "Garage")]
	[InlineData ("OpenLevelSelect", GameMode.ACADEMY, "LevelSelect")]
	[InlineData ("OpenLevelSelect", GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData ("OpenLevelSelect", GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData ("OpenLevelSelect", GameMode.FREEDRIVE, "LevelSelect_FreeDrive")]
	public void MenuButtonsOpenTheirScreens (string button, GameMode mode, string scene)
	{
		// gameMode decides which level select OpenLevelSelect loads.
		RALVENIXGameConstants.gameMode = mode;
		LostLevel ();
		Call (screen, button);
		StandIn.Step ();
		Assert.True (Loaded (scene));
		// Store and Settings open over the results; the others replace them.
		Assert.Equal (scene == "Store" || scene == "Settings", Loaded ("GameOver"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ReplayCountsARetryAndReloadsTheLevelOverItsRoad ()
	{
		LostLevel ();
		// Replay goes through the loading scene first, then loads the level over the roadsigns
		// road.
		screen.Replay ();
		StandIn.Step ();
		Assert.True (Loaded ("Loading"));
		StandIn.Run (0.2f);
		Assert.Equal ("roadsigns", ActiveScene);
		Assert.True (Loaded ("Level_1_4"));
		// The retry count rises from 0 to 1 and the source is recorded as a replay after a loss.
		Assert.Equal (1, RALVENIXGameConstants.numberOfRetries);
		Assert.Equal ("replay_lose", RALVENIXGameConstants.levelFromSource);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void FreeDriveEndsWithItsOwnButtonsAndReplaysTheOpenWorld ()
	{
		// Free drive at night: the results show the free-drive buttons with the level's own
		// objects hidden, and Replay loads the night road with Level_free.
		RALVENIXGameConstants.isPlayingFreeDrive = true;
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.NIGHT;
		LostLevel ();
		Assert.True (screen.freeDriveButtonsPanel.activeSelf);
		Assert.All (screen.objectsToHideForFreeDrive, o => Assert.False (o.activeSelf));
		screen.Replay ();
		StandIn.Run (0.2f);
		Assert.Equal ("roadsigns_night", ActiveScene);
		Assert.True (Loaded ("Level_free"));
		// A free-drive replay does not count as a retry.
		Assert.Equal (0, RALVENIXGameConstants.numberOfRetries);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// With 3 grace plays, level 3 loads offline but level 5 needs the network; when it does not
	/// load, the no-internet panel opens instead.
	/// </summary>
	[Theory]
	[InlineData (5, NetworkReachability.NotReachable, false)]
	[InlineData (5, NetworkReachability.ReachableViaLocalAreaNetwork, true)]
	[InlineData (3, NetworkReachability.NotReachable, true)]
	public void NextLevelOfflineIsGatedByGracePlays (int next, NetworkReachability net, bool loads)
	{
		RALVENIXGameConstants.Grace_plays = 3;
		RALVENIXGameConstants.unlockOnRetries = 0;
		LostLevel (next - 1, next);
		StandIn.Reachability = net;
		screen.OpenNextLevel ();
		StandIn.Run (0.2f);
		Assert.Equal (loads, Loaded ("Level_1_" + next));
		Assert.Equal (!loads, screen.noInternetPopup.activeSelf);
		// The retry count stays 0 in every row.
		Assert.Equal (0, RALVENIXGameConstants.numberOfRetries);
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToChapterSelect ()
	{
		// 0 as the next level number marks the last level, so Next returns to the chapter menu.
		LostLevel (30, 0);
		screen.OpenNextLevel ();
		StandIn.Step ();
		Assert.Equal ("ChapterSelect", ActiveScene);
	}

	[Fact]
	public void PromoImageFromTheCacheIsShownAndOpensItsLink ()
	{
		// Two promos cached; the second is due.
		for (int i = 0; i < 2; i++) {
			PlayerPrefs.SetString ("yoyo_click_url" + i, "http://127.0.0.1/promo" + i);
			PlayerPrefs.SetString ("yoyo_campaign" + i, "campaign" + i);
			File.WriteAllBytes (Application.persistentDataPath + "/yoyoImg_" + i + ".yoyo", Png);
		}
		PlayerPrefs.SetInt ("yoyoCount", 2);
		// Counter 1 picks the second cached image, index 1, as the one shown; showing it moves the
		// counter on to 2.
		PlayerPrefs.SetInt ("currentyoyocount", 1);
		RALVENIXYoYocaching.yoyoLoaded = true;
		LostLevel ();
		Assert.Equal (1, screen.yoyoRawImage.texture.width);
		Assert.Equal (2, PlayerPrefs.GetInt ("currentyoyocount"));
		screen.Yoyo ();
		// Yoyo opens the shown promo's own click link.
		Assert.Equal ("http://127.0.0.1/promo1", StandIn.OpenedUrls.Last ());
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PromoWithoutALinkOpensTheStorePageAndNeedsTheNetwork ()
	{
		LostLevel ();
		// With nothing cached no texture is set, and Yoyo falls back to the game's store page.
		Assert.Null (screen.yoyoRawImage.texture);
		screen.Yoyo ();
		Assert.StartsWith ("https://play.google.com/store/apps/details?id=com.ralnovan.ultimatebusdriver", StandIn.OpenedUrls.Single ());
		StandIn.Reachability = NetworkReachability.NotReachable;
		// Offline, Yoyo opens nothing more and raises the no-internet popup.
		screen.Yoyo ();
		Assert.Single (StandIn.OpenedUrls);
		Assert.Equal ("NO INTERNET CONNECTION", popups.Last ());
	}

	[Fact]
	public void RateUsOpensTheStorePage ()
	{
		LostLevel ();
		screen.RateUs ();
		screen.RateUsPanel.SetActive (true);
		screen.RateUsNow ();
		// RateUs and RateUsNow each open RateUsLink once; RateUsNow also closes the panel and
		// marks rating as done.
		Assert.Equal (new[] { RALVENIXGameConstants.RateUsLink, RALVENIXGameConstants.RateUsLink }, StandIn.OpenedUrls);
		Assert.False (screen.RateUsPanel.activeSelf);
		Assert.True (RALVENIXGameConstants.RateUsDone);
	}

	[Fact]
	public void RateUsOfflineShowsThePopupAndIsNotDone ()
	{
		LostLevel ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		// Offline, both raise the popup, open nothing and leave RateUsDone false, while
		// RateUsLater still just closes the panel.
		screen.RateUs ();
		screen.RateUsNow ();
		Assert.Empty (StandIn.OpenedUrls);
		Assert.False (RALVENIXGameConstants.RateUsDone);
		Assert.Equal (new[] { "NO INTERNET CONNECTION", "NO INTERNET CONNECTION" }, popups);
		screen.RateUsPanel.SetActive (true);
		screen.RateUsLater ();
		Assert.False (screen.RateUsPanel.activeSelf);
	}

	/// <summary>
	/// With no paid result a product is requested but no flag, car or button changes, and
	/// bought_iap stays 0.
	/// </summary>
	[Theory]
	[InlineData ("IAP_NoAds", "com.ralnovan.dai.noads")]
	[InlineData ("IAP_Combo", "com.ralnovan.dai.combo")]
	public void UnpaidPurchaseGrantsNothing (string button, string product)
	{
		LostLevel ();
		screen.NoAdsButton.SetActive (true);
		screen.ComboButton.SetActive (true);
		Call (screen, button);
		StandIn.Step ();
		Assert.Equal (product, IAP.purchaseRequests.Last ());
		Assert.False (RALVENIXGameConstants.NoAdsPurchased);
		Assert.False (RALVENIXGameConstants.ComboPurchased);
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Lamborghini"));
		Assert.True (screen.NoAdsButton.activeSelf && screen.ComboButton.activeSelf);
		Assert.Equal (0, RALVENIXGameConstants.bought_iap);
	}

	[Fact]
	public void PaidComboRemovesAdsAndUnlocksEveryCar ()
	{
		LostLevel ();
		screen.ComboButton.SetActive (true);
		// testPaid makes the purchase succeed at once.
		IAP.testPaid = true;
		screen.IAP_Combo ();
		Assert.True (RALVENIXGameConstants.ComboPurchased && RALVENIXGameConstants.NoAdsPurchased);
		// Combo unlocks every car in the catalogue, stored per car under CarIsUnlock_ followed by
		// its name.
		Assert.All (CarDynamicData.carDynamicData.DynamicCars, c => Assert.True (P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.False (screen.ComboButton.activeSelf);
		Assert.Equal (1, RALVENIXGameConstants.bought_iap);
	}

	[Fact]
	public void PurchasesNeedTheNetwork ()
	{
		LostLevel ();
		// The count before going offline; offline presses must not add requests, and each press
		// raises one popup.
		int asked = IAP.purchaseRequests.Count;
		StandIn.Reachability = NetworkReachability.NotReachable;
		screen.IAP_NoAds ();
		screen.IAP_Combo ();
		Assert.Equal (asked, IAP.purchaseRequests.Count);
		Assert.Equal (2, popups.Count);
	}

	[Fact]
	public void FeedbackOpensItsPanelOnlyOnline ()
	{
		LostLevel ();
		// Offline the panel stays shut and the popup is raised; once online, the same button opens
		// it.
		StandIn.Reachability = NetworkReachability.NotReachable;
		screen.FeedbackButton ();
		Assert.False (screen.FeedbackPanel.activeSelf);
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
		StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		screen.FeedbackButton ();
		Assert.True (screen.FeedbackPanel.activeSelf);
	}

	[Fact]
	public void FreeDrivePopupDriveNowPaysAndDrivesTheDayOrDuskRoad ()
	{
		// 12000 coins less the unlock leave 2000, so Drive Now here costs 10000.
		ScoreManager.UpdateCoinBalance (12000);
		LostLevel ();
		screen.FreeDrivePopUp.SetActive (true);
		screen.DriveNowFreeDrive ();
		Assert.False (screen.FreeDrivePopUp.activeSelf);
		Assert.Equal (2000, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED));
		StandIn.Step ();
		Assert.True (Loaded ("Loading"));
		StandIn.Run (0.2f);
		Assert.Contains (ActiveScene, new[] { "roadsigns", "roadsigns_dusk" });
		Assert.True (Loaded ("Level_free"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ChallengesPopupDriveNowPaysAndOpensChallengeLevels ()
	{
		// 9000 coins less the unlock leave 1000, so this unlock costs 8000.
		ScoreManager.UpdateCoinBalance (9000);
		// Limits the scene list to these four, with the challenges level select among them.
		SceneManager.BuildScenes = new List<string> { "Intro", "GameOver", "InterimScreen", "LevelSelect_Missions" };
		LostLevel ();
		screen.DriveNow_ChallengeUnlockePopup ();
		StandIn.Step ();
		Assert.Equal (1000, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED));
		Assert.Equal (GameMode.MISSIONS, RALVENIXGameConstants.gameMode);
		Assert.Equal ("LevelSelect_Missions", ActiveScene);
	}

	[Fact]
	public void UnlockPopupsLaterJustCloseThem ()
	{
		ScoreManager.UpdateCoinBalance (12000);
		LostLevel ();
		screen.FreeDrivePopUp.SetActive (true);
		screen.ChallengeUnlockedPopUp.SetActive (true);
		// Later closes both popups without paying or leaving the results.
		screen.LaterFreeDrive ();
		screen.Later_ChallegneUnlockedPopup ();
		StandIn.Step ();
		Assert.False (screen.FreeDrivePopUp.activeSelf || screen.ChallengeUnlockedPopUp.activeSelf);
		Assert.Equal (12000, ScoreManager.GetCoinBalance ());
		Assert.Equal ("GameOver", ActiveScene);
	}

	[Fact]
	public void DoubleCoinsVideoPaysTheLevelsCoinsAgain ()
	{
		// A win with 30 road coins and a 100 reward gives 130; the video pays the 130 again,
		// making 260.
		GameManager gm = Level (4, 5, 100);
		EarnOnTheRoad (30);
		Win (gm, 0);
		screen.DoubleYourCoins ();
		Assert.Equal ("DoubleCoin", IronSource.rewardedVideoShows.Last ());
		Assert.Equal (260, ScoreManager.GetCoinBalance ());
		Assert.Equal ("260", screen.TotalCoinText.text);
		Assert.Equal ("260", screen.coinBalance.text);
		Assert.False (screen.doubleCoinButton.activeSelf);
		// The video is counted per level key.
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_4"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DoubleCoinsOfflineShowsThePopupAndPaysNothing ()
	{
		GameManager gm = Level (4, 5, 100);
		Win (gm, 0);
		// Offline no video plays: the balance stays at the 100 reward and isDoubleCoin stays
		// false.
		StandIn.Reachability = NetworkReachability.NotReachable;
		screen.DoubleYourCoins ();
		Assert.Equal (100, ScoreManager.GetCoinBalance ());
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
		Assert.False (RALVENIXGameConstants.isDoubleCoin);
	}

	[Fact]
	public void DailyRewardShowsTheRewardsCanvasWithoutTheBanner ()
	{
		// Built before the loss so the rewards screen already exists when the button is pressed.
		Canvas canvas = DailyRewardsCanvas ();
		LostLevel ();
		IronSource.bannerVisible = true;
		// Shows the canvas, hides the banner and marks the rewards screen as open and reached from
		// the free gift.
		screen.DailyRewardButton ();
		Assert.True (canvas.gameObject.activeSelf);
		Assert.False (IronSource.bannerVisible);
		Assert.True (RALVENIXGameConstants.isRewardedScreenOpen && RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift);
	}

	[Fact]
	public void ALostLevelOffersTheDearestCarThePlayerCanAffordOnceAndDriveNowBuysIt ()
	{
		CarDynamicData cars = CarDynamicData.carDynamicData;
		// Cars 0, 1 and 2 cost 0, 1000 and 2000 coins; with 1500 coins the dearest affordable one
		// is car 1, SuzukiMaruti.
		for (int i = 0; i < 3; i++) {
			cars.DynamicCars [i]._CarNumbInGarage = i;
			cars.DynamicCars [i]._UnlockByCoin = true;
			cars.DynamicCars [i]._CoinValue = 1000 * i;
		}
		cars.SortedDynamicCars = cars.DynamicCars.ToList ();
		ScoreManager.UpdateCoinBalance (1500);
		NewCarUnlocked popup = null;
		// Builds the car popup when its scene loads, after creating an object named
		// GameOverCanvas.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "CarUnlocked") { new GameObject ("GameOverCanvas"); popup = Build<NewCarUnlocked> (); } };
		LostLevel ();
		StandIn.Step ();
		Assert.Equal ("Unlock the car with 1000 coins.", popup.NewCarCoinsText.text);
		// Only car 1's shown flag is set, which keeps the offer to one showing.
		Assert.Equal (new[] { false, true, false }, PlayerPrefsX.GetBoolArray ("isCarUnlockPopUpShown"));
		popup.DriveNow ();
		Assert.True (P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
		// DriveNow pays 1000 of the 1500 coins and unlocks the car.
		Assert.Equal (500, ScoreManager.GetCoinBalance ());
		Assert.Empty (StandIn.Exceptions);
	}
}

/*
 * Drives the results flow: a GameManager wins a level, the interim screen scene loads, and each
 * test checks which upsell it offers, the rate-us popup, double coins and where its buttons lead.
 * The constructor registers the services and two handlers. One records popup titles; the other
 * rebuilds the screen object every time the interim scene loads, so the screen field always points
 * at the live copy. Which offer shows depends on the InterimOption pref, the upsell order counter,
 * the combo counter, coins, owned cars and purchases. Offer() reads the result back as one string.
 * Visit() reloads the scene, so the rotation can be traced over several results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InterimScreenTests : GameTest
{
	InterimScreen screen;
	/// <summary>
	/// Titles of every popup event, such as "NO INTERNET CONNECTION", in the order raised.
	/// </summary>
	readonly List<string> popups = new List<string> ();

	public InterimScreenTests ()
	{
		// Lengths must be registered before any screen is built, so the arrays hold three stars,
		// five combo popups and texts, and two chapter popups.
		Placeholders.ArrayLengths ["InterimScreen.star"] = 3;
		Placeholders.ArrayLengths ["InterimScreen.comboPromoPopups"] = Placeholders.ArrayLengths ["InterimScreen.comboInfoTexts"] = 5;
		Placeholders.ArrayLengths ["InterimScreen.enoughCoinsUnlockChapterPopup"] = 2;
		// The first scene's services: the car catalogue, the install date, the level loader, the ads.
		Build<CarDynamicData> ();
		Build<DateMaster> ();
		Build<LevelDataManager> ();
		Build<RALVENIXAdHelper> ();
		EventManager.PopupEvent += (show, title, message) => popups.Add (title);
		// Every load of the scene, by Won, Visit or the screen's own buttons, rebuilds the screen
		// and replaces the field.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "InterimScreen") screen = Interim (); };
		StandIn.Step ();
	}

	// The interim screen as its scene holds it: star images, the car camera on, every popup closed.
	static InterimScreen Interim ()
	{
		InterimScreen s = Placeholders.Build<InterimScreen> ();
		foreach (GameObject star in s.star) star.AddComponent<Image> ();
		// Every popup starts hidden, so only the ones the screen opens itself are active in
		// assertions.
		foreach (GameObject p in new[] { s.carWithinRangePopup, s.comboPromoPopup, s.randomGarageCarPopup, s.feedbackPanel, s.carUnlockBlip, s.chapterUnlockedPopup, s.rateUsPanel, s.GarageCarCoinPromoPopup }
			.Concat (s.comboPromoPopups).Concat (s.enoughCoinsUnlockChapterPopup))
			p.SetActive (false);
		return s;
	}

	// A won level: GameManager goes to the interim screen two seconds after the win.
	void Won (int number = 4, int next = 5, int reward = 100, int rulesBroken = 0, int roadCoins = 0)
	{
		GameManager gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.thisLevelNumber = number; gm.nextLevelNumber = next; gm.levelRewardCoins = reward;
		// One step lets the manager start before the win.
		StandIn.Step ();
		// Road coins are added to the balance and to CoinsEarned before the win. The screen then
		// reports reward plus road coins, for example 100 + 30 = 130.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + roadCoins);
		RALVENIXGameConstants.CoinsEarned += roadCoins;
		// signaldemage is the count of broken rules, which sets the stars and the caption.
		GameConstants.signaldemage = rulesBroken;
		gm.LevelWon ();
		// The manager switches to the interim scene two seconds after the win, so 2.1 seconds
		// covers it; the extra step lets the screen start.
		StandIn.Run (2.1f);
		Assert.Equal ("InterimScreen", ActiveScene);
		StandIn.Step ();
	}

	// The interim screen shown again, as after the next won level.
	static void Visit () { Load ("InterimScreen"); StandIn.Step (); }

	// What the screen offers: a car for coins, an IAP car, a mode unlock or a store pack.
	static readonly string[] Packs = { "essential", "budget", "bargain", "hotDeal", "mustHave" };
	string Offer ()
	{
		// Checks run in a fixed order, and the first active popup names the offer. An empty string
		// means no offer.
		if (screen.GarageCarCoinPromoPopup.activeSelf) return "COINS:" + Shown ();
		if (screen.randomGarageCarPopup.activeSelf) return "CAR:" + Shown ();
		if (screen.enoughCoinsUnlockChapterPopup [0].activeSelf) return "night";
		if (screen.enoughCoinsUnlockChapterPopup [1].activeSelf) return "challenge";
		if (screen.comboPromoPopup.activeSelf) return "IAP:" + Packs [Array.FindIndex (screen.comboPromoPopups, p => p.activeSelf)];
		return "";
	}

	/// <summary>
	/// Stores the install date in yyyy-MM-dd form, the given number of days back from now.
	/// </summary>
	static void InstalledDaysAgo (int days) { PlayerPrefs.SetString ("InstallDate", DateTime.Now.AddDays (-days).ToString ("yyyy-MM-dd")); }

	/// <summary>
	/// A missing pref reads as 2, so an unset rotation starts at option 2.
	/// </summary>
	static int InterimOption { get { return PlayerPrefs.GetInt ("InterimOption", 2); } set { PlayerPrefs.SetInt ("InterimOption", value); } }
	/// <summary>
	/// Single() fails if the screen shows no car or more than one.
	/// </summary>
	static string Shown () { return UnityEngine.Object.FindObjectsOfType<Cars> ().Single ().carName; }

	[Theory]
	[InlineData (0, "SUPERB!", 3)]
	[InlineData (1, "GREAT!", 2)]
	[InlineData (3, "GOOD JOB!", 1)]
	public void SetUpShowsEarnedCoinsStarsAndCaption (int rulesBroken, string caption, int stars)
	{
		// 100 reward plus 30 road coins gives 130 in all three coin texts. Zero rules broken gives
		// three stars and "SUPERB!", one gives two, and three gives one.
		Won (rulesBroken: rulesBroken, roadCoins: 30);
		Assert.Equal ("130", screen.EarnedCoinsValue.text);
		Assert.Equal ("130", screen.coinBalance.text);
		Assert.Equal ("130", screen.coinBalanceText.text);
		Assert.Equal (caption, screen.captionText.text);
		Assert.Equal (caption, screen.doubleCoinsPanelTitle.text);
		Assert.All (screen.star.Take (3), s => Assert.True (s.activeSelf));
		Assert.Equal (stars, screen.star.Take (3).Count (s => s.GetComponent<Image> ().sprite == screen.StarON));
		Assert.Same (screen, InterimScreen.instance);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void UpsellListIsOfferedInItsOrderOneAVisitSkippingOwnedCarsThenTheRotationMovesOn ()
	{
		// BMW is already owned, so its entry in the upsell order is skipped.
		RALVENIXGameConstants.UnlockCar ("Bmw_M6_GT3");
		Won ();
		Assert.Equal ("Buy All Cars and get rid of all ads!", screen.comboInfoTexts [4].text);
		List<string> shown = new List<string> { Offer () };
		for (int i = 0; i < 6; i++) {
			Visit ();
			shown.Add (Offer ());
		}
		// Seven results in a row step through the upsell order one entry per visit. After the
		// list, the rotation moves to option 3, which offers a store pack.
		Assert.Equal (new[] { "IAP:mustHave", "CAR:Lamborghini", "IAP:essential", "IAP:hotDeal", "IAP:bargain", "IAP:budget", "IAP:essential" }, shown);
		Assert.Equal (3, InterimOption);
		Assert.Equal (1, RALVENIXGameConstants.InterimScreenComboUpsellCounter);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void OwnedCarAtTheEndOfTheListHandsTheVisitToTheNextRotationStep ()
	{
		// A two-entry order is set, with the counter on its last entry, a car the player owns.
		RALVENIXGameConstants.GetInterimScreenUpsellOrder = new[] { "IAP:hotDeal", "CAR:Lamborghini" };
		RALVENIXGameConstants.InterimScreenUpsellOrderCounter = 1;
		RALVENIXGameConstants.UnlockCar ("Lamborghini");
		Won ();
		Assert.Equal ("IAP:essential", Offer ());
		Assert.Equal (3, InterimOption);
		// Skipping the owned last entry moves to option 3, which offers essential, and wraps the
		// counter to 0.
		Assert.Equal (0, RALVENIXGameConstants.InterimScreenUpsellOrderCounter);
	}

	[Theory]
	[InlineData (2, 100, "IAP:mustHave", 2)]
	[InlineData (3, 1500, "COINS:SuzukiMaruti", 4)]
	[InlineData (3, 100, "IAP:essential", 3)]
	[InlineData (4, 1500, "IAP:essential", 3)]
	public void PopupRotationFollowsInterimOption (int option, int reward, string offer, int next)
	{
		InterimOption = option;
		Won (reward: reward);
		Assert.Equal (offer, Offer ());
		Assert.Equal (next, InterimOption);
	}

	[Theory]
	[InlineData (GameMode.ACADEMY, 1, false, "IAP:essential")]
	[InlineData (GameMode.ACADEMY, 2, true, "IAP:budget")]
	[InlineData (GameMode.NIGHT, 1, false, "IAP:mustHave")]
	public void FirstTwoAcademyLevelsOfferNoAdsOrCoins (GameMode mode, int level, bool noAds, string offer)
	{
		RALVENIXGameConstants.gameMode = mode;
		RALVENIXGameConstants.NoAdsPurchased = noAds;
		Won (level, level + 1);
		Assert.Equal (offer, Offer ());
		Assert.Equal (mode == GameMode.ACADEMY ? 0 : 1, RALVENIXGameConstants.InterimScreenUpsellOrderCounter);
	}

	[Theory]
	[InlineData (0, true, false, "IAP:mustHave")]
	[InlineData (1, false, true, "IAP:budget")]
	[InlineData (0, true, true, "IAP:budget")]
	[InlineData (4, false, false, "IAP:hotDeal")]
	public void StorePackUpsellSkipsWhatWasBought (int counter, bool noAds, bool combo, string offer)
	{
		InterimOption = 4;
		RALVENIXGameConstants.InterimScreenComboUpsellCounter = counter;
		RALVENIXGameConstants.NoAdsPurchased = noAds;
		RALVENIXGameConstants.ComboPurchased = combo;
		Won ();
		Assert.Equal (offer, Offer ());
	}

	[Theory]
	[InlineData (0, "com.ralnovan.dai.noads")]
	[InlineData (1, "com.ralnovan.dai.combo")]
	[InlineData (2, "com.ralnovan.dai.pack1")]
	[InlineData (3, "com.ralnovan.dai.pack2")]
	[InlineData (4, "com.ralnovan.dai.pack3")]
	public void UnpaidStorePackGrantsNothing (int counter, string product)
	{
		InterimOption = 4;
		RALVENIXGameConstants.InterimScreenComboUpsellCounter = counter;
		Won ();
		string before = screen.comboBtnText.text;
		screen.BuyIAPInterimScreen ();
		Assert.Equal (product, IAP.purchaseRequests.Single ());
		// Unpaid, the balance stays at the 100 reward, no flag is set, the button keeps its label
		// and stays usable, and bought_iap stays 0.
		Assert.Equal (100, ScoreManager.GetCoinBalance ());
		Assert.False (RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased);
		Assert.Equal (before, screen.comboBtnText.text);
		Assert.True (screen.storePurchaseBtn.interactable);
		Assert.Equal (0, RALVENIXGameConstants.bought_iap);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PaidStorePacksAddCoinsOrUnlockEveryCar ()
	{
		InterimOption = 4;
		RALVENIXGameConstants.InterimScreenComboUpsellCounter = 2;
		Won ();
		IAP.testPaid = true;
		screen.BuyIAPInterimScreen ();
		// Counter 2's pack adds 2000 coins, taking 100 to 2100.
		Assert.Equal (2100, ScoreManager.GetCoinBalance ());
		Assert.Equal ("2100", screen.coinBalanceText.text);
		InterimOption = 4;
		RALVENIXGameConstants.InterimScreenComboUpsellCounter = 1;
		Visit ();
		screen.BuyIAPInterimScreen ();
		// Counter 1's combo sets both flags and unlocks every car. It also marks the button
		// Purchased and disables it, and bought_iap becomes 2 after the two buys.
		Assert.True (RALVENIXGameConstants.ComboPurchased && RALVENIXGameConstants.NoAdsPurchased);
		Assert.All (CarDynamicData.carDynamicData.SortedDynamicCars, c => Assert.True (P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.Equal ("Purchased", screen.comboBtnText.text);
		Assert.False (screen.storePurchaseBtn.interactable);
		Assert.Equal (2, RALVENIXGameConstants.bought_iap);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void StorePacksNeedTheNetwork ()
	{
		Won ();
		// Offline, no purchase is requested and the no-internet popup is raised once.
		StandIn.Reachability = NetworkReachability.NotReachable;
		screen.BuyIAPInterimScreen ();
		Assert.Empty (IAP.purchaseRequests);
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
	}

	[Fact]
	public void AffordableCarIsOfferedForCoinsAndDriveNowBuysItAndDrivesTheNextLevel ()
	{
		InterimOption = 3;
		// With 3500 coins, option 3 offers HindustanAmbassador, garage number 3, for 3000.
		Won (reward: 3500);
		Assert.Equal ("COINS:HindustanAmbassador", Offer ());
		Assert.Equal ("Unlock this car with 3000 coins.", screen.carCoinsText.text);
		Assert.Equal (3, RALVENIXGameConstants.CarUnlockPopUpNumber);
		screen.DriveNow ();
		// DriveNow pays 3500 - 3000 = 500 left, unlocks the car, makes it current and clears the
		// blip.
		Assert.Equal (500, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool ("CarIsUnlock_HindustanAmbassador"));
		Assert.Equal ("HindustanAmbassador", PlayerPrefs.GetString ("CurrentCar"));
		Assert.False (RALVENIXGameConstants.CarUnlockBlip);
		StandIn.Run (0.2f);
		// It then loads roadsigns with the next level, 5, as Level_1_5.
		Assert.Equal ("roadsigns", ActiveScene);
		Assert.True (Loaded ("Level_1_5"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DriveNowAfterTheLastLevelGoesToLevelSelect ()
	{
		InterimOption = 3;
		// Level 30 with next level 0 is the last: DriveNow buys SuzukiMaruti with the 1500 reward
		// and goes to LevelSelect.
		Won (30, 0, 1500);
		screen.DriveNow ();
		StandIn.Step ();
		Assert.Equal ("LevelSelect", ActiveScene);
		Assert.True (P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
	}

	[Fact]
	public void CarForCoinsIsOfferedOnceAndOnlyThePriciestAffordable ()
	{
		RALVENIXGameConstants.UnlockCar ("SuzukiMaruti");
		PlayerPrefs.SetString ("CurrentCar", "Hyundai_Santro_Xing");
		InterimOption = 3;
		// With 2500 coins no car is offered for coins, so the store pack shows.
		Won (reward: 2500);
		Assert.Equal ("IAP:essential", Offer ());
		// Adding 1000 makes 3500, which offers HindustanAmbassador.
		ScoreManager.UpdateCoinBalance (1000);
		InterimOption = 3;
		Visit ();
		Assert.Equal ("COINS:HindustanAmbassador", Offer ());
		InterimOption = 3;
		Visit ();
		// Car popup 3 is marked as shown, so the third visit does not offer it again and falls to
		// the upsell order.
		Assert.Equal ("IAP:mustHave", Offer ());
		Assert.True (RALVENIXGameConstants.isCarUnlockPopUpShown [3]);
	}

	[Fact]
	public void IAPCarOfferBuysTheCarOnlyWhenPaid ()
	{
		// Counter 1 points the upsell order at the Lamborghini IAP offer.
		RALVENIXGameConstants.InterimScreenUpsellOrderCounter = 1;
		Won ();
		Assert.Equal ("CAR:Lamborghini", Offer ());
		string label = screen.randomPopupBtnText.text;
		screen.IAPPurchaseButton ();
		Assert.Equal ("com.ralnovan.dai.lamborghini", IAP.purchaseRequests.Single ());
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Lamborghini"));
		// Unpaid, the car stays locked and the button label is unchanged.
		Assert.Equal (label, screen.randomPopupBtnText.text);
		IAP.testPaid = true;
		// Paid, the car is unlocked and made current, and the button reads PURCHASED and is
		// disabled.
		screen.IAPPurchaseButton ();
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Lamborghini"));
		Assert.Equal ("Lamborghini", PlayerPrefs.GetString ("CurrentCar"));
		Assert.Equal ("PURCHASED", screen.randomPopupBtnText.text);
		Assert.False (screen.randomPopupBtn.enabled);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (6000, false, "night", "LevelSelect_night", GameMode.NIGHT, RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED)]
	[InlineData (9000, true, "challenge", "LevelSelect_missions", GameMode.MISSIONS, RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED)]
	public void ModeUnlockPopupDriveNowPaysAndOpensTheModesLevels (int reward, bool nightOpen, string popup, string scene, GameMode mode, string key)
	{
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, nightOpen ? 1 : 0);
		Won (reward: reward);
		Assert.Equal (popup, Offer ());
		Assert.Equal (popup == "night" ? "Unlock Night Driving mode with 5000 coins" : "Unlock Challenges mode with 8000 coins",
			popup == "night" ? screen.chapterUnlockNightText.text : screen.chapterUnlockChallengesText.text);
		// The car camera is switched off while a mode popup shows, and the upsell counter stays at
		// 0.
		Assert.False (screen.carCamera.activeSelf);
		Assert.Equal (0, RALVENIXGameConstants.InterimScreenUpsellOrderCounter);
		screen.ChapterUnlockPopupDriveNow ();
		StandIn.Step ();
		Assert.Equal (1000, ScoreManager.GetCoinBalance ());
		Assert.Equal (1, PlayerPrefs.GetInt (key));
		Assert.Equal (mode, RALVENIXGameConstants.gameMode);
		Assert.Equal (scene, ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ModeUnlockPopupShowsOnceAndLaterClosesIt ()
	{
		Won (reward: 6000);
		Assert.Equal ("night", Offer ());
		// Later closes the popup without paying and turns the camera back on.
		screen.ChapterUnlockPopupLater ();
		Assert.Equal ("", Offer ());
		Assert.True (screen.carCamera.activeSelf);
		Assert.Equal (6000, ScoreManager.GetCoinBalance ());
		Visit ();
		// On the next visit the mode popup is not shown again, so the upsell order is offered.
		Assert.Equal ("IAP:mustHave", Offer ());
	}

	[Fact]
	public void RateUsPopupComesAfterTheThirdThreeStarWinTheDayAfterInstall ()
	{
		// Installed one day ago, day 1 needs three three-star wins. The second win breaks a rule
		// and is not counted, so the panel shows only after the fourth win.
		InstalledDaysAgo (1);
		Won ();
		Won (rulesBroken: 1);
		Won ();
		Assert.False (screen.rateUsPanel.activeSelf);
		Won ();
		Assert.True (screen.rateUsPanel.activeSelf);
		Assert.False (screen.carCamera.activeSelf);
		// Rating opens RateUsLink, closes the panel, restores the camera and marks rate-us done.
		screen.RateGame ();
		Assert.Equal (RALVENIXGameConstants.RateUsLink, StandIn.OpenedUrls.Single ());
		Assert.False (screen.rateUsPanel.activeSelf);
		Assert.True (screen.carCamera.activeSelf);
		Assert.True (RALVENIXGameConstants.RateUsDone);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (0, 9, false)]
	[InlineData (1, 2, false)]
	[InlineData (1, 3, true)]
	[InlineData (2, 1, true)]
	[InlineData (3, 1, true)]
	public void RateUsPopupNeedsTheDaysThreeStarWins (int days, int threeStarWins, bool shown)
	{
		InstalledDaysAgo (days);
		RALVENIXGameConstants.RateUs_3_StarCountDay_1 = RALVENIXGameConstants.RateUs_3_StarCountDay_2 = RALVENIXGameConstants.RateUs_3_StarCountDay_3 = threeStarWins;
		Won (rulesBroken: 1);
		Assert.Equal (shown, screen.rateUsPanel.activeSelf);
		Visit ();
		Assert.False (screen.rateUsPanel.activeSelf);
	}

	[Fact]
	public void RateUsIsNotAskedAgainOnceDone ()
	{
		InstalledDaysAgo (2);
		RALVENIXGameConstants.RateUs_3_StarCountDay_2 = 1;
		// Once RateUsDone is set, even a qualifying win shows no panel.
		RALVENIXGameConstants.RateUsDone = true;
		Won ();
		Assert.False (screen.rateUsPanel.activeSelf);
	}

	[Fact]
	public void RateUsLaterBackKeyAndFeedbackCloseThePopup ()
	{
		Won ();
		screen.rateUsPanel.SetActive (true);
		screen.carCamera.SetActive (false);
		// The back key closes the panel like Later: the camera is back and rate-us is not marked
		// done.
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		Assert.False (screen.rateUsPanel.activeSelf);
		Assert.True (screen.carCamera.activeSelf);
		Assert.False (RALVENIXGameConstants.RateUsDone);
		screen.rateUsPanel.SetActive (true);
		// Opening feedback from the panel closes it, shows feedback and marks rate-us done.
		screen.OpenFeedbackPopup ();
		Assert.False (screen.rateUsPanel.activeSelf);
		Assert.True (screen.feedbackPanel.activeSelf);
		Assert.True (RALVENIXGameConstants.RateUsDone);
	}

	[Fact]
	public void RateUsOfflineClosesThePopupAndSaysSo ()
	{
		Won ();
		screen.rateUsPanel.SetActive (true);
		StandIn.Reachability = NetworkReachability.NotReachable;
		// Offline, rating opens no link, leaves rate-us not done, closes the panel and raises the
		// no-internet popup.
		screen.RateGame ();
		Assert.False (screen.rateUsPanel.activeSelf);
		Assert.Empty (StandIn.OpenedUrls);
		Assert.False (RALVENIXGameConstants.RateUsDone);
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
	}

	[Fact]
	public void DoubleCoinsVideoPaysTheEarnedCoinsAgain ()
	{
		Won (roadCoins: 30);
		// The DoubleCoin video pays the 130 earned coins again, which gives 260. The button hides,
		// and the video count is stored per level under Level_1_4.
		screen.DoubleYourCoins ();
		Assert.Equal ("DoubleCoin", IronSource.rewardedVideoShows.Single ());
		Assert.Equal (260, ScoreManager.GetCoinBalance ());
		Assert.Equal ("260", screen.EarnedCoinsValue.text);
		Assert.Equal ("260", screen.coinBalance.text);
		Assert.False (screen.DoubleCoinsButton.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_4"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DoubleCoinsOfflineShowsThePopupAndPaysNothing ()
	{
		Won ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		// Offline, no video plays, the balance stays 100 and the button stays available.
		screen.DoubleYourCoins ();
		Assert.Empty (IronSource.rewardedVideoShows);
		Assert.Equal (100, ScoreManager.GetCoinBalance ());
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
		Assert.True (screen.DoubleCoinsButton.activeSelf);
	}

	[Theory]
	[InlineData ("OpenStore", "Store")]
	[InlineData ("ShowEndScreen", "GameOver")]
	[InlineData ("OpenGarage", "Garage")]
	public void ButtonsOpenTheirScreens (string button, string scene)
	{
		Won ();
		// Three seconds pass first, because some buttons ignore presses made sooner after the
		// screen opens.
		StandIn.Run (3);
		// Calls the button method by name. OpenGarage takes one bool, here true.
		Call (screen, button, button == "OpenGarage" ? new object[] { true } : new object[0]);
		StandIn.Step ();
		Assert.True (Loaded (scene));
		// The store opens over the interim screen; the others replace it.
		Assert.Equal (scene == "Store", Loaded ("InterimScreen"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageAndFeedbackWaitThreeSecondsAfterTheScreenOpens ()
	{
		Won ();
		screen.OpenGarage (true);
		// Both presses fall inside the first three seconds and are ignored.
		screen.FeedbackButton ();
		StandIn.Step ();
		Assert.Equal ("InterimScreen", ActiveScene);
		Assert.False (screen.feedbackPanel.activeSelf);
		StandIn.Run (3);
		screen.FeedbackButton ();
		Assert.True (screen.feedbackPanel.activeSelf);
		Assert.False (screen.carCamera.activeSelf);
		screen.OpenGarage (true);
		StandIn.Step ();
		Assert.Equal ("Garage", ActiveScene);
		// Opening the garage from the popup sets all three flags that the garage reads on arrival.
		Assert.True (InterimScreen.GarageFromInterimScreen && InterimScreen.comingFromInterimScreenPopup && RALVENIXGameConstants.GarageFromLevelEnd);
	}

	[Fact]
	public void FeedbackOfflineSaysSo ()
	{
		Won ();
		StandIn.Run (3);
		StandIn.Reachability = NetworkReachability.NotReachable;
		screen.FeedbackButton ();
		Assert.False (screen.feedbackPanel.activeSelf);
		Assert.Equal ("NO INTERNET CONNECTION", popups.Single ());
	}

	[Fact]
	public void ReplayReloadsTheLevelOverItsRoad ()
	{
		Won ();
		screen.Replay ();
		StandIn.Step ();
		// Replay goes through the Loading scene, then the road scene with Level_1_4, and marks the
		// level's source as replay_interim.
		Assert.True (Loaded ("Loading"));
		StandIn.Run (0.2f);
		Assert.Equal ("roadsigns", ActiveScene);
		Assert.True (Loaded ("Level_1_4"));
		Assert.Equal ("replay_interim", RALVENIXGameConstants.levelFromSource);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void FreeDriveReplayReloadsTheOpenWorldOfItsTime ()
	{
		RALVENIXGameConstants.isPlayingFreeDrive = true;
		// In free drive the replay picks the road scene by time of day; dusk loads roadsigns_dusk
		// with Level_free.
		RALVENIXGameConstants.CurFreeDriveMode = RALVENIXGameConstants.FreeDriveMode.DUSK;
		Won ();
		screen.Replay ();
		StandIn.Step ();
		Assert.Equal ("roadsigns_dusk", ActiveScene);
		Assert.True (Loaded ("Level_free"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DailyRewardShowsTheRewardsCanvasWithoutTheBanner ()
	{
		Canvas canvas = DailyRewardsCanvas ();
		Won ();
		IronSource.bannerVisible = true;
		// The rewards canvas opens, the banner is hidden, and both flags are set.
		screen.DailyRewardButton ();
		Assert.True (canvas.gameObject.activeSelf);
		Assert.False (IronSource.bannerVisible);
		Assert.True (RALVENIXGameConstants.isRewardedScreenOpen && RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift);
	}

	[Fact]
	public void TesterShowsTheCarPopupsChoiceAndReplaysTheScreen ()
	{
		InterimOption = 3;
		Won (reward: 3500);
		InterimTester tester = Build<InterimTester> ();
		// The tester starts inactive; the test turns it on and waits a second for its info text.
		Assert.False (tester.gameObject.activeSelf);
		tester.gameObject.SetActive (true);
		StandIn.Run (1.1f);
		// The text names the car popup's choice, garage car 4, and its unlock price, 3000, as set
		// by the preceding result.
		Assert.Equal ("Garage Car No: 4\n HighestUnlockPrice: 3000", tester.testinfo.text);
		InterimScreen first = screen;
		// Simulating reloads the interim scene; instance must move to the newly built screen.
		tester.SimulateInterim ();
		StandIn.Frames (2);
		Assert.Equal ("InterimScreen", ActiveScene);
		Assert.NotSame (first, InterimScreen.instance);
		Assert.Same (screen, InterimScreen.instance);
		Assert.Empty (StandIn.Exceptions);
	}

	// The new-car popup's own scene over the results, for the car at this garage number.
	NewCarUnlocked CarPopup (int garageNumber)
	{
		GameManager gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.thisLevelNumber = 4; gm.nextLevelNumber = 5;
		Load ("GameOver");
		new GameObject ("GameOverCanvas");
		RALVENIXGameConstants.CarUnlockPopUpNumber = garageNumber;
		NewCarUnlocked popup = null;
		// Built when the popup scene loads, with popup1 closed so the popup's own opening can be
		// seen.
		SceneManager.sceneLoaded += (s, m) => {
			if (s.name != "CarUnlocked") return;
			popup = Build<NewCarUnlocked> ();
			popup.popup1.SetActive (false);
		};
		// The popup scene loads additively over GameOver, and two frames let it wake.
		SceneManager.LoadScene ("CarUnlocked", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return popup;
	}

	[Fact]
	public void NewCarPopupShowsTheCarAndOKGoesBackToTheResults ()
	{
		GameConstants.popupNumber = 1;
		// Time is frozen beforehand; OK must set the time scale back to 1.
		Time.timeScale = 0;
		NewCarUnlocked popup = CarPopup (3);
		Assert.Null (GameObject.Find ("GameOverCanvas"));
		Assert.True (popup.popup1.activeSelf);
		Assert.Equal ("HindustanAmbassador", Shown ());
		// Garage number 3 shows HindustanAmbassador and its 3000-coin price.
		Assert.Equal ("Unlock the car with 3000 coins.", popup.NewCarCoinsText.text);
		Assert.True (popup.CarUnlockPopUpActive);
		popup.OK ();
		StandIn.Step ();
		Assert.Equal (1f, Time.timeScale);
		Assert.NotNull (GameObject.Find ("GameOverCanvas"));
		Assert.True (RALVENIXGameConstants.CarUnlockBlip);
		// OK unloads the popup scene, brings the results canvas back and sets the garage blip.
		Assert.False (Loaded ("CarUnlocked"));
		Assert.Equal ("GameOver", ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void NewCarPopupDriveNowBuysTheCarAndDrivesTheNextLevel ()
	{
		ScoreManager.UpdateCoinBalance (3500);
		NewCarUnlocked popup = CarPopup (3);
		// DriveNow pays 3000 of the 3500, unlocks the car and makes it current, then loads the
		// next level, Level_1_5, over roadsigns.
		popup.DriveNow ();
		Assert.Equal (500, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool ("CarIsUnlock_HindustanAmbassador"));
		Assert.Equal ("HindustanAmbassador", PlayerPrefs.GetString ("CurrentCar"));
		StandIn.Run (0.2f);
		Assert.Equal ("roadsigns", ActiveScene);
		Assert.True (Loaded ("Level_1_5"));
		Assert.Empty (StandIn.Exceptions);
	}
}

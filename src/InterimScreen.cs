/*
 * Drives the screen shown after a level ends. It shows the star result and earned coins, sends
 * end-of-level analytics, and chooses an upsell popup to show, plus a rate-us prompt when
 * DateMaster reports day 1, 2 or 3. IntrimScreenPopups chooses the upsell from a rotation stored
 * in PlayerPrefs (InterimOption) and from static counters on RALVENIXGameConstants, so each visit
 * moves state forward for the next visit to read. Showing a popup sets shared fields such as
 * storeComboName, IAPCarName, chapterToUnlock and RALVENIXGameConstants.CarUnlockPopUpNumber, and
 * the public button handlers read these later to buy, unlock or log the item that was offered.
 * Purchases go through Prime31 callbacks, coin changes are written straight to the stored balance,
 * and scene loads move on to the next level, garage, store or end screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using NiobiumStudios;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lives on the interim screen scene. Start does all the one-time setup and popup selection, Update
/// refreshes the balance label every frame, and the public methods are button handlers that act on
/// whatever popup Start chose.
/// </summary>
public class InterimScreen : MonoBehaviour {

	#region public_variables	
	/// <summary>
	/// Live balance label. OnEnable sets it, Update rewrites it every frame and RewardDoubleCoins
	/// refreshes it, so coin changes written elsewhere appear without extra calls. coinBalanceText
	/// is separate and is set only in Start and after coin-pack purchases.
	/// </summary>
	public Text coinBalance;	

	/// <summary>
	/// Copied from RALVENIXGameConstants.InterimScreenCarPriceRange in Start.
	/// CheckCarAvailableWithinRange counts a car as close when the balance is at most this many
	/// coins below its price.
	/// </summary>
	int priceRange;
	/// <summary>
	/// nearestCarAvailableNum indexes DynamicCars, not the sorted list.
	/// CheckCarAvailableWithinRange sets it and ShowCarWithinRangePopup reads it, so the check must
	/// run before the popup is shown.
	/// </summary>
	int nearestCarAvailableNum, randomCarAvailableNum;
	bool carAvailableWithinRange;
	/// <summary>
	/// Shortfall between the near car's price and the balance. For example, a price of 5000 with a
	/// balance of 4200 gives 800.
	/// </summary>
	int coinsRequiredToUnlockCar;

	/// <summary>
	/// Assigned in Start, not Awake, so other scripts that read it during their own Awake get no
	/// value from this screen yet.
	/// </summary>
	public static InterimScreen instance;

	/// <summary>
	/// Both flags are set in OpenGarage. They are static, so they stay readable after the Garage
	/// scene replaces this one.
	/// </summary>
	public static bool GarageFromInterimScreen = false;
	public static bool comingFromInterimScreenPopup = false;

	/// <summary>
	/// Per-level count of double-coin rewards. RewardDoubleCoins reloads it from PlayerPrefs on
	/// every call, so this field only mirrors the stored value.
	/// </summary>
	public int doubleCoinVideoCount = 0;
	/// <summary>
	/// Coins shown as earned this level. Start sets it to bonus plus rewarded coins, and
	/// RewardDoubleCoins doubles it.
	/// </summary>
	public int totalCoinsEarned = 0;
	public Text EarnedCoinsValue;
	public GameObject DoubleCoinsButton;

	public enum VehicleTypes {CAR, SUV, OTHER};


	[Header("Gameobjects")]
	public GameObject carWithinRangePopup;
	public GameObject comboPromoPopup;
	[Tooltip("Keep order same as Combo info text Order")]
	public GameObject[] comboPromoPopups;
	public GameObject randomGarageCarPopup;
	public Transform carSpawnPoint;
	/// <summary>
	/// Needs at least three entries, because SetStars toggles and re-skins indices 0 to 2.
	/// </summary>
	public GameObject[] star;
	public GameObject carCamera;
	public GameObject feedbackPanel;
	public GameObject carUnlockBlip;
	/// <summary>
	/// Index 0 is the night-mode offer and index 1 the challenges offer. These match the "night"
	/// and "challenge" values of chapterToUnlock.
	/// </summary>
	public GameObject[] enoughCoinsUnlockChapterPopup;
	/// <summary>
	/// Start hides indices 0 and 1 of this array and of chapterUnlockedPopupIconObjects, so both
	/// need at least two entries.
	/// </summary>
	public GameObject[] enoughCoinsPopupIconObjects;
	public GameObject mainCamera;
	public GameObject chapterUnlockedPopup;
	public GameObject[] chapterUnlockedPopupIconObjects;
	public GameObject rateUsPanel;
	public GameObject GarageCarCoinPromoPopup;

	[Header("UI")]
	public Text carWithinRangeText;
	public Text coinBalanceText;
	public Text chapterUnlockNightText;
	public Text chapterUnlockChallengesText;
	public Text chapterUnlockFreeText;
	public Image chapterUnlockPopupIcon;
	public Image chapterUnlockedPopupIcon;
	public Text chapterUnlockedInfoText;
	public Text captionText;
	public Text carCoinsText;
	public Text doubleCoinsPanelTitle;
	[Tooltip("Keep order same as Combo Promo Popup Order")]
	public Text[] comboInfoTexts;
	public Text randomCarPromoText;
	public Text randomPopupBtnText;
	public Button randomPopupBtn;
	public Text comboBtnText;
	public Button storePurchaseBtn;

	[Header("Sprites")]
	public Sprite StarON;
	public Sprite StarOff;
	public Sprite academyModeSprite;
	public Sprite freeDriveModeSprite;

	public static VehicleTypes curVehicleType;
	#endregion

	#region private_variables
	private string chapterToUnlock = string.Empty;
	private string storeComboName = string.Empty;
	private string IAPCarName = string.Empty;
	/// <summary>
	/// Upper bound for loops over DynamicCars, SortedDynamicCars, isCarUnlockPopUpShown and
	/// CarWithinRangePopupShownForCar. Those collections must hold at least this many entries where
	/// they are indexed without a length check.
	/// </summary>
	private int totalCarsInResources = 17;
	/// <summary>
	/// Captions rotated by ShowCarWithinRangePopup. The shared InterimScreenCarIAPTextCount selects
	/// the caption and wraps at this array's length.
	/// </summary>
	private string[] InterimScreenCarIAPText = {"Rule the road with this car",
												"Own the road with this car",
												"Make people stare with this car",
												"Make people jealous! Get this car",
												"You deserve this car",
												"Amazing people need amazing cars! Get this now!"};
	/// <summary>
	/// Latest car spawned by InstantiateCar. ResolveCarVisibilityIssue reactivates whatever this
	/// field points to at the time it runs.
	/// </summary>
	private GameObject CarToDisplay;
	/// <summary>
	/// Working copy of RALVENIXGameConstants.isCarUnlockPopUpShown, built in Start.
	/// ShowingCarUnlockPoupup flips one entry, saves the whole list to PlayerPrefs under
	/// isCarUnlockPopUpShown, and then clears it.
	/// </summary>
	public List<bool> _CarPopUpshown = new List<bool>();
	#endregion
	/// <summary>
	/// Highest price among cars the player can already afford and has not been offered yet. It is
	/// reset to 0 and recomputed on each ShowingCarUnlockPoupup call.
	/// </summary>
	public int highestCarUnlockPrice;
	/// <summary>
	/// Each branch of ShowComboUpsellPopupOrder sets this: false when it showed a popup, true when
	/// it skipped the entry. IncrementInterimScreenUpsellOrderCounter reads it at the end of the
	/// order to decide whether to fall back to another popup.
	/// </summary>
	bool nothingToShow;
	void Awake(){

	}

	void OnEnable ()
	{
		// Unity calls OnEnable before Start on first activation, so the label is already filled
		// before any popup logic runs.
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
	}
	// Use this for initialization
	void Start ()
	{
		instance = this;

		// Zeroes the shared reward-system coin count for this screen. The earned total on the next
		// line comes from the bonus and rewarded coin counts instead.
		RALVENIXGameConstants.rewardSystemCoinsEarned = 0;
		// Example: 100 bonus coins and 50 rewarded coins show 150 earned. RewardDoubleCoins later
		// adds 150 more to the balance and shows 300.
		totalCoinsEarned = RALVENIXGameConstants.bonusCoinsEarned + RALVENIXGameConstants.rewardedCoinsEarned;
		EarnedCoinsValue.text = totalCoinsEarned.ToString ();

		for (int i = 0; i < 2; i++) {
			enoughCoinsPopupIconObjects [i].SetActive (false);
			chapterUnlockedPopupIconObjects [i].SetActive (false);
		}		 		
		priceRange = RALVENIXGameConstants.InterimScreenCarPriceRange;

		Debug.Log("Interim screen price range: " + RALVENIXGameConstants.InterimScreenCarPriceRange);		

		// Rebuilds _CarPopUpshown from the stored flags, stopping at 17 entries or the flag
		// array's length, whichever is smaller. When the combo pack is owned, every stored flag is
		// set to true first, so ShowingCarUnlockPoupup then finds no car still to offer.
		if (RALVENIXGameConstants.ComboPurchased == false) {
			for (int i = 0; i < totalCarsInResources; i++) {
				if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length) {
					_CarPopUpshown.Add (RALVENIXGameConstants.isCarUnlockPopUpShown [i]);
				}
			}
		} else {
			for (int i = 0; i < totalCarsInResources; i++) {
				if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length) {				
					RALVENIXGameConstants.isCarUnlockPopUpShown [i] = true;
					_CarPopUpshown.Add (RALVENIXGameConstants.isCarUnlockPopUpShown [i]);
				}
			}
		}
		coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();

		// carUnlockBlip follows the shared CarUnlockBlip flag. DriveNow clears that flag after a
		// car is bought from the unlock popup.
		if (RALVENIXGameConstants.CarUnlockBlip == true) {
			carUnlockBlip.SetActive (true);
		} else {
			carUnlockBlip.SetActive (false);
		}

		// Academy levels 1 and 2 always get a store combo popup instead of the rotating upsell:
		// the no-ads pack if it is not owned yet, otherwise the budget coin pack. Every other
		// level, and every other mode, goes through IntrimScreenPopups.
		if (RALVENIXGameConstants.gameMode == GameMode.ACADEMY) {
			if (GameManager.gameManager.thisLevelNumber == 1 || GameManager.gameManager.thisLevelNumber == 2) {
				comboPromoPopup.SetActive (true);
				if (RALVENIXGameConstants.NoAdsPurchased == false) {
					ShowCorrectStorePopupImage ("essential");
					// storeComboName is what BuyIAPInterimScreen and LogStoreIAPUpsellEvent read
					// when the popup's buttons are tapped, so it must be set along with the popup.
					storeComboName = "essential";
					SetComboTexts (storeComboName);
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","shown"
					});					
				} else {
					ShowCorrectStorePopupImage ("budget");
					storeComboName = "budget";
					SetComboTexts (storeComboName);
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","shown"
					});					
				}
			}
			else {
				IntrimScreenPopups ();
			}
		} else {
			IntrimScreenPopups ();
		}
		// SetStars sets captionText. The three ifs below set doubleCoinsPanelTitle by the same
		// thresholds, and each later one overwrites the earlier, so 3 stars end on SUPERB! and 0
		// stars leave the title untouched.
		SetStars ();
		if (RALVENIXGameConstants.currentStarCount >= 1) {
			doubleCoinsPanelTitle.text = "GOOD JOB!";
		}

		if (RALVENIXGameConstants.currentStarCount >= 2) {
			doubleCoinsPanelTitle.text = "GREAT!";
		}

		if (RALVENIXGameConstants.currentStarCount >= 3) {
			doubleCoinsPanelTitle.text = "SUPERB!";
		}

		// Runs after the upsell choice, so on a qualifying day the rate-us panel opens over
		// whatever popup was chosen and the car camera is turned off. The return value is not used
		// here.
		ShowingRateUsPopup ();

		// Any mode other than NIGHT and MISSIONS, free drive included, is logged under the Academy
		// label.
		if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("Interim Screen - Night Mode " + GameManager.gameManager.thisLevelNumber.ToString (), "Tapped");
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("Interim Screen - Missions " + GameManager.gameManager.thisLevelNumber.ToString (), "Tapped");
		} else {
			GAHelper.LogEvent ("Interim Screen - Academy " + GameManager.gameManager.thisLevelNumber.ToString (), "Tapped");
		}

		// end_level event. level_time is the whole seconds since GameManager.levelStartTime,
		// truncated by the int cast, so 95.7 s is logged as 95. In free drive the level field
		// holds the lower-cased free-drive mode instead of lastPlayedLevel.
		GAHelper.LogFirebaseEvent ("end_level", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"closing_coin_balance",ScoreManager.GetCoinBalance(),
			"closing_xp_balance",RALVENIXGameConstants.totalXPCount+RALVENIXGameConstants.XPEarned,
			"end_reason",RALVENIXGameConstants.Level_win_lose?"win":"lose",
			"coin_earned",GameManager.gameManager.totalCoinEarned,
			"stars",RALVENIXGameConstants.currentStarCount,
			"xp_earned",RALVENIXGameConstants.XPEarned,
			"coin_deducted",GameManager.gameManager.totalCreditsDeducted,
			"level_time",(int)(DateTime.Now - GameManager.gameManager.levelStartTime).TotalSeconds,
			"revive_video_watched",RALVENIXGameConstants.reviveVideoWatched
		});
	}

	/// <summary>
	/// Chooses one upsell in priority order. A chapter-unlock offer always wins. Otherwise the
	/// stored InterimOption picks the branch: option 2 walks the configured upsell order, while
	/// options 3 and 4 alternate. Option 3 tries a car-unlock offer and moves to 4 if one was
	/// shown; option 4 shows a store combo and moves back to 3. Once the order is used up, visits
	/// alternate car offer and combo while some car is affordable, and show a combo every time when
	/// none is. Any other stored value shows nothing.
	/// </summary>
	private void IntrimScreenPopups()
	{
		if (ShouldShowChapterUnlockPopup())
		{
			ShowChapterUnlockPopup();
			return;
		}
		if (InterimOption == 2) {
			ShowComboUpsellPopupOrder ();
			return;
		} else if (InterimOption == 3) {
			// If no car qualifies, the option stays 3 and a combo is shown instead, so the next
			// visit tries a car offer again.
			if (ShowingCarUnlockPoupup ()) {
				InterimOption = 4;
				return;
			} else {
				ShowComboUpsellPopup ();
				return;
			}
		} else if (InterimOption == 4) {
			InterimOption = 3;
			ShowComboUpsellPopup ();
			return;
		}
	}
	/// <summary>
	/// Counts calls in the shared RateUsPopupCount and returns true on every third call, resetting
	/// the count to 0. Counts 0→1 and 1→2 return false; 2→3 returns true and stores 0.
	/// </summary>
	bool ShouldShowRateUsPopup()
	{
		RALVENIXGameConstants.RateUsPopupCount++;
		if(RALVENIXGameConstants.RateUsPopupCount >= 3)
		{
			RALVENIXGameConstants.RateUsPopupCount = 0;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Switches on DateMaster's day number. Day 1 needs RateUs_3_StarCountDay_1 of at least 3,
	/// while days 2 and 3 need their counts at 1 or more. Each day's prompt opens once and never
	/// after RateUsDone is set. Returns true for days 1 to 3 whether or not the panel opened, and
	/// false for any other day.
	/// </summary>
	bool ShowingRateUsPopup()
	{

		Debug.Log("ReturnDays " + DateMaster.instance.returnDays());
		 switch(DateMaster.instance.returnDays ())
		 {
		 	case 1:
		 		if(RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 3 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 == false && RALVENIXGameConstants.RateUsDone == false)
		 		{
			 			// The car camera is turned off while the panel is up. RateUsPopupLater,
			 			// RateGame and OpenFeedbackPopup turn it back on.
			 			rateUsPanel.SetActive(true);
						if(carCamera.activeInHierarchy)
							carCamera.SetActive(false);
						// Marking the day as shown keeps this day's prompt from opening again on
						// later visits.
						RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;
						GAHelper.LogEvent ("App Rater - Shown", "Tapped");
						GAHelper.LogFirebaseEvent ("rateus", new object[]{
							"popup","shown"
						});
		 		}
		 			return true;

		 	case 2:
		 		if(RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 1 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 == false && RALVENIXGameConstants.RateUsDone == false)
		 		{	rateUsPanel.SetActive(true);
					if(carCamera.activeInHierarchy)
						carCamera.SetActive(false);
					RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;
					GAHelper.LogEvent ("App Rater - Shown", "Tapped");
					GAHelper.LogFirebaseEvent ("rateus", new object[]{
						"popup","shown"
					});
		 		}
		 			return true;
		 	case 3:
		 		if(RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 1 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 == false && RALVENIXGameConstants.RateUsDone == false)
		 		{	rateUsPanel.SetActive(true);
					if(carCamera.activeInHierarchy)
						carCamera.SetActive(false);
					RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;
					GAHelper.LogEvent ("App Rater - Shown", "Tapped");
					GAHelper.LogFirebaseEvent ("rateus", new object[]{
						"popup","shown"
					});
				}
		 			return true;
		 	default:
		 		return false;
		 }	
	}
	/// <summary>
	/// Dismisses the rate-us panel without setting RateUsDone, so the prompt for a later day can
	/// still appear. Update also calls this when Escape is pressed while the panel is open.
	/// </summary>
	public void RateUsPopupLater()
	{
		rateUsPanel.SetActive(false);
		carCamera.SetActive(true);
		GAHelper.LogEvent("App Rater - Cancel", "Tapped");
		GAHelper.LogFirebaseEvent ("rateus", new object[]{
			"action","close"
		});
	}
	/// <summary>
	/// Rating needs a connection. Online, RateUsDone is set so no day's prompt reopens, and
	/// RateUsLink is opened. Offline, the panel closes behind a no-internet popup and RateUsDone
	/// stays false.
	/// </summary>
	public void RateGame()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			rateUsPanel.SetActive(false);
			RALVENIXGameConstants.RateUsDone = true;
			carCamera.SetActive(true);
			GAHelper.LogEvent("App Rater - Rate", "D - " + DateMaster.instance.returnDays().ToString(), RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
			Application.OpenURL(RALVENIXGameConstants.RateUsLink);			
			GAHelper.LogFirebaseEvent ("rateus", new object[]{
				"action","rate_now"
			});
		}
		else
		{
			rateUsPanel.SetActive(false);
			carCamera.SetActive(true);
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}
	/// <summary>
	/// Choosing feedback also sets RateUsDone, so the rate-us prompt is not offered again. The
	/// feedback panel opens in its place.
	/// </summary>
	public void OpenFeedbackPopup()
	{
		rateUsPanel.SetActive(false);
		RALVENIXGameConstants.RateUsDone = true;
		carCamera.SetActive(true);
		feedbackPanel.SetActive(true);
		GAHelper.LogFirebaseEvent ("rateus", new object[]{
			"action","feedback"
		});
		GAHelper.LogFirebaseEvent ("feedback", new object[]{
			"source","rateus_popup",
			"action","shown"
		});
	}
	
	/// <summary>
	/// Offers the most expensive car the player can already afford with coins, and only after a
	/// win. The first pass finds the highest price among eligible cars: coin-unlockable, nonzero
	/// price, within the balance, not offered before, not the current car, and not unlocked in
	/// P31Prefs. Example: a balance of 5000 with eligible prices 1000, 3000 and 4500 gives 4500.
	/// With no eligible car the maximum stays 0, the nonzero-price rule stops the second pass from
	/// matching, and the method returns false.
	/// </summary>
	bool ShowingCarUnlockPoupup() {
		highestCarUnlockPrice = 0;
		if (RALVENIXGameConstants.Level_win_lose) {
			for (int i = 0; i < totalCarsInResources; i++) {
				if (ScoreManager.GetCoinBalance () >= CarDynamicData.carDynamicData.SortedDynamicCars [i]._CoinValue && RALVENIXGameConstants.isCarUnlockPopUpShown [i] == false && CarDynamicData.carDynamicData.SortedDynamicCars [i]._UnlockByCoin && CarDynamicData.carDynamicData.SortedDynamicCars [i]._CoinValue != 0 && PlayerPrefs.GetString ("CurrentCar") != CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName) {
					if (!P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName)) {
						if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue >= highestCarUnlockPrice)
						{
							highestCarUnlockPrice = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue;
						}
					} 
				}
			}
			// The second pass repeats the eligibility test as nested checks and stops at the first
			// car priced at the maximum. Among cars with equal prices, the earlier car in
			// SortedDynamicCars wins.
			for (int i = 0; i < totalCarsInResources; i++) {
				if (PlayerPrefs.GetString ("CurrentCar") != CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName) {
					if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._UnlockByCoin == true) {
						if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CoinValue != 0) {
							if (!P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName)) {
								if (ScoreManager.GetCoinBalance () >= CarDynamicData.carDynamicData.SortedDynamicCars [i]._CoinValue && RALVENIXGameConstants.isCarUnlockPopUpShown [i] == false) {
									if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CoinValue == highestCarUnlockPrice) {
										// Marks this car as offered and saves the whole flag list
										// to PlayerPrefs, so later visits do not offer it again.
										_CarPopUpshown [i] = true;
										PlayerPrefsX.SetBoolArray ("isCarUnlockPopUpShown", _CarPopUpshown.ToArray ());
										PlayerPrefs.Save();
										_CarPopUpshown.Clear();
										// DriveNow uses CarUnlockPopUpNumber to charge for and
										// unlock this same car, so it must be set before the popup
										// appears.
										RALVENIXGameConstants.CarUnlockPopUpNumber = i;
										carCoinsText.text = "Unlock this car with " + CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue.ToString () + " coins.";
										GarageCarCoinPromoPopup.SetActive(true);
										InstantiateCar (CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
										return true;
									}
								}
							}
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Buy handler for the car-unlock popup. It subtracts the car's price from the stored balance,
	/// unlocks the car and makes it current, saves, and then loads the next level, or LevelSelect
	/// when nextLevelNumber is 0. It relies on ShowingCarUnlockPoupup having set
	/// CarUnlockPopUpNumber on this screen.
	/// </summary>
	public void DriveNow()
	{
					Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_COINBALANCE) - CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue);
					RALVENIXGameConstants.UnlockCar (CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
					PlayerPrefs.SetString ("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
			Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
					PlayerPrefs.Save ();	
			GAHelper.LogEvent ("Coin Spent Level Wise", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString () + " : Interim - Car " + CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName + " and No " + (CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CarNumbInGarage + 1).ToString () + " - " + RALVENIXGameConstants.IsCoinsBought (CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue), CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue.ToString (), 1);
			// Clears the shared flag that Start reads to show carUnlockBlip.
			RALVENIXGameConstants.CarUnlockBlip = false;
			if (GameManager.gameManager.nextLevelNumber != 0) {
				LevelDataManager.instance.LoadNextLevel (GameManager.gameManager.nextLevelNumber);
			} else {
				SceneManager.LoadScene("LevelSelect");
			}
		// SceneManager.LoadScene finishes switching on the next frame, so on the LevelSelect path
		// this event is still sent.
		GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"interim_popup_shown_left",CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName+"_"+
			(CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarNumbInGarage+1).ToString(),
			"action","tap"
		});


	}
	void OnDisable ()
	{
	}
	/// <summary>
	/// Finds the first car in DynamicCars that is locked, buyable with coins, not yet shown in this
	/// popup, and priced just above the balance, meaning balance &gt;= price - priceRange and
	/// balance &lt; price. Example: price 5000, range 1000 and balance 4200 qualify and give a
	/// shortfall of 800. A balance of 5000 does not qualify, because it already covers the price.
	/// The chosen car is marked 1 and the array is written back to CarWithinRangePopupShownForCar,
	/// so later checks skip it.
	/// </summary>
	bool CheckCarAvailableWithinRange()
	{		
		int[] carWithinRangeShown = RALVENIXGameConstants.CarWithinRangePopupShownForCar;
		for (int i = 0; i < totalCarsInResources; i++) {
			Debug.Log ("Car within range " + CarDynamicData.carDynamicData.DynamicCars [i]._CoinValue);
			if (CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked == false
				&& CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin == true
				&& carWithinRangeShown[i] == 0			
				&& ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue - priceRange
				&& ScoreManager.GetCoinBalance() < CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue)
			{
				coinsRequiredToUnlockCar = CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue - ScoreManager.GetCoinBalance();
				Debug.Log("Nearest Car " + CarDynamicData.carDynamicData.DynamicCars[i]._CarName + " coind req: " + CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue + " coin bal: " + ScoreManager.GetCoinBalance() + " price " + priceRange + " nearestCarAvailableNum: " + i);				
				nearestCarAvailableNum = i;					
				carWithinRangeShown[i] = 1;
				RALVENIXGameConstants.CarWithinRangePopupShownForCar = carWithinRangeShown;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Shows the near-car popup for nearestCarAvailableNum, so CheckCarAvailableWithinRange must
	/// have returned true first. The caption counter cycles through the six captions: at 5 it shows
	/// the last one and wraps to 0.
	/// </summary>
	void ShowCarWithinRangePopup()
	{		
		carWithinRangePopup.SetActive(true);
		string carName = string.Empty;
		carName = CarDynamicData.carDynamicData.DynamicCars[nearestCarAvailableNum]._CarName;
		InstantiateCar(carName);		
		RALVENIXGameConstants.Last_Current_Index = nearestCarAvailableNum;
		carWithinRangeText.text = InterimScreenCarIAPText[RALVENIXGameConstants.InterimScreenCarIAPTextCount];
		RALVENIXGameConstants.InterimScreenCarIAPTextCount++;
		if(RALVENIXGameConstants.InterimScreenCarIAPTextCount >= InterimScreenCarIAPText.Length)
		{
			RALVENIXGameConstants.InterimScreenCarIAPTextCount = 0;
		}
	}	
	/// <summary>
	/// Places the car camera by car type. BUS gets its own position and a 56° field of view; every
	/// other type gets the other position and 40°. carName must exist in SortedDynamicCars, because
	/// the result of Find is used directly.
	/// </summary>
	void SetCamera(string carName)
	{
		_DynamicCarProperties res = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName);
		string carType = res._CarType;
		Debug.Log("carType " + carType);
		if (carType == "BUS") {
			carCamera.transform.position = new Vector3 (97.56f, 103.26f, 107.73f);
			carCamera.GetComponent<Camera> ().fieldOfView = 56;
		} else {
			carCamera.transform.position = new Vector3 (98.08f, 103.15f, 107.89f);
			carCamera.GetComponent<Camera> ().fieldOfView = 40;
		}
	}
	/// <summary>
	/// Walks GetInterimScreenUpsellOrder, whose entries look like "CAR:&lt;name&gt;" or
	/// "IAP:&lt;combo&gt;", and acts only on the entry at InterimScreenUpsellOrderCounter. A
	/// skipped entry increments the counter, so on the next loop pass i matches again and the
	/// following entry is tried in the same call. A shown entry increments the counter and breaks.
	/// Example: with the counter at 1, entry 1 is IAP:essential and no-ads is owned, so the counter
	/// becomes 2 and entry 2 is checked at once.
	/// </summary>
	void ShowComboUpsellPopupOrder()
	{
		Debug.Log ("ShowComboUpsellPopupOrder " + RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length);
		for (int i = 0; i < RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length; i++)
		{				
			string curComboUpsellName = RALVENIXGameConstants.GetInterimScreenUpsellOrder[i];			
			// CAR and IAP entries read tempArr[1], so those entries need a colon-separated second
			// part.
			string[] tempArr = curComboUpsellName.Split(':');
			if(i == RALVENIXGameConstants.InterimScreenUpsellOrderCounter)
			{
			// A CAR entry shows the random garage car popup for that car unless the car is already
			// unlocked or the combo pack is owned. A CAR entry that fails these checks is skipped
			// by the final else below.
			if(tempArr[0] == "CAR" && P31Prefs.getBool ("CarIsUnlock_" + tempArr[1])==false && RALVENIXGameConstants.ComboPurchased == false)
			{
				if(RALVENIXGameConstants.ComboPurchased == false)
				{
					Debug.Log("curComboUpsellName CAR " + tempArr[1]);
					// IAPPurchaseButton and LogRandomCarUpsellEvent look up IAPCarName when this
					// popup's buttons are tapped.
					IAPCarName = tempArr[1];
					randomGarageCarPopup.SetActive(true);				
					InstantiateCar(tempArr[1]);
					nothingToShow = false;
					IncrementInterimScreenUpsellOrderCounter();					
					GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), IAPCarName, 1);										
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
					"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
					"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
					"interim_popup_shown_left",IAPCarName,
					"action","shown"
					});
					break;
				}
				else
				{
					nothingToShow = true;
					IncrementInterimScreenUpsellOrderCounter();
				}
			}
			else if(tempArr[0] == "IAP")
			{
				Debug.Log("curComboUpsellName IAP " + tempArr[1]);
				// mustHave is skipped once the combo pack is owned.
				if(tempArr[1] == "mustHave")
				{
					if(RALVENIXGameConstants.ComboPurchased == false)
					{					
						comboPromoPopup.SetActive(true);
						storeComboName = tempArr[1];
						ShowCorrectStorePopupImage(tempArr[1]);
						SetComboTexts(tempArr[1]);
						nothingToShow = false;
						IncrementInterimScreenUpsellOrderCounter();					
						GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);
						GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
							"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
							"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
							"interim_popup_shown_left",storeComboName,
							"action","shown"
						});
						break;
					}
					else
					{
						nothingToShow = true;
						IncrementInterimScreenUpsellOrderCounter();
					}
				}
				else if(tempArr[1] == "essential")
				{
					if(RALVENIXGameConstants.ComboPurchased == false)
					{	
						if(RALVENIXGameConstants.NoAdsPurchased == false)
						{					
							comboPromoPopup.SetActive(true);												
							storeComboName = tempArr[1];
							ShowCorrectStorePopupImage(tempArr[1]);
							SetComboTexts(tempArr[1]);
							nothingToShow = false;
							IncrementInterimScreenUpsellOrderCounter();						
							GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);	
							GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
							"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
							"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
							"interim_popup_shown_left",storeComboName,
							"action","shown"
							});										
							break;
						}
						else
						{
							nothingToShow = true;
							IncrementInterimScreenUpsellOrderCounter();
						}
					}
					else
					{
						nothingToShow = true;
						IncrementInterimScreenUpsellOrderCounter();
					}					
				}
				else if(tempArr[1] == "hotDeal")
				{				
					comboPromoPopup.SetActive(true);				
					storeComboName = tempArr[1];
					ShowCorrectStorePopupImage(tempArr[1]);
					SetComboTexts(tempArr[1]);
					GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);					
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","shown"
					});
					nothingToShow = false;
					IncrementInterimScreenUpsellOrderCounter();					
					break;
				}
				else if(tempArr[1] == "bargain")
				{				
					comboPromoPopup.SetActive(true);				
					storeComboName = tempArr[1];
					ShowCorrectStorePopupImage(tempArr[1]);
					SetComboTexts(tempArr[1]);				
					GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);	
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","shown"
					});
					nothingToShow = false;
					IncrementInterimScreenUpsellOrderCounter();					
					break;
				}
				else if(tempArr[1] == "budget")
				{				
					comboPromoPopup.SetActive(true);				
					storeComboName = tempArr[1];				
					ShowCorrectStorePopupImage(tempArr[1]);
					SetComboTexts(tempArr[1]);
					GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);	
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","shown"
					});
					nothingToShow = false;
					IncrementInterimScreenUpsellOrderCounter();					
					break;
				}
				else
				{
					nothingToShow = true;
					IncrementInterimScreenUpsellOrderCounter();
				}
			}
			else
			{
				nothingToShow = true;
				IncrementInterimScreenUpsellOrderCounter();
			}
		}
		}

	}
	/// <summary>
	/// Advances the order counter. On reaching the end of the order it sets InterimOption to 3 for
	/// later visits and resets the counter to 0. If the entry just handled was skipped, nothing is
	/// on screen yet, so IntrimScreenPopups runs again and takes the option 3 path. Example: with
	/// an order of length 4 and entry 3 skipped, the counter becomes 4, the option becomes 3, a
	/// fallback popup is shown, and the counter returns to 0.
	/// </summary>
	void IncrementInterimScreenUpsellOrderCounter()
	{
		RALVENIXGameConstants.InterimScreenUpsellOrderCounter++;
		if(RALVENIXGameConstants.InterimScreenUpsellOrderCounter >= RALVENIXGameConstants.GetInterimScreenUpsellOrder.Length)
		{
			InterimOption = 3;
			if(nothingToShow)
				IntrimScreenPopups();
			// The reset comes after the fallback call. That call takes the option 3 path, which
			// does not read this counter.
			RALVENIXGameConstants.InterimScreenUpsellOrderCounter = 0;
		}
	}
	/// <summary>
	/// Shows the store combo at InterimScreenComboUpsellCounter in IntermScreenStoreUpsellOrder,
	/// stepping past packs already owned. It steps past essential when no-ads is owned, mustHave
	/// when the combo is owned, and allinone when it follows a skipped mustHave. Every step goes
	/// through IncrementComboCounter, which keeps the counter between 0 and 4, so the order needs
	/// at least five entries.
	/// </summary>
	void ShowComboUpsellPopup()
	{		
		Debug.Log("InterimScreenComboUpsellCounter " + RALVENIXGameConstants.InterimScreenComboUpsellCounter.ToString());
			comboPromoPopup.SetActive(true);
			
			storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
			// Example: with the counter at 0, entry 0 essential and no-ads owned, the counter
			// moves to 1 and entry 1 is shown. The final increment then leaves 2 for the next
			// visit.
			if(storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased == true)
				{
					IncrementComboCounter();
					storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
					if(storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased == true)
						{
							IncrementComboCounter();
							storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
						}
				}
			if(storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased == true)
			{
				IncrementComboCounter();
				storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
				if(storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased == true)
					{
						IncrementComboCounter();
						storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
					}
				if(storeComboName == "allinone")
					{
						IncrementComboCounter();
						storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
					}
			}
			ShowCorrectStorePopupImage(storeComboName);
			SetComboTexts(storeComboName);
		// Moves past the entry just shown, so the next visit starts at the following one.
		IncrementComboCounter();
		GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);
	}
	/// <summary>
	/// Buy handler for the combo popup. The product depends on storeComboName, which was set when
	/// the popup was shown. Each branch needs a connection, logs the tap, and starts a Prime31
	/// purchase whose callback applies the reward only on success. essential and mustHave are
	/// non-consumable; budget, bargain and hotDeal are consumable coin packs. Any other name does
	/// nothing.
	/// </summary>
	public void BuyIAPInterimScreen()
	{		
			if(storeComboName == "essential")
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{	
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","tap"
					});
					GAHelper.LogFirebaseEvent ("iap_get", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.No_Ads_IAP,"product_id","com.ralnovan.dai.noads","iap_name","essential"
					});
					// The callback runs once the store reports a result. A failed purchase is only
					// logged and changes no game state.
					Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.dai.noads",(didSucceed, error) =>
					{				
						Debug.Log("Purchasing: " + RALVENIXGameConstants.No_Ads_IAP);
						GAHelper.LogEvent("Get IAP Essential", "Tapped");
						GAHelper.LogEvent("Get IAP Essential", "Source", "Store", 1);
						GAHelper.LogRichEvent("Get IAP Essential");

						if(!didSucceed)
						{
							if(error != string.Empty || string.IsNullOrEmpty(error))
							{
								Debug.Log("Purchase Error: " + error);
							}
						}
						else
						{
							// On success the banner is removed, ads are flagged off and the buy
							// button is disabled. If a GameOver component is present, its no-ads
							// button is hidden too.
							RALVENIXAdHelper.DestroyBanner();
							RALVENIXGameConstants.NoAdsPurchased = true;
							GAHelper.LogEvent ("Buy IAP Essential", "Coin Balance", ScoreManager.GetCoinBalance().ToString().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Essential", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
							GAHelper.LogEvent ("Buy IAP Essential", "Source", "Interim Screen", 1);
							GAHelper.LogEvent("Buy IAP Essential", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
							GAHelper.LogRichEvent("Buy IAP Essential");							
							comboBtnText.text = "Purchased";
							storePurchaseBtn.interactable = false;
							if(FindObjectOfType<GameOver>() != null)
								FindObjectOfType<GameOver>().NoAdsButton.SetActive(false);
							GAHelper.LogFirebaseEvent ("iap_buy", new object[]{
								"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
								"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
								"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.No_Ads_IAP,"product_id","com.ralnovan.dai.noads","iap_name","essential"
							});
							// bought_iap counts successful purchases and is sent as a user
							// property after each one.
							RALVENIXGameConstants.bought_iap++;
							GAHelper.SetUserProperty("bought_iap",RALVENIXGameConstants.bought_iap.ToString());
						}
					});			
				}
				else
				{					
					EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
				}
			}
			else if(storeComboName == "mustHave")
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{	
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","tap"
					});
					GAHelper.LogFirebaseEvent ("iap_get", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Combo_Pack_IAP,"product_id","com.ralnovan.dai.combo","iap_name","must_have"
					});
					Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.dai.combo",(didSucceed, error) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dai.combo");
						GAHelper.LogEvent("Get IAP Must Have", "Tapped");
						GAHelper.LogEvent("Get IAP Must Have", "Source", "Store", 1);
						GAHelper.LogRichEvent("Get IAP Must Have");

						if(!didSucceed)
						{
							if(error != string.Empty || string.IsNullOrEmpty(error))
							{
								Debug.Log("Purchase Error: " + error);
							}
						}
						else
						{
							RALVENIXAdHelper.DestroyBanner();
							RALVENIXGameConstants.ComboPurchased = true;

							// Every car is marked unlocked and neither coin- nor IAP-unlockable,
							// unlocked in storage through UnlockCar, and the array is assigned
							// back to SortedDynamicCars. If a BaseGarage instance exists, its
							// ReInit coroutine is started on this component.
							_DynamicCarProperties[] cars = CarDynamicData.carDynamicData.SortedDynamicCars.ToArray();
							for(int i = 0; i < cars.Length; i++)
							{
								cars[i]._IsCarUnlocked = true;
								cars[i]._UnlockByIAP = false;
								cars[i]._UnlockByCoin = false;								
								RALVENIXGameConstants.UnlockCar(cars[i]._CarName);
								if(BaseGarage._inst != null){
									StartCoroutine(BaseGarage._inst.ReInit());
								}
							}
							CarDynamicData.carDynamicData.SortedDynamicCars = cars.ToList();
							
							GAHelper.LogEvent ("Buy IAP Must Have", "Coin Balance", ScoreManager.GetCoinBalance().ToString().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Must Have", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
							GAHelper.LogEvent ("Buy IAP Must Have", "Source", "Interim Screen", 1);
							GAHelper.LogEvent("Buy IAP Must Have", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
							GAHelper.LogRichEvent("Buy IAP Must Have");
							comboBtnText.text = "Purchased";
							storePurchaseBtn.interactable = false;
							// The combo pack includes no-ads, so NoAdsPurchased is set as well,
							// and both the no-ads and combo buttons on GameOver are hidden if that
							// component is present.
							RALVENIXGameConstants.NoAdsPurchased = true;
							if(FindObjectOfType<GameOver>() != null)
								FindObjectOfType<GameOver>().NoAdsButton.SetActive(false);
							if(FindObjectOfType<GameOver>() != null)
								FindObjectOfType<GameOver>().ComboButton.SetActive(false);
							
							GAHelper.LogFirebaseEvent ("iap_buy", new object[]{
								"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
								"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
								"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Combo_Pack_IAP,"product_id","com.ralnovan.dai.combo","iap_name","must_have"
							});
							RALVENIXGameConstants.bought_iap++;
							GAHelper.SetUserProperty("bought_iap",RALVENIXGameConstants.bought_iap.ToString());
						}
					});			
				}
				else
				{					
					EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
				}
			}
			else if(storeComboName == "budget")
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{	
					GAHelper.LogEvent ("Get IAP Budget", "Tapped");
					GAHelper.LogRichEvent("Get IAP Budget");
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","tap"
					});
					GAHelper.LogFirebaseEvent ("iap_get", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_1_IAP,"product_id","com.ralnovan.dai.pack1","iap_name","budget"
					});
					Prime31.IAP.purchaseConsumableProduct("com.ralnovan.dai.pack1",(didSucceed, error) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dai.pack1");
						if(!didSucceed)
						{
							if(error != string.Empty || string.IsNullOrEmpty(error))
							{
								Debug.Log("Purchase Error: " + error);
							}
						}
						else
						{
							GAHelper.LogEvent ("Buy IAP Budget", "Coin Balance", ScoreManager.GetCoinBalance().ToString().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Budget", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
							GAHelper.LogEvent ("Buy IAP Budget", "Source", "Interim Screen", 1);
							GAHelper.LogEvent("Buy IAP Budget", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
							GAHelper.LogRichEvent("Buy IAP Budget");
							Debug.Log("Purchase Succeed");		
							// Adds the pack's coin amount to the stored balance and refreshes
							// coinBalanceText. The live coinBalance label catches up on the next
							// Update.
							Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_1);
							PlayerPrefs.Save ();
							coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
							GAHelper.LogFirebaseEvent ("iap_buy", new object[]{
								"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
								"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
								"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_1_IAP,"product_id","com.ralnovan.dai.pack1","iap_name","budget"
							});
							RALVENIXGameConstants.bought_iap++;
							GAHelper.SetUserProperty("bought_iap",RALVENIXGameConstants.bought_iap.ToString());
						}
					});			
				}
				else
				{					
					EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
				}
			}
			else if(storeComboName == "bargain")
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{	
					GAHelper.LogEvent ("Get IAP Bargain", "Tapped");
					GAHelper.LogRichEvent("Get IAP Bargain");
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","tap"
					});
					GAHelper.LogFirebaseEvent ("iap_get", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_2_IAP,"product_id","com.ralnovan.dai.pack2","iap_name","bargain"
					});
					Prime31.IAP.purchaseConsumableProduct("com.ralnovan.dai.pack2",(didSucceed, error) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dai.pack2");
						if(!didSucceed)
						{
							if(error != string.Empty || string.IsNullOrEmpty(error))
							{
								Debug.Log("Purchase Error: " + error);
							}
						}
						else
						{
							Debug.Log("Purchase Succeed");	
							GAHelper.LogEvent ("Buy IAP Bargain", "Coin Balance", ScoreManager.GetCoinBalance().ToString().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Bargain", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
							GAHelper.LogEvent ("Buy IAP Bargain", "Source", "Interim Screen", 1);
							GAHelper.LogEvent("Buy IAP Bargain", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
							GAHelper.LogRichEvent("Buy IAP Bargain");
							Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_2);
							PlayerPrefs.Save ();
							coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
							GAHelper.LogFirebaseEvent ("iap_buy", new object[]{
								"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
								"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
								"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_2_IAP,"product_id","com.ralnovan.dai.pack2","iap_name","bargain"
							});
							RALVENIXGameConstants.bought_iap++;
							GAHelper.SetUserProperty("bought_iap",RALVENIXGameConstants.bought_iap.ToString());
						}
					});			
				}
				else
				{					
					EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
				}
			}
			else if(storeComboName == "hotDeal")
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{	
					GAHelper.LogEvent ("Get IAP Best Buy", "Tapped");
					GAHelper.LogRichEvent("Get IAP Best Buy");
					GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"interim_popup_shown_left",storeComboName,
						"action","tap"
					});
					GAHelper.LogFirebaseEvent ("iap_get", new object[]{
						"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
						"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
						"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_3_IAP,"product_id","com.ralnovan.dai.pack3","iap_name","hot_deal"
					});
					Prime31.IAP.purchaseConsumableProduct("com.ralnovan.dai.pack3",(didSucceed, error) =>
					{
						Debug.Log("Purchasing: com.ralnovan.dai.pack3");
						if(!didSucceed)
						{
							if(error != string.Empty || string.IsNullOrEmpty(error))
							{
								Debug.Log("Purchase Error: " + error);
							}
						}
						else
						{
							GAHelper.LogEvent ("Buy IAP Best Buy", "Coin Balance", ScoreManager.GetCoinBalance().ToString().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Best Buy", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
							GAHelper.LogEvent("Buy IAP Best Buy", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
							GAHelper.LogEvent ("Buy IAP Best Buy", "Source", "Interim Screen", 1);
							GAHelper.LogRichEvent("Buy IAP Best Buy");
							Debug.Log("Purchase Succeed");		
							Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_3);
							PlayerPrefs.Save ();
							coinBalanceText.text = ScoreManager.GetCoinBalance ().ToString ();
							GAHelper.LogFirebaseEvent ("iap_buy", new object[]{
								"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
								"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
								"session",RALVENIXGameConstants.SessionCounter,"days_since_install",DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","interim_screen","iap_price",RALVENIXGameConstants.Coin_Pack_3_IAP,"product_id","com.ralnovan.dai.pack3","iap_name","hot_deal"
							});
							RALVENIXGameConstants.bought_iap++;
							GAHelper.SetUserProperty("bought_iap",RALVENIXGameConstants.bought_iap.ToString());
						}
					});			
				}
				else
				{					
					EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
				}
			}
	}
	/// <summary>
	/// Advances the shared combo counter and wraps it past 4 back to 0, so it cycles 0, 1, 2, 3, 4.
	/// Each wrap also sets InterimOption to 3.
	/// </summary>
	void IncrementComboCounter()
	{
		RALVENIXGameConstants.InterimScreenComboUpsellCounter++;
		if(RALVENIXGameConstants.InterimScreenComboUpsellCounter > 4)
		{
			InterimOption = 3;
			RALVENIXGameConstants.InterimScreenComboUpsellCounter = 0;
		}
	}
	/// <summary>
	/// Hides every combo panel, then shows the one for name: 0 essential, 1 budget, 2 bargain, 3
	/// hotDeal, 4 mustHave. Any other name, allinone included, leaves every panel hidden.
	/// </summary>
	void ShowCorrectStorePopupImage(string name)

	{
		for(int i = 0; i < comboPromoPopups.Length; i++)
		{
			comboPromoPopups[i].SetActive(false);
		}
		if(name == "essential")
		{
			comboPromoPopups[0].SetActive(true);
		}
		else if(name == "mustHave")
		{
			comboPromoPopups[4].SetActive(true);
		}
		else if(name == "budget")
		{
			comboPromoPopups[1].SetActive(true);
		}
		else if(name == "bargain")
		{
			comboPromoPopups[2].SetActive(true);
		}
		else if(name == "hotDeal")
		{
			comboPromoPopups[3].SetActive(true);
		}
	}
	/// <summary>
	/// Fills the info text at the same index that ShowCorrectStorePopupImage uses. Coin amounts use
	/// the "#,##0" format, so 25000 shows as 25,000 when the culture's group separator is a comma.
	/// </summary>
	void SetComboTexts(string name)
	{
		if(name == "essential")
		{
			comboInfoTexts[0].text = "Get rid of all ads!";
		}
		else if(name == "mustHave")
		{
			comboInfoTexts[4].text = "Buy All Cars and get rid of all ads!";
		}
		else if(name == "budget")
		{
			comboInfoTexts[1].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_1.ToString ("#,##0"));
		}
		else if(name == "bargain")
		{
			comboInfoTexts[2].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_2.ToString ("#,##0"));
		}
		else if(name == "hotDeal")
		{
			comboInfoTexts[3].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_3.ToString ("#,##0"));
		}
	}

	/// <summary>
	/// Counts cars among the first 17 sorted entries that are bought by IAP and not yet unlocked.
	/// With none left it sets InterimOption to 2, so the next visit goes back to the configured
	/// upsell order, and returns false.
	/// </summary>
	bool IsRandomCarAvailable()
	{		
		int countOfAvailableCar = 0;
		for (int i = 0; i < totalCarsInResources; i++) 
		{
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._UnlockByIAP == true)
			{
				if (!P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName))
				{
					countOfAvailableCar++;
				}
			}
			
		}
		if (countOfAvailableCar > 0) {			
			return true;
		}
		InterimOption = 2;
		return false;
	}
	/// <summary>
	/// Shows the random garage car popup for the next locked IAP car in the garage order. Starting
	/// at InterimScreenGarageCarCounter, each position i maps to a 1-based car number x, read as
	/// SortedDynamicCars[x-1]. The counter advances for every position tried and wraps past 20 to
	/// 0. On a wrap, it falls back to the first locked IAP car among the first 35 sorted cars.
	/// </summary>
	void ShowRandomGarageCars()
	{
		randomGarageCarPopup.SetActive(true);

		for (int i = RALVENIXGameConstants.InterimScreenGarageCarCounter; i <= 20; i++)
		{	
			// Example: if position i maps to car number 5, the car read is SortedDynamicCars[4].
			int x = RALVENIXGameConstants.GetInterimScreenGarageOrder(i);
			if(CarDynamicData.carDynamicData.SortedDynamicCars[x-1]._UnlockByIAP == true)
			{			
				if (!P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[x-1]._CarName))
				{				
					Debug.Log("Interim garage counter " + RALVENIXGameConstants.InterimScreenGarageCarCounter);
					string carName = string.Empty;
					Debug.Log("Cars name i " + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
					carName = CarDynamicData.carDynamicData.SortedDynamicCars[x-1]._CarName;			
					Debug.Log("Cars name " + carName);
					Debug.Log("Car popup random - " + carName + " Purchased - " +
					 CarDynamicData.carDynamicData.SortedDynamicCars[x-1]._IsCarUnlocked);
					InstantiateCar(carName);
					RALVENIXGameConstants.Last_Current_Index = x-1;
					// Moves the counter past the car just shown, so the next visit starts at the
					// following position.
					RALVENIXGameConstants.InterimScreenGarageCarCounter++;
					if(RALVENIXGameConstants.InterimScreenGarageCarCounter > 20)
					{
						RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
					}
					GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), String.Format("IAP Car Name {0}", CarDynamicData.carDynamicData.SortedDynamicCars[x-1]._CarName), 1);
					return;
				}
			}
			RALVENIXGameConstants.InterimScreenGarageCarCounter++;
			if(RALVENIXGameConstants.InterimScreenGarageCarCounter > 20)
			{
				RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
				Debug.Log("Interim garage counter 2" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
				// The fallback scan reads indices 0 to 34, so SortedDynamicCars must hold at least
				// 35 entries when this branch is reached.
				for (int j = 0; j <= 34; j++)
				{
					if (!P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [j]._CarName))
					{
						if(CarDynamicData.carDynamicData.SortedDynamicCars[j]._UnlockByIAP == true)
						{					
							InstantiateCar(CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName);
							RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
							// Here Last_Current_Index comes from the car's _CarNumbInGarage minus
							// 1, not from j.
							RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarNumbInGarage-1;
							GAHelper.LogEvent("Upsell Popup - Shown", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), String.Format("IAP Car Name {0}", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index-1]._CarName), 1);			
							Debug.Log("Interim garage counter 3" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
							return;
						}
					}
				}
			}
			Debug.Log("Interim garage counter 4" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
		}
	}
	/// <summary>
	/// Buy handler for the random car popup. It looks up IAPCarName in SortedDynamicCars, logs the
	/// tap, and with a connection starts a non-consumable purchase of the car's _IAP_id. A car that
	/// is not IAP-unlockable or has no id is not purchased. Success unlocks the car, makes it
	/// current, grants two achievements and disables the button; failure is only logged.
	/// </summary>
	public void IAPPurchaseButton()
	{
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == IAPCarName);
		GAHelper.LogEvent("Get Car " + (chosenCar._CarNumbInGarage + 1), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
		// Reads carName from a Cars component in the loaded scenes, so one must be present for
		// this line to succeed.
		GAHelper.LogEvent("Get Car " + (chosenCar._CarNumbInGarage + 1), "Car Name", FindObjectOfType<Cars>().carName, 1);
		GAHelper.LogEvent("Get Car " + (chosenCar._CarNumbInGarage + 1), "AID", PlayerPrefs.GetString("adid", string.Empty), 1);
		GAHelper.LogRichEvent("Get Car " + (chosenCar._CarNumbInGarage + 1));
		GAHelper.LogEvent("Get Car " + (chosenCar._CarNumbInGarage + 1), "Source", "Upsell Popup", 1);
		GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"interim_popup_shown_left",IAPCarName,
			"action","tap"
		});
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Debug.Log("Car Purchased " + chosenCar._UnlockByIAP + chosenCar._IAP_id);
			if(chosenCar._UnlockByIAP && chosenCar._IAP_id != null)
			{
				Prime31.IAP.purchaseNonconsumableProduct(chosenCar._IAP_id,(didSucceed, error) =>
				{
					if(!didSucceed)
					{
						Debug.Log("purchase error: " + error);
					}
					else
					{
						RALVENIXGameConstants.UnlockCar(chosenCar._CarName);
						PlayerPrefs.SetString("CurrentCar", chosenCar._CarName);
						PlayerPrefs.Save ();
						GAHelper.LogEvent ("Unlock Car - Cumulative", "Tapped");
						Debug.Log("purchased car" + chosenCar._IAP_id);
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Collector);
						GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Owned_It);
						GAHelper.LogEvent("Buy Car " + (chosenCar._CarNumbInGarage+1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
						GAHelper.LogEvent("Buy Car " + (chosenCar._CarNumbInGarage+1), "Last Unlocked Level", "-" + RALVENIXGameConstants.GetCurrentChapterName() + ":Level " + RALVENIXGameConstants.GetLastUnlockedLevel().ToString(), 1);
						GAHelper.LogEvent("Buy Car " + (chosenCar._CarNumbInGarage+1).ToString(), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
						GAHelper.LogRichEvent("Buy Car " + (chosenCar._CarNumbInGarage+1).ToString());
						GAHelper.LogEvent ("Buy Car " + (chosenCar._CarNumbInGarage+1).ToString(), "Source", "Upsell Popup", 1);
						GAHelper.LogEvent ("Buy Car " + (chosenCar._CarNumbInGarage+1), chosenCar._CarName, ScoreManager.GetCoinBalance().ToString(), 1);
						GAHelper.LogEvent ("Buy Car Cumulative", "Tapped");
						randomPopupBtnText.text = "PURCHASED";
						// Disabling the Button component makes it ignore further taps on this
						// screen.
						randomPopupBtn.enabled = false;
					}
				});
			}
		}
		else
		{
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}
	/// <summary>
	/// Spawns the prefab at Resources/CarsPrefab/&lt;carName&gt; at carSpawnPoint as a display
	/// model. A prefab with that name and a Rigidbody must exist, or the lines that follow throw.
	/// </summary>
	void InstantiateCar(string carName)
	{
		Debug.Log("CAR NAME IN INTERIM" + carName);
		CarToDisplay = Instantiate (Resources.Load ("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		// Kinematic with gravity off keeps the displayed car fixed at the spawn point, so physics
		// neither drops it nor pushes it.
		CarToDisplay.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		CarToDisplay.gameObject.GetComponent<Rigidbody> ().useGravity = false;
		// Hides the Interior child when there is one; cars without it are left unchanged.
		Transform interior = CarToDisplay.transform.Find ("Interior");
		if (interior != null)
			interior.gameObject.SetActive (false);
		CarToDisplay.gameObject.SetActive (true);
		CarToDisplay.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		// Reactivates the displayed car after 0.05 s and then every 2 s. Each call to
		// InstantiateCar adds another repeating invoke.
		InvokeRepeating("ResolveCarVisibilityIssue",0.05f,2.0f);
	}
	void ResolveCarVisibilityIssue()
	{
		CarToDisplay.gameObject.SetActive (true);
	}
	/// <summary>
	/// Both branches return the same price label, so the result does not depend on name.
	/// </summary>
	string GetCarPrice(string name)
	{
		switch(name)
		{
		case "Buggy1":		
			return "$0.99";
		default:
			return "$0.99";
		}
	
	}
	/// <summary>
	/// Taps within the first 3 seconds after the scene loads are ignored. The static flags record
	/// that the garage was opened from this screen and whether the tap came from a popup, and they
	/// outlive this scene.
	/// </summary>
	public void OpenGarage (bool comingFromPopup)
	{
		if(Time.timeSinceLevelLoad > 3.0f){
		comingFromInterimScreenPopup = comingFromPopup;
		GarageFromInterimScreen = true;
		RALVENIXGameConstants.GarageFromLevelEnd = true;
		SceneManager.LoadScene ("Garage");
		}
	}

	/// <summary>
	/// Loads Store additively, so this screen stays loaded underneath. gameState and storeSource
	/// are set before the load.
	/// </summary>
	public void OpenStore()
	{
		GAHelper.LogEvent ("Open Store", "Source", "Interim", 1);
		GAHelper.LogRichEvent("Open Store");
		GAHelper.LogFirebaseEvent ("screen_button_tap", new object[]{
			"button_name","store",
			"source","interim_screen",
		});
	    RALVENIXGameConstants.gameState = GameStates.STORE;
	    RALVENIXGameConstants.storeSource = "store";

	    SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
	}
	/// <summary>
	/// Logs a tap on the combo popup, using the combo currently held in storeComboName.
	/// </summary>
	public void LogStoreIAPUpsellEvent()
	{
		GAHelper.LogEvent("Upsell Popup - Tap", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName, 1);
	}
	/// <summary>
	/// Logs the near-car popup tap. Unlike the other upsell events, it carries no item name.
	/// </summary>
	public void LogCarWithinRangeEvent()
	{
		GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"action","tap"
		});

	}
	/// <summary>
	/// IAPCarName must match a car in SortedDynamicCars. The name that is looked up is the same as
	/// IAPCarName.
	/// </summary>
	public void LogRandomCarUpsellEvent()
	{
		string CarNameForLogging = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == IAPCarName)._CarName;
		GAHelper.LogEvent("Upsell Popup - Tap", String.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), "Car Name " + CarNameForLogging, 1);
	}

	/// <summary>
	/// The event after the load is still sent, because SceneManager.LoadScene takes effect on the
	/// next frame.
	/// </summary>
	public void ShowEndScreen()
	{
		SceneManager.LoadScene ("GameOver");
		GAHelper.LogFirebaseEvent ("interim_and_win_screen", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"tap","next"
		});
	}
	/// <summary>
	/// Replays the current run. Free drive reloads the road-signs scene that matches the free-drive
	/// mode and adds Level_free on top; any other mode restarts through LevelDataManager. The
	/// interstitial check then runs and the tap is logged.
	/// </summary>
	public void Replay()
	{
		RALVENIXGameConstants.levelFromSource = "replay_interim";
		if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("Replay Level Night " + GameManager.gameManager.thisLevelNumber.ToString (), "Source", "Interim Screen", 1);
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("Replay Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString (), "Source", "Interim Screen", 1);
		}else {
			GAHelper.LogEvent ("Replay Level Academy " + GameManager.gameManager.thisLevelNumber.ToString (), "Source", "Interim Screen", 1);
		}
		if (RALVENIXGameConstants.isPlayingFreeDrive)
		{
			if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DAY)
			{
				// The single-mode load replaces this scene, and the additive load puts Level_free
				// on top of it.
				SceneManager.LoadScene("roadsigns");
				SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
			}
			else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DUSK)
			{
				SceneManager.LoadScene("roadsigns_dusk");
				SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
			}
			else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.NIGHT)
			{
				SceneManager.LoadScene("roadsigns_night");
				SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
			}
		}
		else
		{
			LevelDataManager.instance.RestartLevel(GameManager.gameManager.thisLevelNumber);
		}
		RALVENIXAdHelper.CheckForInterstitial();
		GAHelper.LogFirebaseEvent ("interim_and_win_screen", new object[]{
		"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
		"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"tap","replay"
		});
	}
	/// <summary>
	/// Upsell rotation state, stored in PlayerPrefs under InterimOption. With no stored key it
	/// reads 2, so a fresh install starts on the configured upsell order. IntrimScreenPopups
	/// handles the values 2, 3 and 4.
	/// </summary>
	private static int InterimOption
    {
        get
        {
				return  PlayerPrefs.GetInt("InterimOption", 2);
        }
        set
        {
            PlayerPrefs.SetInt("InterimOption", value);
            // Saving on every write keeps the rotation even if the app closes before PlayerPrefs
            // would otherwise be written to disk.
            PlayerPrefs.Save();
        }
    }
	/// <summary>
	/// Stars are visible only on a win. The sprites then follow currentStarCount, with each higher
	/// threshold overwriting the one before: 2 stars end as on, on, off with the caption GREAT!.
	/// With 0 stars, neither the sprites nor the caption change.
	/// </summary>
	void SetStars()
	{
		Debug.Log("SET STARS" + RALVENIXGameConstants.Level_win_lose + " " + RALVENIXGameConstants.currentStarCount);
		if (RALVENIXGameConstants.Level_win_lose == true) {
			star [0].SetActive (true);
			star [1].SetActive (true);
			star [2].SetActive (true);
		} else {
			star [0].SetActive (false);
			star [1].SetActive (false);
			star [2].SetActive (false);
		}
		if (RALVENIXGameConstants.currentStarCount >= 1) {
			captionText.text = "GOOD JOB!";
			star [0].GetComponent<Image> ().sprite = StarON;		
			star [1].GetComponent<Image> ().sprite = StarOff;
			star [2].GetComponent<Image> ().sprite = StarOff;
		}

		if (RALVENIXGameConstants.currentStarCount >= 2) {
			captionText.text = "GREAT!";
			star [0].GetComponent<Image> ().sprite = StarON;		
			star [1].GetComponent<Image> ().sprite = StarON;
			star [2].GetComponent<Image> ().sprite = StarOff;
		}
		if (RALVENIXGameConstants.currentStarCount >= 3) {
			captionText.text = "SUPERB!";
			star [0].GetComponent<Image> ().sprite = StarON;		
			star [1].GetComponent<Image> ().sprite = StarON;
			star [2].GetComponent<Image> ().sprite = StarON;
		}
	}
	/// <summary>
	/// Uses the same 3-second guard as OpenGarage. Opening feedback needs a connection and turns
	/// the car camera off while the panel is open.
	/// </summary>
	public void FeedbackButton()
	{
		if(Time.timeSinceLevelLoad > 3.0f){
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GAHelper.LogEvent ("Open Feedback", "Tapped");
			feedbackPanel.SetActive(true);
			carCamera.SetActive(false);
			
		}
		else
		{
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
		}
	}
	/// <summary>
	/// Hides the banner and flags the rewarded screen as open. If a DailyRewardsInterface is in the
	/// scene, its canvas is shown. Both paths set ShowingDailyRewardsFromFreeGift.
	/// </summary>
	public void DailyRewardButton()
	{
		GAHelper.LogEvent("Select Daily Reward", "Source", "Interim Screen", 1);
		RALVENIXAdHelper.ToggleBanner(false);
		RALVENIXGameConstants.isRewardedScreenOpen = true;
		if(FindObjectOfType<DailyRewardsInterface>() == null)
		{
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
		}
		else
		{
			FindObjectOfType<DailyRewardsInterface>().canvas.gameObject.SetActive(true);
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;	   
		}
	}

	/// <summary>
	/// True when either mode can be offered: the balance is strictly above that mode's coin price,
	/// its popup has never been shown, and the mode is still locked. Night is checked first. With a
	/// price of 2000, a balance of 2000 does not qualify and 2001 does.
	/// </summary>
	private bool ShouldShowChapterUnlockPopup()
	{
		if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockNightMode_Coins
	     	&& PlayerPrefs.GetInt ("UnlockNightModeShown", 0) == 0
		    && PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0) == 0)
		{
			return true;
		}
		if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockChallenges_Coins
			&& PlayerPrefs.GetInt ("UnlockChallengeModeShown", 0) == 0
			&& PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 0) == 0) {			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Repeats the checks of ShouldShowChapterUnlockPopup in the same order, so it picks the same
	/// mode. It writes that mode's shown flag so the offer is made once, and stores chapterToUnlock
	/// for the Later and Drive Now buttons.
	/// </summary>
	private void ShowChapterUnlockPopup()
	{
		if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockNightMode_Coins
	     	&& PlayerPrefs.GetInt ("UnlockNightModeShown", 0) == 0
			&& PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0) == 0)
		{
			// The shown flag is written before the popup appears, so the offer counts as shown
			// even if the player closes it at once.
			PlayerPrefs.SetInt ("UnlockNightModeShown", 1);
			chapterToUnlock = "night";
			enoughCoinsUnlockChapterPopup [0].SetActive (true);
			chapterUnlockNightText.text = "Unlock Night Driving mode with " + RALVENIXGameConstants.UnlockNightMode_Coins + " coins";
			carCamera.SetActive(false);
			GAHelper.LogEvent ("Night Popup Shown", "last Unlocked Level", string.Format ("Chapter{0}:{1}", RALVENIXGameConstants.GetCurrentChapterName (), RALVENIXGameConstants.GetLastUnlockedLevel ().ToString ()));
			GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"interim_popup_shown_left","night_mode",
			"action","shown"
			});
		}
		else if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockChallenges_Coins
			&& PlayerPrefs.GetInt ("UnlockChallengeModeShown", 0) == 0
			&& PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 0) == 0) {
			PlayerPrefs.SetInt ("UnlockChallengeModeShown", 1);
			chapterToUnlock = "challenge";
			enoughCoinsUnlockChapterPopup [1].SetActive (true);
			chapterUnlockChallengesText.text = "Unlock Challenges mode with " + RALVENIXGameConstants.UnlockChallenges_Coins + " coins";
			carCamera.SetActive(false);
			GAHelper.LogEvent ("Challenge Popup Shown", "last Unlocked Level", string.Format ("Chapter{0}:{1}", RALVENIXGameConstants.GetCurrentChapterName (), RALVENIXGameConstants.GetLastUnlockedLevel ().ToString ()));
			GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
				"interim_popup_shown_left","challenges_mode",
				"action","shown"
			});
		}
	}

	/// <summary>
	/// Closes whichever chapter popup chapterToUnlock names and turns the car camera back on. The
	/// shown flag stays set, so the offer does not return.
	/// </summary>
	public void ChapterUnlockPopupLater()
	{
		if (chapterToUnlock == "night") {
			enoughCoinsUnlockChapterPopup [0].SetActive (false);
			GAHelper.LogEvent ("Night Popup Later", "last Unlocked Level", string.Format ("Chapter{0}:{1}", RALVENIXGameConstants.GetCurrentChapterName (), RALVENIXGameConstants.GetLastUnlockedLevel ().ToString ()));

		} else if (chapterToUnlock == "challenge") {
			enoughCoinsUnlockChapterPopup [1].SetActive (false);
			GAHelper.LogEvent ("Challenge Popup Later", "last Unlocked Level", string.Format ("Chapter{0}:{1}", RALVENIXGameConstants.GetCurrentChapterName (), RALVENIXGameConstants.GetLastUnlockedLevel ().ToString ()));

		}
		carCamera.SetActive(true);
	}

	/// <summary>
	/// Charges the mode's coin price, stores the mode as unlocked, switches gameMode and loads that
	/// mode's level select. The analytics after the load still run, because the scene switch
	/// happens on the next frame. If chapterToUnlock is empty, only gameState changes.
	/// </summary>
	public void ChapterUnlockPopupDriveNow()
	{	
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		if (chapterToUnlock == "night") {
			GAHelper.LogEvent ("Coin Spent Level Wise", RALVENIXGameConstants.GetCurrentChapterName () + " - " + RALVENIXGameConstants.GetLastUnlockedLevel().ToString () + " : Interim - Night - " + RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.UnlockNightMode_Coins), RALVENIXGameConstants.UnlockNightMode_Coins.ToString (), 1);
			RALVENIXGameConstants.gameMode = GameMode.NIGHT;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);			
			// The price comes off the balance read at this moment: 2500 minus a price of 2000
			// leaves 500.
			Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () - RALVENIXGameConstants.UnlockNightMode_Coins );
			SceneManager.LoadScene ("LevelSelect_night");
			GAHelper.LogEvent ("Unlocked Night Mode", RALVENIXGameConstants.GetCurrentChapterName () + " : " + RALVENIXGameConstants.GetLastUnlockedLevel (), "Coins: " + RALVENIXGameConstants.UnlockNightMode_Coins, 1);
			GAHelper.LogEvent ("Unlocked Night Mode", "Source", "Upsell Popup", 1);
			GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"interim_popup_shown_left","night_mode",
			"action","tap"
			});
			GAHelper.LogFirebaseEvent ("chapter_unlock", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"source","interim_screen",
				"action","coins",
				"coins",RALVENIXGameConstants.UnlockNightMode_Coins,
				"coin_source",RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockNightMode_Coins),
				"chapter_unlocked","night"
			});
			GAHelper.LogFirebaseEvent ("select_chapter", new object[]{
			"chapter_name","night",
			"chapter_state","unlocked",
			"source","interim"
			});
			GAHelper.LogFirebaseEvent ("spend_virtual_currency", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"item_name","unlock_chapter",
			"virtual_currency_name","coins",
			"coins",RALVENIXGameConstants.UnlockNightMode_Coins,
			"coin_source",RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockNightMode_Coins)
			});
			GAHelper.SetUserProperty("night_driving_unlock",1);
		}
		 else if (chapterToUnlock == "challenge") {
			GAHelper.LogEvent ("Coin Spent Level Wise", RALVENIXGameConstants.GetCurrentChapterName () + " - " + RALVENIXGameConstants.GetLastUnlockedLevel().ToString () + " : Interim - Challenges - " + RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.UnlockChallenges_Coins), RALVENIXGameConstants.UnlockChallenges_Coins.ToString (), 1);
			RALVENIXGameConstants.gameMode = GameMode.MISSIONS;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
			Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockChallenges_Coins);
			SceneManager.LoadScene("LevelSelect_missions");
			GAHelper.LogEvent ("Unlocked Challenges", RALVENIXGameConstants.GetCurrentChapterName () + " - " + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString (), RALVENIXGameConstants.UnlockChallenges_Coins.ToString (), 1);
			GAHelper.LogEvent ("Unlocked Challenges", "Source", "Upsell Popup", 1);
			GAHelper.LogFirebaseEvent ("interim_screen_upsell_popup_left", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"interim_popup_shown_left","challenges_mode",
			"action","tap"
			});
			GAHelper.LogFirebaseEvent ("chapter_unlock", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"source","interim_screen",
				"action","coins",
				"coins",RALVENIXGameConstants.UnlockChallenges_Coins,
				"coin_source",RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockChallenges_Coins),
				"chapter_unlocked","challenges"
			});
			GAHelper.LogFirebaseEvent ("select_chapter", new object[]{
			"chapter_name","challenges",
			"chapter_state","unlocked",
			"source","interim"
			});
			GAHelper.LogFirebaseEvent ("spend_virtual_currency", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"item_name","unlock_chapter",
			"virtual_currency_name","coins",
			"coins",RALVENIXGameConstants.UnlockChallenges_Coins,
			"coin_source",RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockChallenges_Coins)
			});
			GAHelper.SetUserProperty("challenges_unlock",1);
		}
	}

	/// <summary>
	/// Refreshing every frame keeps the label correct after purchases, rewards and unlocks that
	/// write the balance directly. Escape closes the rate-us panel the same way its Later button
	/// does.
	/// </summary>
	private void Update()
	{
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		if (Input.GetKeyDown(KeyCode.Escape) && rateUsPanel.activeInHierarchy)
		{
			RateUsPopupLater();
		}
	}
	/// <summary>
	/// Turning the main camera off and on in the same call runs its OnDisable and OnEnable handlers
	/// back to back.
	/// </summary>
	private void HandleDailyRewardsClaim()
	{
		mainCamera.SetActive(false);
		mainCamera.SetActive(true);
	}

	/// <summary>
	/// Double-coins button. It needs a connection and an IronSource rewarded video that is ready.
	/// isDoubleCoin is set before the video is requested. Otherwise a popup explains which
	/// condition failed and the reason is logged.
	/// </summary>
	public void DoubleYourCoins()
	{
		Debug.Log("mylog ---> DoubleYourCoins()");
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (IronSource.Agent.isRewardedVideoAvailable())
			{
				RALVENIXGameConstants.isDoubleCoin = true;
				RALVENIXAdHelper.ShowRewardedVideo();
			}
			else
			{
				GAHelper.LogEvent("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, "No Video Available", 1);
				EventManager.PopupEvent(true, "NO VIDEO AVAILABLE", "PLEASE TRY AGAIN LATER.");
				GAHelper.LogFirebaseEvent ("rewarded", new object[]{
					"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
					"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
					"popup","no_ads"
				});
			}
		}
		else
		{
			GAHelper.LogEvent("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, "No Internet", 1);
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
			GAHelper.LogFirebaseEvent ("rewarded", new object[]{
				"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
				"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
				"popup","no_internet"
			});
		}
	}
	
	/// <summary>
	/// Grants the double-coins reward. It increments a per-level counter stored under
	/// KEY_DOUBLECOINVIDEOCOUNT + "Level_1_" + level number, adds totalCoinsEarned once more to the
	/// balance, and shows the doubled figure. The button is then hidden, so it cannot be used again
	/// on this screen.
	/// </summary>
	public void RewardDoubleCoins()
	{
		doubleCoinVideoCount = PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_" + GameManager.gameManager.thisLevelNumber);
		doubleCoinVideoCount++;
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_" + GameManager.gameManager.thisLevelNumber, doubleCoinVideoCount);

		GAHelper.LogEvent("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, totalCoinsEarned.ToString(), 1);
		Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + totalCoinsEarned);
		// Doubling happens after the balance write, so the extra coins equal the original
		// earnings. Example: 150 earned adds 150 coins, and the label then reads 300.
		totalCoinsEarned = 2 * totalCoinsEarned;
		EarnedCoinsValue.text = totalCoinsEarned.ToString();
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		DoubleCoinsButton.gameObject.SetActive(false);
		GAHelper.LogFirebaseEvent ("rewarded", new object[]{
			"chapter_name",RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
			"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive?RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower():RALVENIXGameConstants.lastPlayedLevel,
			"source","interimscreen_doubleit_video",
			"coins",totalCoinsEarned,
			"screen","interim_screen"
		});
	}

}

/*
 * Holds the game's saved state and session state in one static place. Each lasting value is a
 * property: its getter reads PlayerPrefs with a built-in default, and its setter writes and then
 * saves at once. Plain static fields instead start from their initializers on every launch. Level
 * progress is not cached. It is found by scanning per-level keys built from a key prefix, a
 * chapter prefix and a level number. The per-car arrays are padded to at least CarCount entries
 * when read.
 */
using System;
using UnityEngine;
using Prime31;

/// <summary>
/// The game's shared state: PlayerPrefs key names, the player's lasting state (properties over
/// PlayerPrefs, so it survives a restart), session flags, and tuning values whose built-in defaults
/// RALVENIXDynamic overwrites from the remote config.
/// </summary>
public static class RALVENIXGameConstants
{
	public enum FreeDriveMode { DAY, DUSK, NIGHT }

	// ---- PlayerPrefs keys. The chapter keys equal the literals ChapterSelect and GameOver write with
	// P31Prefs.setBool (a bool stored as 0/1), so both ways of writing and reading meet.
	public const string KEY_COINBALANCE = "CoinBalance";
	/// <summary>
	/// Forms keys like "IsLevelUnlocked_Level_1_5" (this prefix, a LevelPrefixes entry, a level
	/// number). A stored 1 means unlocked; LastUnlockedLevelOf reads them.
	/// </summary>
	public const string KEY_ISLEVELUNLOCKED = "IsLevelUnlocked_";
	public const string KEY_ISNIGHTMODEUNLOCKED = "IsNightModeUnlocked";
	public const string KEY_ISCHALLENGESUNLOCKED = "IsChallengesUnlocked";
	public const string KEY_ISFREEDRIVEUNLOCKED = "IsFreeDriveUnlocked";
	/// <summary>
	/// Sits between car name and colour number: a car named X with colour 2 gives
	/// "X_IsColorUnlocked_2", as UnlockCarColors writes.
	/// </summary>
	public const string KEY_ISCOLORUNLOCKED = "_IsColorUnlocked_";
	/// <summary>
	/// Combined with a chapter prefix and level number like the unlock key. totalStarCount sums
	/// these keys, reading a missing key as 0.
	/// </summary>
	public const string KEY_LEVELSTARS = "LevelStars_";
	public const string KEY_LEVELSCORE = "LevelScore_";
	public const string KEY_DOUBLECOINVIDEOCOUNT = "DoubleCoinVideoCount_";

	/// <summary>
	/// The default for both currentVersion and updatedVersion, so the two start out equal.
	/// </summary>
	const int AppVersionCode = 19;
	/// <summary>
	/// The upper bound of both level scans. Levels numbered above it are never counted or found as
	/// unlocked.
	/// </summary>
	const int MaxLevelNumber = 120;
	/// <summary>
	/// The academy, missions and night chapters. Free drive has no entry, so it adds no stars and
	/// has no unlock scan of its own.
	/// </summary>
	static readonly string[] LevelPrefixes = { "Level_1_", "Mission_1_", "Night_1_" };

	/// <summary>
	/// A bool is stored as an int. Only 1 reads as true, so any other stored number reads false.
	/// The default is turned into 0 or 1 first, so an unsaved key returns d.
	/// </summary>
	static bool GetB (string k, bool d = false) { return PlayerPrefs.GetInt (k, d ? 1 : 0) == 1; }
	/// <summary>
	/// Every property setter saves immediately. Setting several properties in a row therefore saves
	/// once per property.
	/// </summary>
	static void SetB (string k, bool v) { PlayerPrefs.SetInt (k, v ? 1 : 0); PlayerPrefs.Save (); }
	static int GetI (string k, int d = 0) { return PlayerPrefs.GetInt (k, d); }
	static void SetI (string k, int v) { PlayerPrefs.SetInt (k, v); PlayerPrefs.Save (); }
	static float GetF (string k, float d = 0f) { return PlayerPrefs.GetFloat (k, d); }
	static void SetF (string k, float v) { PlayerPrefs.SetFloat (k, v); PlayerPrefs.Save (); }

	// ---- Purchases
	public static bool NoAdsPurchased { get { return GetB ("NoAdsPurchased"); } set { SetB ("NoAdsPurchased", value); } }
	/// <summary>
	/// GameConstants.ComboPurchased reads through to this property.
	/// </summary>
	public static bool ComboPurchased { get { return GetB ("ComboPurchased"); } set { SetB ("ComboPurchased", value); } }
	public static bool Deal1Purchased { get { return GetB ("Deal1Purchased"); } set { SetB ("Deal1Purchased", value); } }
	public static bool SUV_DealPurchased { get { return GetB ("SUV_DealPurchased"); } set { SetB ("SUV_DealPurchased", value); } }
	public static bool PoliceCars_DealPurchased { get { return GetB ("PoliceCars_DealPurchased"); } set { SetB ("PoliceCars_DealPurchased", value); } }
	public static bool IsColorPickerPurchased { get { return GetB ("IsColorPickerPurchased"); } set { SetB ("IsColorPickerPurchased", value); } }
	// Intro copies its inspector toggle here on every launch.
	public static bool UnlockEveryCar { get { return PlayerPrefsX.GetBool ("UnlockEveryCar"); } }

	// ---- Settings
	public static float sfx { get { return GetF ("SFXVolume", 1f); } set { SetF ("SFXVolume", value); } }
	public static float music { get { return GetF ("MusicVolume", 1f); } set { SetF ("MusicVolume", value); } }
	/// <summary>
	/// UIManager.UpdateDrive uses this as the index into its control arrays. A value past their end
	/// switches every control off.
	/// </summary>
	public static int CurrentControl { get { return GetI ("CurrentControl"); } set { SetI ("CurrentControl", value); } }
	public static bool IsManualTransmission { get { return GetB ("IsManualTransmission"); } set { SetB ("IsManualTransmission", value); } }
	public static bool ControlsFlipped { get { return GetB ("ControlsFlipped"); } set { SetB ("ControlsFlipped", value); } }
	/// <summary>
	/// Reads 3 until the player saves another value.
	/// </summary>
	public static int tiltSensitivity { get { return GetI ("tiltSensitivity", 3); } set { SetI ("tiltSensitivity", value); } }
	/// <summary>
	/// Empty until a character is chosen. UIManager.UpdateCharacter finds no instructor for an
	/// empty name and keeps its default faces.
	/// </summary>
	public static string CurrentlyChosenCharacter { get { return PlayerPrefs.GetString ("CurrentlyChosenCharacter", ""); } set { PlayerPrefs.SetString ("CurrentlyChosenCharacter", value); PlayerPrefs.Save (); } }

	// ---- Progress and XP
	public static float previousXP { get { return GetF ("previousXP"); } set { SetF ("previousXP", value); } }
	public static float previousXPFloat { get { return GetF ("previousXPFloat"); } set { SetF ("previousXPFloat", value); } }
	public static int totalXPCount { get { return GetI ("totalXPCount"); } set { SetI ("totalXPCount", value); } }
	// The stars saved for every level of every chapter (KEY_LEVELSTARS + "Level_1_3" and so on).
	public static int totalStarCount
	{
		// Reads 3 × 120 = 360 keys on every access, so callers in a loop pay that each time.
		// Example: stars 3 and 2 saved for "Level_1_1" and "Night_1_4", nothing else, gives 5.
		get
		{
			int total = 0;
			foreach (string prefix in LevelPrefixes)
				for (int n = 1; n <= MaxLevelNumber; n++)
					total += PlayerPrefs.GetInt (KEY_LEVELSTARS + prefix + n, 0);
			return total;
		}
	}
	// The highest academy level unlocked (level 1 is always open).
	public static int LastUnlockedLevel { get { return LastUnlockedLevelOf ("Level_1_"); } }
	public static float dynamicVersionDynamicCars { get { return GetF ("dynamicVersionDynamicCars"); } set { SetF ("dynamicVersionDynamicCars", value); } }

	// ---- Video and unlock counters
	public static int UnlockNightMode_VideoWatched { get { return GetI ("UnlockNightMode_VideoWatched"); } set { SetI ("UnlockNightMode_VideoWatched", value); } }
	public static int UnlockChallengesMode_VideoWatched { get { return GetI ("UnlockChallengesMode_VideoWatched"); } set { SetI ("UnlockChallengesMode_VideoWatched", value); } }
	public static int UnlockFreeDrive_VideoWatched { get { return GetI ("UnlockFreeDrive_VideoWatched"); } set { SetI ("UnlockFreeDrive_VideoWatched", value); } }
	public static int ColorPickerVideosWatchedCount { get { return GetI ("ColorPickerVideosWatchedCount"); } set { SetI ("ColorPickerVideosWatchedCount", value); } }
	public static int CarUnlockVideosWatched { get { return GetI ("CarUnlockVideosWatched"); } set { SetI ("CarUnlockVideosWatched", value); } }
	public static int ColorUnlockVideosWatched { get { return GetI ("ColorUnlockVideosWatched"); } set { SetI ("ColorUnlockVideosWatched", value); } }

	// ---- Rate-us and update prompts
	public static int RateUsPopupCount { get { return GetI ("RateUsPopupCount"); } set { SetI ("RateUsPopupCount", value); } }
	public static bool RateUsDone { get { return GetB ("RateUsDone"); } set { SetB ("RateUsDone", value); } }
	public static int RateUs_3_StarCountDay_1 { get { return GetI ("RateUs_3_StarCountDay_1"); } set { SetI ("RateUs_3_StarCountDay_1", value); } }
	public static int RateUs_3_StarCountDay_2 { get { return GetI ("RateUs_3_StarCountDay_2"); } set { SetI ("RateUs_3_StarCountDay_2", value); } }
	public static int RateUs_3_StarCountDay_3 { get { return GetI ("RateUs_3_StarCountDay_3"); } set { SetI ("RateUs_3_StarCountDay_3", value); } }
	public static bool RateUs_3_StarPopupShownDay_1 { get { return GetB ("RateUs_3_StarPopupShownDay_1"); } set { SetB ("RateUs_3_StarPopupShownDay_1", value); } }
	public static bool RateUs_3_StarPopupShownDay_2 { get { return GetB ("RateUs_3_StarPopupShownDay_2"); } set { SetB ("RateUs_3_StarPopupShownDay_2", value); } }
	public static bool RateUs_3_StarPopupShownDay_3 { get { return GetB ("RateUs_3_StarPopupShownDay_3"); } set { SetB ("RateUs_3_StarPopupShownDay_3", value); } }
	public static int updateLaterCount { get { return GetI ("updateLaterCount"); } set { SetI ("updateLaterCount", value); } }
	/// <summary>
	/// A player who has never saved a version reads AppVersionCode.
	/// </summary>
	public static int currentVersion { get { return GetI ("currentVersion", AppVersionCode); } set { SetI ("currentVersion", value); } }

	// ---- Interim screen rotation
	public static int InterimScreenCarIAPTextCount { get { return GetI ("InterimScreenCarIAPTextCount"); } set { SetI ("InterimScreenCarIAPTextCount", value); } }
	public static int InterimScreenComboUpsellCounter { get { return GetI ("InterimScreenComboUpsellCounter"); } set { SetI ("InterimScreenComboUpsellCounter", value); } }
	public static int InterimScreenGarageCarCounter { get { return GetI ("InterimScreenGarageCarCounter"); } set { SetI ("InterimScreenGarageCarCounter", value); } }
	public static int InterimScreenUpsellOrderCounter { get { return GetI ("InterimScreenUpsellOrderCounter"); } set { SetI ("InterimScreenUpsellOrderCounter", value); } }
	// One entry per car (1 once its "within range" popup has shown), at least as long as the car list.
	public static int[] CarWithinRangePopupShownForCar
	{
		// A saved "1,0,1" with CarCount 17 comes back with 17 entries, the last 14 being 0. A
		// longer saved array is kept whole. Each read parses a new array, so changing its elements
		// saves nothing until the array is assigned back through the setter.
		get { int[] a = PlayerPrefsX.GetIntArray ("CarWithinRangePopupShownForCar"); Array.Resize (ref a, Math.Max (a.Length, CarCount)); return a; }
		// Writes the array as comma-joined text and saves at once.
		set { PlayerPrefsX.SetIntArray ("CarWithinRangePopupShownForCar", value); PlayerPrefs.Save (); }
	}
	// InterimScreen saves this array with PlayerPrefsX and also writes elements of the returned array,
	// so the same array is returned until the saved value changes.
	static bool[] carUnlockPopUpShown;
	/// <summary>
	/// The saved text that carUnlockPopUpShown was last parsed from; it decides when the cache is
	/// out of date.
	/// </summary>
	static string carUnlockPopUpShownSource;
	public static bool[] isCarUnlockPopUpShown
	{
		get
		{
			// Re-reading the saved text on every get lets a save made elsewhere (for example
			// through PlayerPrefsX.SetBoolArray) replace the cached array.
			string saved = PlayerPrefs.GetString ("isCarUnlockPopUpShown", "");
			// When the text is unchanged, the same array instance is returned. Elements written
			// into it stay visible to later reads even before they are saved.
			if (carUnlockPopUpShown == null || saved != carUnlockPopUpShownSource) {
				carUnlockPopUpShownSource = saved;
				carUnlockPopUpShown = PlayerPrefsX.GetBoolArray ("isCarUnlockPopUpShown");
				// Entries added by the resize are false. If the length changes, the resized copy
				// becomes the cached instance.
				Array.Resize (ref carUnlockPopUpShown, Math.Max (carUnlockPopUpShown.Length, CarCount));
			}
			return carUnlockPopUpShown;
		}
	}
	/// <summary>
	/// Never below 17. It follows the dynamic car list once that list is loaded and longer: 20
	/// dynamic cars give 20, and a missing list gives 17.
	/// </summary>
	static int CarCount { get { return CarDynamicData.carDynamicData != null && CarDynamicData.carDynamicData.DynamicCars != null ? Math.Max (17, CarDynamicData.carDynamicData.DynamicCars.Length) : 17; } }

	// ---- Consent, permissions and analytics counters
	public static int IronSourceConsentSetStatus { get { return GetI ("IronSourceConsentSetStatus"); } set { SetI ("IronSourceConsentSetStatus", value); } }
	public static bool RALVENIXPermissionPopupShown { get { return GetB ("RALVENIXPermissionPopupShown"); } set { SetB ("RALVENIXPermissionPopupShown", value); } }
	public static int SessionCounter { get { return GetI ("SessionCounter"); } set { SetI ("SessionCounter", value); } }
	public static int GamePlayCounter { get { return GetI ("GamePlayCounter"); } set { SetI ("GamePlayCounter", value); } }
	public static int bought_iap { get { return GetI ("bought_iap"); } set { SetI ("bought_iap", value); } }
	public static int iap_viewed { get { return GetI ("iap_viewed"); } set { SetI ("iap_viewed", value); } }
	public static int watched_video { get { return GetI ("watched_video"); } set { SetI ("watched_video", value); } }
	public static int interstitial_impression { get { return GetI ("interstitial_impression"); } set { SetI ("interstitial_impression", value); } }
	public static int rewarded_impression { get { return GetI ("rewarded_impression"); } set { SetI ("rewarded_impression", value); } }
	public static int CoinsBought { get { return GetI ("CoinsBought"); } set { SetI ("CoinsBought", value); } }

	// ---- Session flags
	public static GameStates gameState = GameStates.INTRO;
	/// <summary>
	/// Any of the ACADEMY aliases in GameMode compares equal to this default.
	/// </summary>
	public static GameMode gameMode = GameMode.ACADEMY;
	/// <summary>
	/// Nothing here keeps this and freeDriveModeString in step; callers set each one.
	/// </summary>
	public static FreeDriveMode CurFreeDriveMode = FreeDriveMode.DAY;
	public static string freeDriveModeString = "Day";
	public static bool isPlayingFreeDrive;
	public static int FreeDriveCoinValue;
	public static string lastPlayedLevel = "";
	/// <summary>
	/// Starts at 1 on every launch, as do all the session fields below.
	/// </summary>
	public static int startLevelNo = 1;
	public static string DirectLevel_FromCarUnlock = "";
	public static bool Level_win_lose, isLevelRewarded, levelFromWhere, gameOverByPedestrian;
	public static int currentStarCount, XPEarned, XPLevelBonus, previousXPInterimInt;
	public static int CoinsEarned, bonusCoinsEarned, rewardedCoinsEarned, rewardSystemCoinsEarned;
	public static int noOfRulesNotFollowed, numberOfRetries, reviveVideoWatched, NoOFAdsWatchedForCoins;
	public static bool isIntroXPAnimPlayed, GA_LastUnlockedLevelOFMission;
	public static bool isWatchVideoForCarUnlock, isWatchVideoForCarColorUnlock, isWatchVideoForCarColorPickerUnlock;
	public static bool isWatchVideoForModeUnlock, isWatchVideoForRewardDoubleCoin, isWatchVideoForRewardScreen;
	public static bool isDoubleCoin, isRewardFromStore, isRewardedScreenOpen, ShowingDailyRewardsFromFreeGift;
	// What a rewarded video pays is set by its caller before the video; where no video is shown, nothing is owed.
	public static void ClearRewardFlags ()
	{
		// Chained assignment sets each listed flag to false. isRewardedScreenOpen and
		// ShowingDailyRewardsFromFreeGift are not reset here.
		isRewardFromStore = isDoubleCoin = isWatchVideoForRewardScreen = isWatchVideoForRewardDoubleCoin = false;
		isWatchVideoForCarUnlock = isWatchVideoForCarColorUnlock = isWatchVideoForCarColorPickerUnlock = isWatchVideoForModeUnlock = false;
	}
	public static bool isInterstitialLoaded, isInterstitialRequested;
	public static bool isStoreLoaded, SettingsOpen, DailyRewardOpen, RewardsOpen, isExitGamePopupActive, noInternetPopupShown;
	public static bool GarageFromLevelSelect, GarageFromLevelEnd, GarageFromFreeDrive, GarageGApopUp;
	public static bool CarUnlockBlip, comingFromCarUnlockPopUp;
	public static int CarUnlockPopUpNumber, Last_Current_Index;
	public static string storeSource = "", garageSource = "", levelFromSource = "";
	public static bool IsGooglePlaySignInShown, HasBeenAskedToLogin, isPNSURLOpened, isCarsDynamicDataLoaded;
	public static string advertising_ID = "";
	// Whether the player had no saved progress when the app started (DateMaster sets it).
	public static bool isNewUser = true;
	/// <summary>
	/// systemMemorySize is in megabytes, so a device reporting exactly 2048 gives false.
	/// </summary>
	public static bool IsRAMMoreThan2GB { get { return SystemInfo.systemMemorySize > 2048; } }

	// ---- Remote addresses (settings, so tests can point them at a local server)
	public static string dynamicDataLink = "https://example.invalid/dynamic_data.json";
	public static string CarsDynamicDataURL = "https://example.invalid/car_dynamic_data.json";
	public static string CityDrivingDynamicLevelDataURL = "https://example.invalid/city_driving_level_data.json";
	public static string MissionDynamicLevelDataURL = "https://example.invalid/mission_level_data.json";
	public static string NightDynamicLevelDataURL = "https://example.invalid/night_level_data.json";
	public static string RateUsLink = "https://example.invalid/rate";

	// ---- Service ids (placeholders)
	public static string PNSID = "";
	public static string SUPERSONIC_APPLICATION_KEY = "";
	public const string ACH_Collector = "ACH_Collector";
	public const string ACH_Color_It = "ACH_Color_It";
	public const string ACH_Mark_Of_Excellence = "ACH_Mark_Of_Excellence";
	public const string ACH_Owned_It = "ACH_Owned_It";
	public const string ACH_Quick_Learner = "ACH_Quick_Learner";

	// ---- Tuning values (RALVENIXDynamic overwrites most of them)
	public static int InterstitialTimer = 60, InterstitialTimer_ftue = 120, RemoteConfigCacheSeconds = 3600;
	public static int CoinPack_1 = 2000, CoinPack_2 = 6000, CoinPack_3 = 15000;
	public static int AdditionalGiveAwayCoins = 100, RewardVideo_Coins = 100, colorsliderunlock_coins = 500, revive_Coins = 200;
	public static int UnlockNightMode_Coins = 5000, UnlockChallenges_Coins = 8000, UnlockFreeDrive_Coins = 10000;
	public static int UnlockNightMode_Video = 5, UnlockChallengesMode_Video = 8, UnlockFreeDrive_Video = 10;
	public static int reachXPForNightMode = 5, reachXPForChallengeMode = 8, reachXPForFreeDriveMode = 10;
	public static int unlockLevelForNightMode = 10, unlockLevelForChallengeMode = 15, unlockLevelForFreeDriveMode = 20;
	public static float XPMultiplier = 0.1f, XPBonusMultiplier = 1.5f, RewardInterval = 4f;
	public static int ColorPickerUnlockVideosCount = 5, isUnlockingCarUnlockColors = 0, IsInGameBannerOn = 1;
	public static int RoadSignsCoinsReward = 10, RoadSignsCoinsPenalty = 10, TrafficSignalsCoinsReward = 10, TrafficSignalsCoinsPenalty = 10;
	public static int BlinkersCoinsReward = 5, BlinkersCoinsPenalty = 5, PutSeatBeltCoinsReward = 10, PutSeatBeltCoinsPenalty = 10, EngineStartReward = 10;
	public static int Grace_plays = 3;
	public static string Grace_plays_message = "Please connect to the internet to keep playing.";
	/// <summary>
	/// Starts equal to AppVersionCode, the same value currentVersion reads before one is saved, so
	/// the two match until either is changed.
	/// </summary>
	public static int updatedVersion = AppVersionCode;
	public static int starRespawnTime = 30, starSelfDestructTime = 15, unlockOnRetries = 3;
	public static int freeDriveStartCoins = 10, freeDriveEndCoins = 50;
	public static int InterimScreenCarPriceRange = 1000;
	/// <summary>
	/// Five values, read as plain ints.
	/// </summary>
	public static int[] Rewards = { 100, 125, 150, 175, 200 };
	/// <summary>
	/// Seven entries, kept as strings and parsed by whoever shows them. The alternate list below
	/// also has seven, so an index valid in one is valid in the other.
	/// </summary>
	public static string[] dailyRewards = { "100", "200", "300", "400", "500", "750", "1000" };
	public static string[] dailyRewards_alternate = { "150", "250", "350", "450", "600", "800", "1200" };
	// "IAP:<pack>" or "CAR:<car name>"; RALVENIXDynamic fills it in place and shares the array.
	public static string[] interimScreenUpsellOrder = { "IAP:mustHave", "CAR:Lamborghini", "IAP:essential", "CAR:Bmw_M6_GT3", "IAP:hotDeal", "IAP:bargain", "IAP:budget" };
	/// <summary>
	/// Refers to the same array as interimScreenUpsellOrder. Changes to elements show through both
	/// names, but assigning a new array to one name does not change the other.
	/// </summary>
	public static string[] GetInterimScreenUpsellOrder = interimScreenUpsellOrder;
	public static string[] IntermScreenStoreUpsellOrder = { "essential", "mustHave", "budget", "bargain", "hotDeal" };
	// Garage car numbers (1-based) offered by the interim screen, one per counter step 0..20.
	static readonly int[] interimScreenGarageOrder = { 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 17, 16, 15, 14, 13 };

	// Store prices, replaced by the billing service's localized prices once it answers.
	public static string Coin_Pack_1_IAP = "$0.99", Coin_Pack_2_IAP = "$2.99", Coin_Pack_3_IAP = "$4.99", No_Ads_IAP = "$1.99", Combo_Pack_IAP = "$9.99";
	public static string SuzukiMaruti_IAP = "$0.99", Hyundai_Santro_Xing_IAP = "$0.99", HindustanAmbassador_IAP = "$0.99", Suzuki_Lingyang_2010_IAP = "$1.99";
	public static string SuzukiMarutiSX4_IAP = "$1.99", Honda_acord_phev_IAP = "$1.99", FordEcosport_IAP = "$1.99", Suzuki_Maruti_Ertiga_2012_IAP = "$1.99";
	public static string Mahindra_Scorpio_2009_IAP = "$2.99", TataSafari_IAP = "$2.99", ToyotaFortuner_IAP = "$2.99", JeepWranglerRubicon_IAP = "$2.99";
	public static string Hummer_H3_IAP = "$3.99", Bmw_M6_GT3_IAP = "$4.99", Lamborghini_IAP = "$4.99", Ferrari_Enzo_IAP = "$4.99";

	// Car prices in coins (the 800 is the starting car).
	public static int Suzuki_Maruti_800_1986_coins = 0, SuzukiMaruti_coins = 1000, Hyundai_Santro_Xing_coins = 2000, HindustanAmbassador_coins = 3000;
	public static int Suzuki_Lingyang_2010_coins = 4000, SuzukiMarutiSX4_coins = 5000, Honda_acord_phev_coins = 6000, FordEcosport_coins = 7000;
	public static int Suzuki_Maruti_Ertiga_2012_coins = 8000, Mahindra_Scorpio_2009_coins = 10000, TatsSafariReqCoins = 12000, ToyotaFortunerReqCoins = 15000;
	public static int JeepWranglerRubicon_coins = 18000, Hummer_H3_coins = 20000, Bmw_M6_GT3_coins = 25000, Lamborghini_coins = 30000, Ferrari_Enzo_coins = 35000;

	// ---- Methods
	public static void UnlockCar (string carName)
	{
		// The key is "CarIsUnlock_" plus the exact car name, so a differently spelled name unlocks
		// a different key. The explicit Save writes it out straight away.
		P31Prefs.setBool ("CarIsUnlock_" + carName, true);
		PlayerPrefs.Save ();
	}

	// The three palette colours a car's video buttons unlock.
	public static void UnlockCarColors (string carName)
	{
		// Writes colours 1, 2 and 3, then saves once after the loop rather than per colour.
		for (int i = 1; i <= 3; i++)
			P31Prefs.setBool (carName + KEY_ISCOLORUNLOCKED + i, true);
		PlayerPrefs.Save ();
	}

	// The highest unlocked level of the current chapter (of challenges while the mission flag is set).
	public static int GetLastUnlockedLevel ()
	{
		// The mission flag takes precedence over gameMode. With it set, even a night session reads
		// the mission keys.
		if (GA_LastUnlockedLevelOFMission || gameMode == GameMode.MISSIONS)
			return LastUnlockedLevelOf ("Mission_1_");
		// Night reads "Night_1_". Academy, free drive and every ACADEMY alias fall back to the
		// academy keys.
		return LastUnlockedLevelOf (gameMode == GameMode.NIGHT ? "Night_1_" : "Level_1_");
	}

	static int LastUnlockedLevelOf (string prefix)
	{
		// Counts down from 120 and returns the first unlocked number, so gaps are ignored: with
		// only level 7 unlocked, the result is 7. Level 1 is never read. With nothing found, the
		// result is 1. That takes up to 119 reads.
		for (int n = MaxLevelNumber; n > 1; n--)
			if (PlayerPrefs.GetInt (KEY_ISLEVELUNLOCKED + prefix + n, 0) == 1)
				return n;
		return 1;
	}

	public static string GetCurrentChapterName ()
	{
		// The ACADEMY aliases share one value, so all of them land in the default case.
		switch (gameMode) {
		case GameMode.NIGHT: return "Night";
		case GameMode.MISSIONS: return "Challenges";
		case GameMode.FREEDRIVE: return "Free Drive";
		default: return "Academy";
		}
	}

	// The chapter names the analytics events use ("select_chapter" in ChapterSelect).
	public static string GetCurrentChapterNameForFirebase ()
	{
		// Free drive is reported as "open_world" here, unlike the display name above.
		switch (gameMode) {
		case GameMode.NIGHT: return "night";
		case GameMode.MISSIONS: return "challenges";
		case GameMode.FREEDRIVE: return "open_world";
		default: return "academy";
		}
	}

	/// <summary>
	/// Returns the saved counter directly; nothing here increments it.
	/// </summary>
	public static int GetGameplays ()
	{
		return GamePlayCounter;
	}

	// Whether a spend of this many coins could have come from coins bought in the store.
	public static string IsCoinsBought (int coins)
	{
		// Example: with CoinsBought 500, a spend of 300 gives "bought" and a spend of 600 gives
		// "earned". With CoinsBought 0, even a spend of 0 gives "earned", because of the > 0 test.
		return CoinsBought >= coins && CoinsBought > 0 ? "bought" : "earned";
	}

	public static int GetInterimScreenGarageOrder (int index)
	{
		// Wraps with modulo 21, so the rotation repeats for any non-negative counter. Index 21
		// gives 17, and index 25 (25 % 21 = 4) gives 13.
		return interimScreenGarageOrder [index % interimScreenGarageOrder.Length];
	}
}

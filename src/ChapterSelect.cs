/*
 * Drives the chapter-select screen. Start shows the coin balance and the character and car
 * sprites, stores a default current car on first run, records whether the Android location and
 * audio permissions were asked about, and unloads a leftover Pause scene. Each Open*Levels handler
 * first runs UnlockLevels, which turns accumulated XP into PlayerPrefs unlock flags, then sets the
 * static mode and state in RALVENIXGameConstants and loads either that chapter's level-select
 * scene or, while its flag is 0, the additive ChapterLockUnlock scene. A second group of handlers
 * uses P31Prefs booleans and coin deductions instead, and nearly every action logs analytics
 * through GAHelper.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;
using System;

public class ChapterSelect : MonoBehaviour
{
	public Text coinBalance;
	/// <summary>
	/// Static, so it keeps its value across scene reloads; Start sets it true the first time either
	/// permission is missing, and again later when Android reports that a rationale should be
	/// shown.
	/// </summary>
	public static bool HasAskedForPermission;
	public Image CharacterImginPermission;
	Sprite happyFace;
	/// <summary>
	/// Awake assigns it only while it is null or refers to a destroyed object (Unity's null check),
	/// so a live instance is never replaced by a second one.
	/// </summary>
	public static ChapterSelect _inst;
	Sprite dynamicCar;
	public Image dynamicCarImg;

	public enum DOWNLOAD_ASSET_TYPE
	{
		PACK_1,
		ASSET_TYPE_NONE
	}
	[HideInInspector] public DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

	/// <summary>
	/// Both permission names are checked in Start and in ShowNativePermissionPopup; the request
	/// arrays there repeat the same strings literally.
	/// </summary>
	private string locationPermission = "android.permission.ACCESS_COARSE_LOCATION";
	private string recordAudioPermission = "android.permission.RECORD_AUDIO";
    public GameObject AlsoPlayPanel;

    void Awake()
	{
		if (_inst == null) {
			_inst = this;
		}

	}

	/// <summary>
	/// Three independent thresholds are compared with totalXPCount, and each one reached sets its
	/// flag to 1, logs chapter_unlock and sets a user property. Flags are never cleared here, and
	/// the events repeat on every call while XP stays above a threshold. Example: with 500 XP, free
	/// drive at 300 and night at 800, only free drive is unlocked.
	/// </summary>
	public void UnlockLevels(){
		Debug.Log ("NIGHT MODE UNLOCK LEVEL" + RALVENIXGameConstants.unlockLevelForNightMode);
		if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForFreeDriveMode) {
			PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 1);
			// current_level_played is the lowercased free-drive mode name while playing free
			// drive, otherwise lastPlayedLevel.
			GAHelper.LogFirebaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "source", "interim_screen", "action", "xp", "xp", RALVENIXGameConstants.reachXPForFreeDriveMode, "chapter_unlocked", "open_world");
			GAHelper.SetUserProperty ("open_world", 1);
		}

		if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForChallengeMode) {
			PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
			GAHelper.LogFirebaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "source", "interim_screen", "action", "xp", "xp", RALVENIXGameConstants.reachXPForChallengeMode, "chapter_unlocked", "challenges");
			GAHelper.SetUserProperty ("challenges_unlock", 1);
		}

		if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForNightMode) {
			PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);
			GAHelper.LogFirebaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "source", "interim_screen", "action", "xp", "xp", RALVENIXGameConstants.reachXPForNightMode, "chapter_unlocked", "night");
			GAHelper.SetUserProperty ("night_driving_unlock", 1);
		}
	}

    public void RequestPermission()
    {
        // Invoke finds the method by its string name 0.5 s later, so renaming
        // ShowNativePermissionPopup stops this call without a compile error.
        Invoke("ShowNativePermissionPopup", 0.5f);
    }

    void ShowNativePermissionPopup()
    {
        // Only the missing permissions are requested: both together in one request when both are
        // missing, otherwise just the one. Every request uses the same request code.
        if (!EtceteraAndroid.checkSelfPermission(locationPermission) && !EtceteraAndroid.checkSelfPermission(recordAudioPermission))
        {
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION", "android.permission.RECORD_AUDIO" }, 575757);
        }
        else if (!EtceteraAndroid.checkSelfPermission(locationPermission))
        {
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION" }, 575757);
        }
        else if (!EtceteraAndroid.checkSelfPermission(recordAudioPermission))
        {
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.RECORD_AUDIO" }, 575757);
        }
        // Runs in every case, including when both permissions are already granted and nothing was
        // requested.
        OpenChapter();
    }

	void Start()
	{ 
		Debug.Log("Chapter Select scene ---> Start()");

        GAHelper.LogFirebaseEvent("screen", "screen_type", "chapter_select_screen");

        // Update rewrites this label every frame, so this only fills it for the first frame.
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

		// Loads Resources/Char/<chosen character>_happy.
		happyFace = GetSpriteFromResources("Char/" + RALVENIXGameConstants.CurrentlyChosenCharacter + "_happy");
		CharacterImginPermission.sprite = happyFace;

   		int mainCarIndex = UnityEngine.Random.Range (1, 4);
   		string carName = "scorpio";
   		// The flag is cleared before OpenFreeDriveMode so the redirect happens once; the rest of
   		// Start still runs in this frame.
   		if (RALVENIXGameConstants.GarageFromFreeDrive) {
   			RALVENIXGameConstants.GarageFromFreeDrive = false;
   			OpenFreeDriveMode ();
		}
   	
   		dynamicCar = GetSpriteFromResources ("ChapterSelectCar/" + carName);
   		dynamicCarImg.sprite = dynamicCar;
		// First run only: every DynamicCars entry with garage number 0 is written, so the last
		// match wins. If none matches, the key stays missing and the scan repeats on the next
		// Start.
		if (!PlayerPrefs.HasKey ("CurrentCar")) {
			for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
				if (CarDynamicData.carDynamicData.DynamicCars [i]._CarNumbInGarage == 0) {
					PlayerPrefs.SetString ("CurrentCar", CarDynamicData.carDynamicData.DynamicCars [i]._CarName);
				}
			}
			PlayerPrefs.Save ();
			RALVENIXGameConstants.Last_Current_Index = 0;
		}

		// On the first visit with either permission missing, LocationPermissionAsked is stored
		// persistently. On later visits HasAskedForPermission is set only when Android says a
		// rationale should be shown for either permission.
		if (!EtceteraAndroid.checkSelfPermission (locationPermission) || !EtceteraAndroid.checkSelfPermission (recordAudioPermission)) {
			if (!PlayerPrefs.HasKey ("LocationPermissionAsked")) {
				PlayerPrefs.SetInt ("LocationPermissionAsked", 1);
				HasAskedForPermission = true;
			} else {
				if (!EtceteraAndroid.checkSelfPermission (locationPermission) || !EtceteraAndroid.checkSelfPermission (recordAudioPermission)) {
					if ((EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission)) || (EtceteraAndroid.shouldShowRequestPermissionRationale (recordAudioPermission))) {
						if (!HasAskedForPermission) {
							HasAskedForPermission = true;
						}
					}
				}
			}
		}

		// A Pause scene still loaded additively is removed here. timeScale is then set to 1
		// unconditionally, so this screen runs at normal speed either way.
		if (GetLoadedSceneByName ("Pause")) {
			SceneManager.UnloadScene ("Pause");
			Time.timeScale = 1;
		}

		Time.timeScale = 1;
		
	}

	void Update()
	{
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
	}

	/// <summary>
	/// Linear scan of the currently loaded scenes using an exact, case-sensitive name match.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			if (SceneManager.GetSceneAt (i).name == name) {
				return true;
			}else{
				continue;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a sprite from a Resources texture at 100 pixels per unit, pivoted at its centre.
	/// </summary>
	private Sprite GetSpriteFromResources(string name)
	{
		// The texture must exist under a Resources folder. Otherwise tex is null and reading its
		// width throws.
		Texture2D tex = Resources.Load(name) as Texture2D;
		return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height),new Vector2(0.5f, 0.5f), 100.0f);
	}

	/// <summary>
	/// The academy has no lock check, so it always goes straight to LevelSelect after the unlock
	/// pass.
	/// </summary>
	public void OpenChapter()
	{
		UnlockLevels ();
		GAHelper.LogEvent ("Select Academy", "Source", "Unlocked", 1);
		RALVENIXGameConstants.gameMode = GameMode.ACADEMY;
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;
		// All four Open handlers share this key, so only the first chapter ever chosen logs
		// ftue_chapter_name.
		if (!PlayerPrefs.HasKey ("FTUE_chapter_select")) {
			PlayerPrefs.SetString ("FTUE_chapter_select", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_chapter_name", "chapter_name", "academy");
		}

		GAHelper.LogFirebaseEvent ("select_chapter", "chapter_name", "academy", "chapter_state", "unlocked", "source", "home");
		SceneManager.LoadScene ("LevelSelect");
	}

	public void OpenNightLevels()
	{
		UnlockLevels ();
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;

		if (!PlayerPrefs.HasKey ("FTUE_chapter_select")) {
			PlayerPrefs.SetString ("FTUE_chapter_select", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_chapter_name", "chapter_name", "night");
		}

		GAHelper.LogFirebaseEvent ("select_chapter", "chapter_name", "night", "chapter_state", PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0) == 0 ? "locked" : "unlocked", "source", "home");
		// A missing key reads as 0. While locked, ChapterLockUnlock is added over this screen and
		// the game state is left unchanged. Once unlocked, the state becomes LEVEL_SELECT and
		// LevelSelect_Night replaces the scene.
		if (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 0) == 0)
		{
			GAHelper.LogEvent ("Select Night Mode", "Source", "Locked", 1);
			SceneManager.LoadScene ("ChapterLockUnlock",LoadSceneMode.Additive);
		}
		else{
			GAHelper.LogEvent ("Select Night Mode", "Source", "Unlocked", 1);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;
			SceneManager.LoadScene ("LevelSelect_Night");
		}
	}

	public void OpenMissionLevels()
	{
		UnlockLevels ();
		RALVENIXGameConstants.gameMode = GameMode.MISSIONS;

		if (!PlayerPrefs.HasKey ("FTUE_chapter_select")) {
			PlayerPrefs.SetString ("FTUE_chapter_select", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_chapter_name", "chapter_name", "challenges");
		}

		GAHelper.LogFirebaseEvent ("select_chapter", "chapter_name", "challenges", "chapter_state", PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 0) == 0 ? "locked" : "unlocked", "source", "home");
		// Same lock pattern as night mode, keyed on the challenges flag written by UnlockLevels.
		if (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 0) == 0)
		{
			GAHelper.LogEvent ("Select Challenges", "Source", "Locked", 1);
			SceneManager.LoadScene ("ChapterLockUnlock",LoadSceneMode.Additive);
		}
		else{
			GAHelper.LogEvent ("Select Challenges", "Source", "Unlocked", 1);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;
			SceneManager.LoadScene ("LevelSelect_Missions");
		}
	}

	public void OpenFreeDriveMode()
	{
		UnlockLevels ();
		GAHelper.LogEvent ("Select Free Drive Mode", "Tapped");
		RALVENIXGameConstants.gameMode = GameMode.FREEDRIVE;

		if (!PlayerPrefs.HasKey ("FTUE_chapter_select")) {
			PlayerPrefs.SetString ("FTUE_chapter_select", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_chapter_name", "chapter_name", "open_world");
		}

		GAHelper.LogFirebaseEvent ("select_chapter", "chapter_name", "open_world", "chapter_state", PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 0) == 0 ? "locked" : "unlocked", "source", "home");
		// Same lock pattern, keyed on the free-drive flag written by UnlockLevels.
		if (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 0) == 0)
		{
			GAHelper.LogEvent ("Select Free Drive", "Source", "Locked", 1);
			SceneManager.LoadScene ("ChapterLockUnlock",LoadSceneMode.Additive);
		}
		else{
			GAHelper.LogEvent ("Select Free Drive", "Source", "Unlocked", 1);
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;
			SceneManager.LoadScene ("LevelSelect_FreeDrive");
		}
	}

	/// <summary>
	/// Uses the P31Prefs key IsChallengesUnlocked, not the PlayerPrefs flag written by
	/// UnlockLevels. While it is false, this method only logs an event that depends on whether the
	/// balance reaches UnlockChallenges_Coins.
	/// </summary>
	public void OpenMission()
	{
		if (!P31Prefs.getBool("IsChallengesUnlocked"))
		{
			if (ScoreManager.GetCoinBalance() < RALVENIXGameConstants.UnlockChallenges_Coins)
			{
					GAHelper.LogEvent ("Unlock Missions - No Coins", "Tapped");
			}
			else
			{
					GAHelper.LogEvent ("Download Popup - Shown", "Tapped");

			}
		}
		else
		{
			P31Prefs.setBool("IsChallengesUnlocked", true);
			RALVENIXGameConstants.gameMode = GameMode.MISSIONS;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = true;
			GAHelper.LogEvent ("Select Chapter 3", "Tapped");
			StartCoroutine (LoadingScenes ());
		}

	}

	IEnumerator LoadingScenes()
	{
		// Loads LevelSelect_missions after 0.1 s of scaled time instead of in this frame.
		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene ("LevelSelect_missions");

	}

	public void OpenFreeDrive()
	{
		// While locked, only an event is logged. The coin comparison is strict, so a balance equal
		// to UnlockFreeDrive_Coins falls into the else branch.
		if (!P31Prefs.getBool ("IsFreeDriveUnlocked")) {

			GAHelper.LogEvent ("Unlock Free Drive", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString ());

			if (ScoreManager.GetCoinBalance () > RALVENIXGameConstants.UnlockFreeDrive_Coins) {

			} else {

			}
		} else {
			P31Prefs.setBool ("IsFreeDriveUnlocked", true);

			// Loading is added first; the coroutine, started by its string name, then replaces the
			// scenes 0.1 s later.
			Application.LoadLevelAdditive ("Loading");
			print ("added loading scene");
			RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
			StartCoroutine ("StartSceneCo", "Level_free");

			GAHelper.LogEvent ("Select Chapter 2", "Tapped");
		}
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so the roll is 0 or 1, giving an even
	/// split between the two road scenes. The single-mode load replaces every loaded scene, Loading
	/// included, and levelno is then added on top. Example: a roll of 1 with "Level_free" gives
	/// roadsigns_dusk plus Level_free.
	/// </summary>
	IEnumerator StartSceneCo(string levelno)
	{
		int tempRandomLevel = 0;
		tempRandomLevel = UnityEngine.Random.Range (0, 2);
		yield return new WaitForSeconds (0.1f);
		if (tempRandomLevel == 0) {
			SceneManager.LoadScene ("roadsigns");
		} else {
			SceneManager.LoadScene ("roadsigns_dusk");
		}
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	public void OpenStore()
	{
		GAHelper.LogEvent ("Open Store", "Source", "Chapter Select", 1);
		GAHelper.LogRichEvent ("Open Store");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "store", "source", "home_screen");
		RALVENIXGameConstants.gameState = GameStates.STORE;
        RALVENIXGameConstants.storeSource = "store";
		// Opened additively over this screen; storeSource records the entry point.
		SceneManager.LoadScene ("Store",LoadSceneMode.Additive);
	}

	public void Garage()
	{
		GAHelper.LogEvent ("Open Garage", "Source", "Mode Select Screen", 1);
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "garage", "source", "home_screen");
		RALVENIXGameConstants.gameState = GameStates.GARAGE;
		RALVENIXGameConstants.garageSource = "chapter_select";
		SceneManager.LoadScene ("Garage");
	}

    public void openAlsoPlay()
	{
        GAHelper.LogEvent ("Select Also Play", "Source", "Home Screen", 1);
    }

	public void OpenSettings()
	{
		GAHelper.LogEvent ("Open Settings", "Source", "Chapter Select", 1);
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "settings", "source", "home_screen");
		SceneManager.LoadScene ("Settings",LoadSceneMode.Additive);
	}

	public void BacktoIntro()
	{
		RALVENIXGameConstants.gameState = GameStates.INTRO;
		SceneManager.LoadScene ("Intro");
	}

	public void Request()
	{
		// Starts loading an IronSource interstitial; Show has an ad to display only after such a
		// load completes.
		IronSource.Agent.loadInterstitial ();
		print ("Request Interstitial");
	}
	//To show the loaded Ad
	public void Show()
	{
		IronSource.Agent.showInterstitial ();
		print ("Show Interstitial");
	}

	public void LaterUnlocked()
	{



	}
	public void ChallengeLaterUnlocked()
	{



	}



	public void UnlockNowUnlocked()
	{
		// Stores the balance minus the free-drive cost through P31Prefs and sets the unlock flag,
		// then calls PlayerPrefs.Save. The label is refreshed at once instead of waiting for
		// Update.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFreeDrive_Coins);
		P31Prefs.setBool("IsFreeDriveUnlocked", true);
		PlayerPrefs.Save ();
		GAHelper.LogEvent("Download Popup - Later", "When", "Step -1", 1);
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();



	}

	public void ChallengeUnlockedNowUnlocked()
	{
		// Same pattern as UnlockNowUnlocked, using the challenges cost and the
		// IsChallengesUnlocked flag that OpenMission checks.
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockChallenges_Coins);
		P31Prefs.setBool("IsChallengesUnlocked", true);
		PlayerPrefs.Save ();
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
		GAHelper.LogEvent("Unlock Challenges ", RALVENIXGameConstants.GetCurrentChapterName()+"-"+RALVENIXGameConstants.GetLastUnlockedLevel().ToString(), RALVENIXGameConstants.UnlockChallenges_Coins.ToString(), 1);
		GAHelper.LogEvent("Download Popup - Unlock Now", "Tapped");
    }



    public void LaterLocked()
	{


	}
	public void ChallegneLaterLocked()
	{


	}
	/// <summary>
	/// Both store handlers simply delegate to OpenStore.
	/// </summary>
	public void StoreLocked()
	{
		OpenStore ();
	}
	public void ChallengeStoreLocked()
	{
		OpenStore ();
	}
	public void LaterCongrats()
	{


	}

	public void ChallengeLaterCongrats()
	{


		GAHelper.LogEvent("Download Popup - Later", "When", "Step - 2", 1);
	}

	public void DriveNowCongrats()
	{
		// Repeats the loading path of OpenFreeDrive's unlocked branch: Loading is added, then
		// StartSceneCo picks a road scene and adds Level_free.
		Application.LoadLevelAdditive("Loading");
		print ("added loading scene");
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		StartCoroutine ("StartSceneCo", "Level_free");

		GAHelper.LogEvent ("Select Chapter 2", "Tapped");
	}

	public void ChallengeDriveNowCongrats()
	{
		GAHelper.LogEvent("Download Popup - Drive Now", "Tapped");

		// Sets the same mode and state as OpenMission's unlocked branch but loads the scene
		// immediately, without the 0.1 s delay.
		RALVENIXGameConstants.gameMode = GameMode.MISSIONS;
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = true;
		GAHelper.LogEvent ("Select Chapter 3", "Tapped");

		SceneManager.LoadScene ("LevelSelect_missions");


	}

	public void OnGameCenter()
	{
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "achievements", "source", "home_screen");

		// Offline, a popup event is raised. Online but unauthenticated, this only authenticates,
		// so the achievements appear on a later tap.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (!GameServicesHelper.isAuthenticated())
			{
				GameServicesHelper.authenticate();
			}
			else{
				GameServicesHelper.showAchievements();
			}
		}else{
			EventManager.PopupEvent.Invoke(true,"NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}

	}
}

/*
 * Drives the chapter menu through its public and private button handlers and checks which scene
 * each button opens and what progress it stores, reading the results from PlayerPrefs, the game's
 * static constants and the loaded scenes. Every test builds the menu with Screen, which creates
 * the car catalogue and a hidden message popup before loading the ChapterSelect scene, so the
 * menu's first frame finds both. GameTest resets the engine and the game's statics, and this
 * class's constructor also empties the permission and achievement-screen records.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterSelectTests : GameTest
{
	/// <summary>
	/// Starts each test with no permission granted and no Play Games screen shown, which the
	/// checkSelfPermission and shownScreens assertions below depend on.
	/// </summary>
	public ChapterSelectTests () { EtceteraAndroid.grantedPermissions.Clear (); PlayGameServices.shownScreens.Clear (); }


	// The chapter menu with the persistent services it reads (the car catalogue, the message popup).
	static ChapterSelect Screen ()
	{
		Placeholders.Build<CarDynamicData> ();
		// The popup starts hidden so that a later activeSelf check shows the menu opened it.
		Placeholders.Build<PopupScript> ().popupPanel.SetActive (false);
		Load ("ChapterSelect");
		ChapterSelect s = Build<ChapterSelect> ();
		// One frame runs the menu's start-up, which reads the coins, picks a car, marks the
		// permission request and may leave for free drive.
		StandIn.Step ();
		return s;
	}

	[Fact]
	public void TheScreenShowsCoinsAndChoosesTheFirstCarOnce ()
	{
		// Preset values that start-up should read or overwrite: a balance to show, a chosen
		// character, a nonzero car index that must come back as 0, and a zero time scale it must
		// set back to 1.
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 1234);
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Navya";
		RALVENIXGameConstants.Last_Current_Index = 5;
		Time.timeScale = 0;
		ChapterSelect s = Screen ();
		Assert.Equal ("1234", s.coinBalance.text);
		Assert.Equal ("Suzuki_Maruti_800_1986", PlayerPrefs.GetString ("CurrentCar"));
		Assert.Equal (0, RALVENIXGameConstants.Last_Current_Index);
		Assert.Equal ("Navya_happy", s.CharacterImginPermission.sprite.name);
		Assert.Equal (1, Time.timeScale);
		// Spending 234 of the 1234 coins leaves 1000, and the label shows it after the next frame,
		// so the menu refreshes the balance while it is shown.
		ScoreManager.UpdateCoinBalance (-234);
		StandIn.Step ();
		Assert.Equal ("1000", s.coinBalance.text);
		Assert.Empty (StandIn.Exceptions);
		// With a car already stored, a second menu keeps it, so the first car is chosen only when
		// none is stored.
		PlayerPrefs.SetString ("CurrentCar", "Lamborghini");
		Screen ();
		Assert.Equal ("Lamborghini", PlayerPrefs.GetString ("CurrentCar"));
	}

	/// <summary>
	/// A null key marks the academy, which opens straight away; each other mode first opens the
	/// lock popup over the menu, then its own level select once its unlock flag is 1.
	/// </summary>
	[Theory]
	[InlineData ("OpenChapter", null, GameMode.ACADEMY, "LevelSelect")]
	[InlineData ("OpenNightLevels", RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData ("OpenMissionLevels", RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData ("OpenFreeDriveMode", RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, GameMode.FREEDRIVE, "LevelSelect_FreeDrive")]
	public void ChapterButtonsOpenTheirLevelSelectWhenUnlockedElseTheLockPopup (string button, string key, GameMode mode, string scene)
	{
		ChapterSelect s = Screen ();
		if (key != null) {
			Call (s, button);
			StandIn.Step ();
			// The lock popup loads additively, so the menu stays the first loaded scene, and the
			// mode is already set before the player unlocks it.
			Assert.Equal (new[] { "ChapterSelect", "ChapterLockUnlock" }, LoadedScenes);
			Assert.Equal (mode, RALVENIXGameConstants.gameMode);
			PlayerPrefs.SetInt (key, 1);
		}
		Call (s, button);
		StandIn.Step ();
		// Once unlocked, the level select replaces every loaded scene.
		Assert.Equal (new[] { scene }, LoadedScenes);
		Assert.Equal (mode, RALVENIXGameConstants.gameMode);
		Assert.Equal (GameStates.LEVEL_SELECT, RALVENIXGameConstants.gameState);
	}

	/// <summary>
	/// XP thresholds as the rows show them: 5 unlocks night, 8 challenges and 10 free drive, and 4
	/// unlocks nothing; for example 8 XP stores 1, 1 and 0.
	/// </summary>
	[Theory]
	[InlineData (4, 0, 0, 0)]
	[InlineData (5, 1, 0, 0)]
	[InlineData (8, 1, 1, 0)]
	[InlineData (10, 1, 1, 1)]
	public void ChapterButtonsUnlockTheModesTheXPHasReached (int xp, int night, int challenges, int freeDrive)
	{
		RALVENIXGameConstants.totalXPCount = xp;
		// OpenChapter stores the unlock flag of every mode whose threshold the XP reaches.
		Screen ().OpenChapter ();
		Assert.Equal (night, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED));
		Assert.Equal (challenges, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED));
		Assert.Equal (freeDrive, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED));
	}

	[Fact]
	public void ComingBackFromTheFreeDriveGarageReturnsToFreeDriveOnce ()
	{
		// Enough XP for free drive, so the menu can go straight back to its level select.
		RALVENIXGameConstants.totalXPCount = 10;
		RALVENIXGameConstants.GarageFromFreeDrive = true;
		Screen ();
		// The flag is cleared on use, so a later visit to the menu does not bounce back again.
		Assert.False (RALVENIXGameConstants.GarageFromFreeDrive);
		Assert.Equal ("LevelSelect_FreeDrive", ActiveScene);
	}

	/// <summary>
	/// Store, its locked variant and Settings open over the menu; Garage and Intro replace it.
	/// </summary>
	[Theory]
	[InlineData ("OpenStore", "Store", true)]
	[InlineData ("StoreLocked", "Store", true)]
	[InlineData ("OpenSettings", "Settings", true)]
	[InlineData ("Garage", "Garage", false)]
	[InlineData ("BacktoIntro", "Intro", false)]
	public void MenuButtonsOpenTheirScreens (string button, string scene, bool additive)
	{
		Call (Screen (), button);
		StandIn.Step ();
		Assert.Equal (additive ? new[] { "ChapterSelect", scene } : new[] { scene }, LoadedScenes);
	}

	[Fact]
	public void AchievementsSignInFirstThenShowAndOfflineShowTheNoInternetPopup ()
	{
		ChapterSelect s = Screen ();
		// The first press only signs in; the achievements screen is shown from the second press
		// onward.
		s.OnGameCenter ();
		Assert.True (PlayGameServices.isSignedIn ());
		Assert.Empty (PlayGameServices.shownScreens);
		s.OnGameCenter ();
		Assert.Equal ("achievements", Assert.Single (PlayGameServices.shownScreens));
		// Offline, no further screen is shown and the message popup opens with its no-internet
		// title instead.
		StandIn.Reachability = NetworkReachability.NotReachable;
		s.OnGameCenter ();
		Assert.Single (PlayGameServices.shownScreens);
		Assert.True (PopupScript.instance.popupPanel.activeSelf);
		Assert.Equal ("NO INTERNET CONNECTION", PopupScript.instance.titleText.text);
	}

	[Fact]
	public void ThePermissionRequestAsksAfterHalfASecondAndOpensTheAcademy ()
	{
		ChapterSelect s = Screen ();
		// Building the menu is enough to mark the permission request as asked, both in the static
		// and under LocationPermissionAsked.
		Assert.True (ChapterSelect.HasAskedForPermission);
		Assert.Equal (1, PlayerPrefs.GetInt ("LocationPermissionAsked"));
		s.RequestPermission ();
		// 0.4 s is short of the half-second delay, so audio is not yet granted; the next 0.2 s
		// passes it.
		StandIn.Run (0.4f);
		Assert.False (EtceteraAndroid.checkSelfPermission ("android.permission.RECORD_AUDIO"));
		StandIn.Run (0.2f);
		Assert.True (EtceteraAndroid.checkSelfPermission ("android.permission.ACCESS_COARSE_LOCATION"));
		Assert.True (EtceteraAndroid.checkSelfPermission ("android.permission.RECORD_AUDIO"));
		// After granting, the academy's level select is opened.
		Assert.Equal ("LevelSelect", ActiveScene);
	}

	[Fact]
	public void OlderHandlersUnlockWithCoinsAndDriveFreeDriveAndChallenges ()
	{
		// After both coin unlocks 2000 coins are left, so together they cost 18000.
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 20000);
		ChapterSelect s = Screen ();
		// While still locked, OpenMission and OpenFreeDrive load nothing, even after 0.2 s.
		s.OpenMission ();
		s.OpenFreeDrive ();
		StandIn.Run (0.2f);
		Assert.Equal (new[] { "ChapterSelect" }, LoadedScenes);
		s.UnlockNowUnlocked ();
		s.ChallengeUnlockedNowUnlocked ();
		Assert.Equal ("2000", s.coinBalance.text);
		Assert.True (P31Prefs.getBool ("IsFreeDriveUnlocked"));
		Assert.True (P31Prefs.getBool ("IsChallengesUnlocked"));
		s.OpenFreeDrive ();
		StandIn.Step ();
		// Loading opens first over the menu; about 0.12 s later a road scene is active with
		// Level_free as the second loaded scene.
		Assert.Equal (new[] { "ChapterSelect", "Loading" }, LoadedScenes);
		StandIn.Run (0.12f);
		Assert.Contains (ActiveScene, new[] { "roadsigns", "roadsigns_dusk" });
		Assert.Equal ("Level_free", LoadedScenes [1]);
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
	}

	[Theory]
	[InlineData ("DriveNowCongrats", "roadsigns,Level_free")]
	[InlineData ("OpenMission", "LevelSelect_missions")]
	[InlineData ("ChallengeDriveNowCongrats", "LevelSelect_missions")]
	public void OlderDriveButtonsOpenTheirScenes (string button, string scenes)
	{
		// Challenges are unlocked through P31Prefs, the flag these handlers read, so OpenMission
		// goes through here while it loaded nothing in the test above.
		P31Prefs.setBool ("IsChallengesUnlocked", true);
		Call (Screen (), button);
		StandIn.Run (0.14f);
		// Free drive's road is the day or the dusk one at random.
		Assert.Equal (scenes.Split (','), LoadedScenes.Select (n => n.Replace ("_dusk", "")));
	}

	[Fact]
	public void BuyCoinsOnTheLockPopupOpensTheStoreAndClosesThePopup ()
	{
		// Builds the popup's behaviour as soon as its scene loads, so ChapterLockUnlock.instance
		// exists two frames later.
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "ChapterLockUnlock") Build<ChapterLockUnlock> (); };
		Screen ().OpenNightLevels ();
		StandIn.Frames (2);
		ChapterLockUnlock.instance.BuyCoins ();
		StandIn.Step ();
		Assert.Equal (new[] { "ChapterSelect", "Store" }, LoadedScenes);
		// BuyCoins removes the popup's scene and opens the store over the menu.
		Assert.Null (Object.FindObjectOfType<ChapterLockUnlock> ());
		Assert.Equal (GameStates.STORE, RALVENIXGameConstants.gameState);
	}
}

/*
 * Drives the game's scenes the way a player would and checks what each screen shows or saves. The
 * helpers build on one another: Started installs the program and loads Intro, Lesson adds the road
 * scene and a level, and Garage loads the garage. StandIn.Frames, Step and Run then advance frames
 * or game time so that Start methods and coroutines run before the asserts. Tests read results
 * back from found objects, PlayerPrefs, static constants and StandIn's record of exceptions.
 * Reachability is set before the code that reads it runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void StartReachesThePrivacyPopup ()
	{
		// Offline is set first, before Install or any scene can read reachability.
		StandIn.Reachability = NetworkReachability.NotReachable;
		Program.Install ();
		SceneManager.LoadScene (0);
		StandIn.Step ();
		Assert.Equal ("Intro", ActiveScene);
		Intro intro = Object.FindObjectOfType<Intro> ();
		// The popup is hidden by hand, so the later assert shows that the intro itself reopened it
		// within the five seconds run below.
		intro.RALVENIXPermisssionPopup.SetActive (false);
		StandIn.Run (5);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.NotNull (Object.FindObjectOfType<PopupScript> ());
	}

	// ---- A lesson and its end screens as the player builds them

	/// <summary>The player started: the first scene with its persistent services.</summary>
	static void Started ()
	{
		// Install comes before the first load, so the persistent services already exist when
		// Intro's scripts start.
		Program.Install ();
		Load ("Intro");
	}

	/// <summary>A lesson as LevelSelect starts it: the road scene, then the level added over it.</summary>
	static GameManager Lesson ()
	{
		Started ();
		Load ("roadsigns");
		// Loaded additively, so roadsigns stays loaded beneath the level. Two frames then pass
		// before the static GameManager.gameManager is read.
		SceneManager.LoadScene ("Level_1_3", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return GameManager.gameManager;
	}

	/// <summary>
	/// Found by name on every access rather than cached, so it always refers to the car in the
	/// currently loaded lesson.
	/// </summary>
	static GameObject PlayerCar { get { return GameObject.Find ("PlayerCar"); } }

	[Fact]
	public void TheLevelReadsThePlayersCarSpeedAndItsCameraFollowsIt ()
	{
		GameManager gm = Lesson ();
		PlayerCar.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 10);
		// 10 along z is expected to read as 36 (10 × 3.6), compared to two decimal places.
		Assert.Equal (36f, gm.myCar.speed, 2);
		Assert.Same (PlayerCar.transform, Camera.main.GetComponent<CarCameras> ().target);
	}

	[Fact]
	public void AZoneInTheLevelChargesThePlayersCar ()
	{
		GameManager gm = Lesson ();
		PlayerCar.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 20);
		// The car is already moving at 20 when the zone is built. One step lets the zone start
		// before OnTriggerStay is sent with the car's child collider.
		SpeedLimits zone = Placeholders.Build<SpeedLimits> ();
		StandIn.Step ();
		StandIn.Trigger (zone.gameObject, "OnTriggerStay", PlayerCar.GetComponentInChildren<Collider> ());
		// Exactly one point of damage is expected to be taken from maxDamage.
		Assert.Equal (gm.maxDamage - 1, gm.currentDamage);
	}

	[Fact]
	public void StartOnTheTutorialStartsTheLevelCamera ()
	{
		Lesson ();
		Object.FindObjectOfType<InGameHUD> ().StartGame ();
		Assert.Empty (StandIn.Exceptions);
		Assert.True (Camera.main.GetComponent<CarCameras> ().startUpdatingCamera);
	}

	[Fact]
	public void PauseOpensOverTheLevelAndCloses ()
	{
		Lesson ();
		SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
		StandIn.Frames (2);
		Pause pause = Object.FindObjectOfType<Pause> ();
		// Level_1_3 is expected to show as "Level 3" on the pause screen.
		Assert.Equal ("Level 3", pause.levelName.text);
		pause.Resume ();
		StandIn.Step ();
		Assert.False (Loaded ("Pause"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ALostLevelShowsGameOverWithAllItsTexts ()
	{
		// Zero remaining damage is the loss. Three seconds are enough time for GameOver to come
		// up.
		Lesson ().currentDamage = 0;
		StandIn.Run (3);
		GameOver screen = Object.FindObjectOfType<GameOver> ();
		Assert.Equal ("OOPS! YOU CRASHED!", screen.LevelStatusText.text);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AWonLessonShowsItsWinPanelAndStaysWonForTheEndScreen ()
	{
		Lesson ().LevelWon ();
		StandIn.Frames (2);
		Assert.True (Object.FindObjectOfType<LevelEnd> ().winScreen.activeSelf);
		// Three more seconds move on to InterimScreen, and Level_win_lose must still read true
		// there.
		StandIn.Run (3);
		Assert.Equal ("InterimScreen", ActiveScene);
		Assert.True (RALVENIXGameConstants.Level_win_lose);
	}

	[Fact]
	public void AnEndedLevelShowsItsPanelWhoseBackKeyOpensTheGarage ()
	{
		Lesson ().currentDamage = 0;
		StandIn.Frames (2);
		Assert.True (UIManager.ui.levelEndPanel.activeSelf && Object.FindObjectOfType<LevelEnd> ().loseScreen.activeSelf);
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		// Escape on the lose panel must leave exactly Intro and Garage loaded.
		Assert.Equal (new[] { "Intro", "Garage" }, LoadedScenes);
	}

	/// <summary>The garage added over scene 0 shows the car on its own camera's turntable.</summary>
	static void AssertTheGarageShowsTheCar ()
	{
		StandIn.Frames (3);
		Assert.Equal (new[] { "Intro", "Garage" }, LoadedScenes);
		// The visible car's parent must be the same transform the orbit camera holds as
		// garageBaseObject.
		Assert.Same (Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject, Object.FindObjectOfType<BaseGarage> ().CurrentVisibleCar.transform.parent);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void HomeOnTheLevelEndPanelShowsTheCarInTheGarage ()
	{
		Lesson ().LevelWon ();
		StandIn.Frames (2);
		Object.FindObjectOfType<LevelEnd> ().Home ();
		AssertTheGarageShowsTheCar ();
	}

	[Fact]
	public void HomeOnTheCarUnlockPopupOverGameOverShowsTheCarInTheGarage ()
	{
		// The coin balance is set before the loss, so the GameOver screen is followed by the
		// CarUnlocked scene that the next assert expects.
		Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 1500);
		Lesson ().currentDamage = 0;
		StandIn.Run (3);
		Assert.Equal (new[] { "GameOver", "CarUnlocked" }, LoadedScenes);
		NewCarUnlocked.instance.Home ();
		AssertTheGarageShowsTheCar ();
	}

	[Fact]
	public void AnOfflineReviveTapIsNoRevive ()
	{
		Lesson ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		UIManager.ui.ReviveByVideo ();
		// With no network, the revive tap must leave GA_ReviveUsed false.
		Assert.False (RALVENIXAdHelper.GA_ReviveUsed);
	}

	[Fact]
	public void AGreyedGiftBoxIsNotPressed ()
	{
		Started ();
		// The RewardButton is built before Rewards loads, on top of Intro.
		Build<RewardButton> ();
		SceneManager.LoadScene ("Rewards", LoadSceneMode.Additive);
		StandIn.Frames (2);
		int before = ScoreManager.GetCoinBalance ();
		Program.Press ("OpenBox");
		int paid = ScoreManager.GetCoinBalance ();
		// The first press must pay out. After the panel closes, the box button is greyed, and a
		// second press must leave the balance unchanged.
		Assert.True (paid > before);
		RewardInterface.instance.CloseCoinsWonPanel ();
		Assert.False (RewardInterface.instance.BoxesPanel.GetComponentInChildren<RewardBox> ().BoxButton.interactable);
		Program.Press ("OpenBox");
		Assert.Equal (paid, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void SeamlessLevelManagersLoadTheTunnelAndTheRoadOnce ()
	{
		Program.Install ();
		Load ("roadsigns");
		// A bare box collider tagged Car is all the zones' OnTriggerEnter is given.
		Collider car = new GameObject ("Collider") { tag = "Car" }.AddComponent<BoxCollider> ();
		// Three zones are triggered in turn. Each zone gets two frames to start and two frames to
		// act.
		for (int i = 0; i < 3; i++) {
			SeamlessLevelManager zone = Placeholders.Build<SeamlessLevelManager> (null, z => z.createRoadSigns = true);
			StandIn.Frames (2);
			StandIn.Trigger (zone.gameObject, "OnTriggerEnter", car);
			StandIn.Frames (2);
		}
		// Despite three triggers, HS_TunnelPart must appear only once, next to roadsigns.
		Assert.Equal (new[] { "roadsigns", "HS_TunnelPart" }, LoadedScenes);
	}

	/// <summary>The garage after the first scene's services, as the player reaches it.</summary>
	static BaseGarage Garage ()
	{
		Started ();
		Load ("Garage");
		StandIn.Frames (3);
		return Object.FindObjectOfType<BaseGarage> ();
	}

	[Fact]
	public void DriveInTheGarageSavesTheShownCar ()
	{
		BaseGarage g = Garage ();
		g.SelectCar ();
		Assert.Equal (g.CurrentVisibleCar.GetComponent<Cars> ().carName, PlayerPrefs.GetString ("CurrentCar"));
		// Guards against both sides being empty, which would let the equality pass trivially.
		Assert.NotEqual ("", PlayerPrefs.GetString ("CurrentCar"));
	}

	[Fact]
	public void AColourUnlockIsSavedForTheShownCar ()
	{
		BaseGarage g = Garage ();
		g.WatchVideoToUnlockColor (2);
		// The saved key is the car's name, then KEY_ISCOLORUNLOCKED, then the colour index passed
		// in, here 2.
		Assert.True (Prime31.P31Prefs.getBool (g.CurrentVisibleCar.GetComponent<Cars> ().carName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
	}

	[Fact]
	public void TheScenesTheScriptsLoadAreInTheSceneList ()
	{
		// Scene loads by name or index resolve against the list Program.SceneList returns.
		SceneManager.BuildScenes = Program.SceneList ();
		Build<LevelSelect> ().OpenFreeDrive (5);
		Build<SeamlessLevelManager> ();
		StandIn.Frames (2);
		// Index 140 must exist in that list. The assert reads its name back from the same list.
		Application.LoadLevelAdditive (140);
		StandIn.Step ();
		Assert.Equal (new[] { "LevelSelect_snow", "HS_TunnelPart", SceneManager.BuildScenes [140] }, LoadedScenes);
	}

	[Fact]
	public void AModeUnlockedBeforeQuitIsStillUnlockedAfterARestart ()
	{
		StandIn.Reachability = NetworkReachability.NotReachable;
		// Program.Main reads this script from the console: each line waits a number of seconds or
		// presses a named button, and quit ends the run.
		System.Console.SetIn (new StringReader ("wait 5\npress RequestPermission\npress SelectCharacter 1\nwait 1\npress OpenNightLevels\nwait 1\npress UnlockChapter\nquit\n"));
		Program.Main (null);
		// The test calls StandIn.Reset with dataPath and then expects the night-mode unlock still
		// to be stored.
		StandIn.Reset (dataPath);
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED));
	}
}

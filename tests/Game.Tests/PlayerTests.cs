using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void StartReachesThePrivacyPopup ()
	{
		StandIn.Reachability = NetworkReachability.NotReachable;
		Program.Install ();
		SceneManager.LoadScene (0);
		StandIn.Step ();
		Assert.Equal ("Intro", ActiveScene);
		Intro intro = Object.FindObjectOfType<Intro> ();
		intro.RALVENIXPermisssionPopup.SetActive (false);
		StandIn.Run (5);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.NotNull (Object.FindObjectOfType<PopupScript> ());
	}

	// ---- A lesson and its end screens as the player builds them

	/// <summary>The player started: the first scene with its persistent services.</summary>
	static void Started ()
	{
		Program.Install ();
		Load ("Intro");
	}

	/// <summary>A lesson as LevelSelect starts it: the road scene, then the level added over it.</summary>
	static GameManager Lesson ()
	{
		Started ();
		Load ("roadsigns");
		SceneManager.LoadScene ("Level_1_3", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return GameManager.gameManager;
	}

	static GameObject PlayerCar { get { return GameObject.Find ("PlayerCar"); } }

	[Fact]
	public void TheLevelReadsThePlayersCarSpeedAndItsCameraFollowsIt ()
	{
		GameManager gm = Lesson ();
		PlayerCar.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 10);
		Assert.Equal (36f, gm.myCar.speed, 2);
		Assert.Same (PlayerCar.transform, Camera.main.GetComponent<CarCameras> ().target);
	}

	[Fact]
	public void AZoneInTheLevelChargesThePlayersCar ()
	{
		GameManager gm = Lesson ();
		PlayerCar.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 20);
		SpeedLimits zone = Placeholders.Build<SpeedLimits> ();
		StandIn.Step ();
		StandIn.Trigger (zone.gameObject, "OnTriggerStay", PlayerCar.GetComponentInChildren<Collider> ());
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
		Assert.Equal ("Level 3", pause.levelName.text);
		pause.Resume ();
		StandIn.Step ();
		Assert.False (Loaded ("Pause"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ALostLevelShowsGameOverWithAllItsTexts ()
	{
		Lesson ().currentDamage = 0;
		StandIn.Run (3);
		GameOver screen = Object.FindObjectOfType<GameOver> ();
		Assert.Equal ("OOPS! YOU CRASHED!", screen.LevelStatusText.text);
		Assert.Empty (StandIn.Exceptions);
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
		Assert.NotEqual ("", PlayerPrefs.GetString ("CurrentCar"));
	}

	[Fact]
	public void AColourUnlockIsSavedForTheShownCar ()
	{
		BaseGarage g = Garage ();
		g.WatchVideoToUnlockColor (2);
		Assert.True (Prime31.P31Prefs.getBool (g.CurrentVisibleCar.GetComponent<Cars> ().carName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
	}

	[Fact]
	public void TheScenesTheScriptsLoadAreInTheSceneList ()
	{
		SceneManager.BuildScenes = Program.SceneList ();
		Build<LevelSelect> ().OpenFreeDrive (5);
		Build<SeamlessLevelManager> ();
		StandIn.Frames (2);
		Application.LoadLevelAdditive (140);
		StandIn.Step ();
		Assert.Equal (new[] { "LevelSelect_snow", "HS_TunnelPart", SceneManager.BuildScenes [140] }, LoadedScenes);
	}

	[Fact]
	public void AModeUnlockedBeforeQuitIsStillUnlockedAfterARestart ()
	{
		StandIn.Reachability = NetworkReachability.NotReachable;
		System.Console.SetIn (new StringReader ("wait 5\npress RequestPermission\npress SelectCharacter 1\nwait 1\npress OpenNightLevels\nwait 1\npress UnlockChapter\nquit\n"));
		Program.Main (null);
		StandIn.Reset (dataPath);
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED));
	}
}

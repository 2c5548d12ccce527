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

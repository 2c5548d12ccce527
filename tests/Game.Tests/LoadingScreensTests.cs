/*
 * Covers the scene-loading helpers: a delayed additive load, Loader's hop through Loading, a
 * spinning icon, the loading percentage text, LoadingScene's failure popup and its timed removal,
 * and the Loading component. Scenes load empty, so several tests hook SceneManager.sceneLoaded to
 * build the component when its scene arrives. Tests then advance frames or seconds and read the
 * active scene.
 */
using Prime31;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingScreensTests : GameTest
{
	[Fact]
	public void SceneloadingdelayedLoadsItsNextSceneAdditivelyAfterSixTenths ()
	{
		Sceneloadingdelayed s = Build<Sceneloadingdelayed> ();
		s.NextScenename = "cityday";
		StandIn.Run (0.5f);
		// Nothing is loaded at 0.5 seconds; by 0.7 the scene is loaded additively beside the first
		// one.
		Assert.Null (SceneManager.GetSceneByName ("cityday").name);
		StandIn.Run (0.2f);
		Assert.True (SceneManager.GetSceneByName ("cityday").isLoaded);
		Assert.Equal (2, SceneManager.sceneCount);
	}

	[Fact]
	public void LoaderGoesThroughLoadingToTheNamedScene ()
	{
		// Loading arrives empty, so the hook builds Loader in it. Loader then moves on to Garage
		// within three frames.
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Loading") Placeholders.Build<Loader> (); };
		Loader.LoadLevel ("Garage");
		StandIn.Step ();
		Assert.Equal ("Loading", ActiveScene);
		StandIn.Frames (3);
		Assert.Equal ("Garage", ActiveScene);
	}

	[Fact]
	public void RotateObjectTurnsBySpinSpeedPerSecond ()
	{
		RotateObject r = Build<RotateObject> ();
		StandIn.Run (1);
		// After one second the object has turned 30 degrees about z, compared to one decimal
		// place.
		Assert.Equal (30f, r.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void LoadingTipsCountsUpToOneHundred ()
	{
		LoadingTips tips = Build<LoadingTips> ();
		StandIn.Step ();
		string first = tips.loadingPercentage.text;
		Assert.StartsWith ("LOADING...", first);
		// The text starts with "LOADING..." and has reached 100% by ten seconds.
		StandIn.Run (10);
		Assert.Equal ("LOADING...100%", tips.loadingPercentage.text);
	}
}

public class LoadingSceneTests : GameTest
{
	// The build's scenes: a level whose scene is not among them can't be loaded.
	static void Build ()
	{
		// Level_1_7 is not among these build scenes, so starting it makes LoadingScene fail and
		// show its popup. The popup is built hidden first.
		SceneManager.BuildScenes.AddRange (new[] { "Intro", "ChapterSelect", "LevelSelect", "Loading", "roadsigns", "roadsigns_dusk", "Level_1_1" });
		Placeholders.Build<PopupScript> ().popupPanel.SetActive (false);
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Loading") Placeholders.Build<LoadingScene> (); };
		Load ("LevelSelect");
		Placeholders.Build<LevelSelect> ().StartLevel ("Level_1_7");
		StandIn.Run (0.2f);
	}

	[Fact]
	public void ASceneThatCantBeLoadedBringsUpThePopupAndNotNowGoesToChapterSelect ()
	{
		Build ();
		Assert.Equal ("OOPS! WE ARE STUCK IN TRAFFIC", PopupScript.instance.titleText.text);
		Assert.True (PopupScript.instance.popupPanel.activeSelf);
		// "Not Now" goes to ChapterSelect without writing the bundle version key.
		EtceteraAndroidManager.clickAlertButton ("Not Now");
		StandIn.Frames (2);
		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.False (PlayerPrefs.HasKey ("assetBundleVersion"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ResetRaisesTheBundleVersionOnceAndGoesToChapterSelect ()
	{
		Build ();
		// Reset is clicked twice and the stored version ends at 2, so repeated clicks don't raise
		// it again.
		EtceteraAndroidManager.clickAlertButton ("Reset");
		EtceteraAndroidManager.clickAlertButton ("Reset");
		StandIn.Frames (2);
		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.Equal (2, PlayerPrefs.GetInt ("assetBundleVersion"));
	}

	[Fact]
	public void TheOverlayGoesThreeSecondsAfterTheLevelLoadsAndStopsListening ()
	{
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Loading") Placeholders.Build<LoadingScene> (); };
		Placeholders.Build<PopupScript> ().popupPanel.SetActive (false);
		SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
		StandIn.Step ();
		Load ("roadsigns");
		// The overlay is still there at 2.9 seconds after the road loads and gone by 3.1. A later
		// failing load of Level_1_9 then leaves the popup closed.
		StandIn.Run (2.9f);
		Assert.NotNull (Object.FindObjectOfType<LoadingScene> ());
		StandIn.Run (0.2f);
		Assert.Null (Object.FindObjectOfType<LoadingScene> ());
		SceneManager.BuildScenes.Add ("roadsigns");
		SceneManager.LoadScene ("Level_1_9", LoadSceneMode.Additive);
		Assert.False (PopupScript.instance.popupPanel.activeSelf);
	}

	[Fact]
	public void LoadingShowsItsChildrenWhileTheSceneLoadsAndStaysAcrossLoads ()
	{
		// LoadLevelWithPercentage shows the percent child from "0" and hides it once Garage is
		// active. The component survives the load, and a second one built afterwards is removed,
		// leaving one.
		Loading loading = Placeholders.Build<Loading> ();
		GameObject percent = loading.loadingPercent.gameObject;
		percent.SetActive (false);
		loading.LoadLevelWithPercentage ("Garage");
		Assert.True (percent.activeSelf);
		Assert.Equal ("0", loading.loadingPercent.text);
		StandIn.Frames (2);
		Assert.Equal ("Garage", ActiveScene);
		Assert.False (percent.activeSelf);
		Assert.True (loading);
		Placeholders.Build<Loading> ();
		StandIn.Step ();
		Assert.Single (Object.FindObjectsOfType<Loading> ());
	}
}

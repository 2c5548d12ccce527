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
		Assert.Null (SceneManager.GetSceneByName ("cityday").name);
		StandIn.Run (0.2f);
		Assert.True (SceneManager.GetSceneByName ("cityday").isLoaded);
		Assert.Equal (2, SceneManager.sceneCount);
	}

	[Fact]
	public void LoaderGoesThroughLoadingToTheNamedScene ()
	{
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
		Assert.Equal (30f, r.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void LoadingTipsCountsUpToOneHundred ()
	{
		LoadingTips tips = Build<LoadingTips> ();
		StandIn.Step ();
		string first = tips.loadingPercentage.text;
		Assert.StartsWith ("LOADING...", first);
		StandIn.Run (10);
		Assert.Equal ("LOADING...100%", tips.loadingPercentage.text);
	}
}

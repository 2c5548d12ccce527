/*
 * Checks how the persistent LevelDataManager routes between scenes, along with a few small
 * helpers. Levels load over a road scene behind a Loading screen; the scene is chosen by game
 * mode, or by time of day in free drive. A second manager is removed so that instance stays the
 * first one. Manager builds the manager and then loads GameOver, which imitates a call from a
 * level's end screen. The tests advance frames or seconds with StandIn and then read the loaded
 * scenes and the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelDataTests : GameTest
{

	// The persistent LevelDataManager from the first scene, called from a level's end screen.
	static LevelDataManager Manager ()
	{
		// The manager is built before GameOver loads, so the later comparisons with
		// LevelDataManager.instance show that it survived that load.
		LevelDataManager m = Build<LevelDataManager> ();
		Load ("GameOver");
		return m;
	}

	[Theory]
	[InlineData (GameMode.ACADEMY, 4, "Level_1_4", "roadsigns")]
	[InlineData (GameMode.NIGHT, 4, "Night_1_4", "roadsigns_night")]
	[InlineData (GameMode.MISSIONS, 4, "Mission_1_4", null)]
	public void RestartLoadsTheLevelOverItsModesRoadBehindTheLoadingScreen (GameMode mode, int level, string scene, string road)
	{
		RALVENIXGameConstants.gameMode = mode;
		LevelDataManager m = Manager ();
		m.RestartLevel (level);
		StandIn.Step ();
		// One frame in, Loading sits over GameOver and the state is already GAME_PLAY; after 0.2
		// seconds exactly two scenes remain, the level and its road, with the road active.
		Assert.True (Loaded ("Loading") && Loaded ("GameOver"));
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
		StandIn.Run (0.2f);
		Assert.Equal (2, SceneManager.sceneCount);
		Assert.True (Loaded (scene));
		// Missions have no fixed road, so any of the three road scenes is accepted.
		if (road != null) Assert.Equal (road, ActiveScene);
		else Assert.Contains (ActiveScene, new[] { "roadsigns", "roadsigns_night", "roadsigns_dusk" });
		Assert.Same (m, LevelDataManager.instance);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (GameMode.ACADEMY, "Level_1_7")]
	[InlineData (GameMode.NIGHT, "Night_1_7")]
	[InlineData (GameMode.MISSIONS, "Mission_1_7")]
	public void NextLevelLoadsThatLevelOfTheMode (GameMode mode, string scene)
	{
		RALVENIXGameConstants.gameMode = mode;
		Manager ().LoadNextLevel (7);
		StandIn.Run (0.2f);
		Assert.True (Loaded (scene));
	}

	[Theory]
	[InlineData (RALVENIXGameConstants.FreeDriveMode.DAY, "roadsigns")]
	[InlineData (RALVENIXGameConstants.FreeDriveMode.DUSK, "roadsigns_dusk")]
	[InlineData (RALVENIXGameConstants.FreeDriveMode.NIGHT, "roadsigns_night")]
	public void FreeDriveLoadsTheOpenWorldOverTheRoadOfItsTime (RALVENIXGameConstants.FreeDriveMode time, string road)
	{
		RALVENIXGameConstants.gameMode = GameMode.FREEDRIVE;
		RALVENIXGameConstants.CurFreeDriveMode = time;
		// In free drive, Level_free loads over the road chosen by CurFreeDriveMode, whatever level
		// number is passed.
		Manager ().LoadNextLevel (3);
		StandIn.Step ();
		Assert.True (Loaded ("Loading"));
		StandIn.Run (0.2f);
		Assert.Equal (road, ActiveScene);
		Assert.True (Loaded ("Level_free"));
		Assert.Equal (2, SceneManager.sceneCount);
	}

	[Fact]
	public void StartNextLevelKeepsTheLevelOverItsRoad ()
	{
		// With only the day and dusk roads in the build list, either one is accepted as the active
		// scene.
		SceneManager.BuildScenes = new List<string> { "Intro", "GameOver", "roadsigns", "roadsigns_dusk", "Level_1_4" };
		Manager ().StartNextLevel (4);
		StandIn.Run (0.2f);
		Assert.Contains (ActiveScene, new[] { "roadsigns", "roadsigns_dusk" });
		Assert.True (Loaded ("Level_1_4"));
	}

	[Fact]
	public void ASecondManagerGoesAway ()
	{
		LevelDataManager m = Manager ();
		LevelDataManager copy = Build<LevelDataManager> ();
		StandIn.Step ();
		// The copy is gone within a frame; Unity's overloaded == reports a destroyed object as
		// null, which is why == is used instead of Assert.Null.
		Assert.True (copy == null);
		Assert.Same (m, LevelDataManager.instance);
	}

	[Fact]
	public void LevelsDataTestLogsEachLevelOfTheAsset ()
	{
		LevelsData data = ScriptableObject.CreateInstance<LevelsData> ();
		data.LevelsDataList = new List<LevelDataStruct> { new LevelDataStruct { levelId = 1, levelName = "Start the car" }, new LevelDataStruct { levelId = 2, levelName = "Stop sign" } };
		LevelsDataTest t = new GameObject ("LevelsDataTest").AddComponent<LevelsDataTest> ();
		t.levelsData = data;
		StandIn.Step ();
		// The log is filtered to lines containing "Level " and must show the id and then the name
		// for each entry, in list order.
		Assert.Equal (new[] { "[Log] Level Id : 1", "[Log] Level Name : Start the car", "[Log] Level Id : 2", "[Log] Level Name : Stop sign" }, StandIn.Log.Where (l => l.Contains ("Level ")));
	}

	[Fact]
	public void StopWatchLogsTheLoadTimeInSeconds ()
	{
		StopWatchSystem w = Build<StopWatchSystem> ();
		Assert.Same (w, StopWatchSystem.instance);
		w.StartWatch ();
		// Stopping straight after starting, with no frame in between, makes the logged load time
		// 0.
		w.StopWatch ();
		Assert.Equal ("[Log] LoadTime:0", StandIn.Log.Last ());
	}

	[Fact]
	public void ResetLevelReloadsTheSceneAfresh ()
	{
		SceneManager.BuildScenes = new List<string> { "Intro", "Level_1_3" };
		Load ("Level_1_3");
		ResetLevel reset = Build<ResetLevel> ();
		reset.Reset ();
		StandIn.Step ();
		Assert.Equal ("Level_1_3", ActiveScene);
		// Reset reloads the active scene: the load log shows Level_1_3 twice, and the ResetLevel
		// object from the old scene is gone.
		Assert.Equal (2, StandIn.Log.Count (l => l == "[Scene] loaded Level_1_3"));
		Assert.True (reset == null);
	}
}

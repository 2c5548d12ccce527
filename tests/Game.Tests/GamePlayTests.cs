/*
 * Checks GamePlay's back-key pause toggle and its end, retry and level-select transitions, reading
 * the outcome from the shared gameState and the active scene. Playing builds the screen with its
 * pause panel hidden and sets the state to GAME_PLAY before the first frame runs. Back presses
 * Escape and then runs one frame, so the screen's per-frame input check sees the key.
 */
using UnityEngine;
using Xunit;

public class GamePlayTests : ScreenTest
{
	static GamePlay Playing ()
	{
		GamePlay g = Make<GamePlay> (x => x.pauseScreenPanel.SetActive (false));
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		StandIn.Step ();
		return g;
	}

	static void Back () { StandIn.PressKey (KeyCode.Escape); StandIn.Step (); }

	[Fact]
	public void BackKeyPausesAndResumes ()
	{
		GamePlay g = Playing ();

		Back ();
		Assert.True (g.pauseScreenPanel.activeSelf);
		Assert.Equal (GameStates.GAME_PAUSE, RALVENIXGameConstants.gameState);

		Back ();
		Assert.False (g.pauseScreenPanel.activeSelf);
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void BackKeyDoesNothingOnceTheLevelIsOver ()
	{
		GamePlay g = Playing ();
		// Once the state has moved past play, Escape neither pauses nor changes the state.
		RALVENIXGameConstants.gameState = GameStates.GAME_WIN;

		Back ();

		Assert.False (g.pauseScreenPanel.activeSelf);
		Assert.Equal (GameStates.GAME_WIN, RALVENIXGameConstants.gameState);
	}

	[Theory]
	[InlineData ("GameOverWin", GameStates.GAME_WIN)]
	[InlineData ("GameOverLose", GameStates.GAME_LOSE)]
	public void WinAndLoseGoToGameOverWithTheResult (string end, GameStates state)
	{
		GamePlay g = Playing ();

		// Each end handler sets its result state and loads GameOver.
		Call (g, end);
		StandIn.Step ();

		Assert.Equal ("GameOver", ActiveScene);
		Assert.Equal (state, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void RetryReloadsThePlayAndBackPausesAgain ()
	{
		GamePlay g = Playing ();
		RALVENIXGameConstants.gameState = GameStates.GAME_LOSE;

		g.Retry ();
		StandIn.Step ();
		Assert.Equal ("GamePlay", ActiveScene);
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);

		// Reloading the scene needs a fresh screen; Back pausing it shows the retry left the state
		// ready for play.
		g = Make<GamePlay> (x => x.pauseScreenPanel.SetActive (false));
		StandIn.Step ();
		Back ();
		Assert.True (g.pauseScreenPanel.activeSelf);
	}

	[Theory]
	[InlineData (GameMode.ACADEMY, "LevelSelect")]
	[InlineData (GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData (GameMode.MISSIONS, "LevelSelect_Missions")]
	public void LevelSelectGoesToTheModesLevelSelect (GameMode mode, string scene)
	{
		// gameMode alone decides which level select is loaded.
		RALVENIXGameConstants.gameMode = mode;

		Playing ().OpenLevelSelect ();
		StandIn.Step ();

		Assert.Equal (scene, ActiveScene);
		Assert.Equal (GameStates.LEVEL_SELECT, RALVENIXGameConstants.gameState);
	}
}

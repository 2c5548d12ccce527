/*
 * Tests the end of a level. GameManager's result feeds the LevelEnd panel, and the panel's buttons
 * and back key route to the menu or to chapter select. ScoreManager keeps stars, unlocks and coins
 * separately for each game mode. PlayLevel loads a level from a build list in which each Level_1_N
 * sits at index N, builds UIManager and GameManager, then wins or sets damage to lose. Panel is
 * built afterwards so that its start-up reads the result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelEndTests : GameTest
{
	// Scene 0 the menu, then the garage, then levels at their own build indices (Level_1_45 is index 45).
	static readonly List<string> Scenes = new[] { "Intro", "Garage" }.Concat (Enumerable.Range (2, 60).Select (i => "Level_1_" + i)).Concat (new[] { "InterimScreen", "GameOver" }).ToList ();

	/// <summary>
	/// Kept so a test can change the manager after the level ends, for example by setting
	/// isFreeMode.
	/// </summary>
	GameManager gm;

	// GameConstants.constants is one object for the app's life; a fresh start has a fresh one.
	public LevelEndTests () { GameConstants.constants = new GameConstants (); }

	// A level scene with its GameManager and UIManager, played to its end.
	void PlayLevel (string scene, bool won, int number = 4, int next = 5, int reward = 0, int rulesBroken = 0)
	{
		SceneManager.BuildScenes = Scenes;
		Load (scene);
		Build<UIManager> ();
		gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.thisLevelNumber = number; gm.nextLevelNumber = next; gm.levelRewardCoins = reward;
		// One frame lets GameManager and UIManager start before the result is set.
		StandIn.Step ();
		// The broken-rule count is set before the win; in the score test, one broken rule gives 2
		// stars.
		GameConstants.signaldemage = rulesBroken;
		// A loss is produced only by setting currentDamage to 0 and stepping a frame.
		if (won) gm.LevelWon (); else gm.currentDamage = 0;
		StandIn.Step ();
	}

	// The level-end panel as the level's UI holds it: both result screens closed until it starts.
	static LevelEnd Panel ()
	{
		LevelEnd panel = Build<LevelEnd> ();
		panel.winScreen.SetActive (false);
		panel.loseScreen.SetActive (false);
		StandIn.Step ();
		return panel;
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void PanelShowsTheWinOrLoseScreen (bool won)
	{
		PlayLevel ("Level_1_4", won);
		LevelEnd panel = Panel ();
		Assert.Equal (won, panel.winScreen.activeSelf);
		Assert.Equal (!won, panel.loseScreen.activeSelf);
		// Rate-us shows only on a win, share never shows, and the garage shows on this level;
		// GameData.levelWon is false once the panel is up.
		Assert.Equal (won, panel.rateus.activeSelf);
		Assert.False (panel.share.activeSelf);
		Assert.True (panel.garage.activeSelf);
		Assert.True (UIManager.IsEscapePause);
		Assert.False (GameData.levelWon);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("Level_1_40", GameConstants.Modes.Parking, true, true)]
	[InlineData ("Level_1_41", GameConstants.Modes.Parking, false, true)]
	[InlineData ("Level_1_60", GameConstants.Modes.Snow, false, false)]
	[InlineData ("Level_1_61", GameConstants.Modes.City_test, true, false)]
	[InlineData ("Level_1_4", GameConstants.Modes.Rain, true, false)]
	public void CityLevelsHideTheGarageAndWeatherModesTheTexts (string scene, GameConstants.Modes mode, bool garage, bool texts)
	{
		// The rows mark where the garage is hidden: shown at 40 and 61, hidden at 41 and 60. The
		// texts are hidden for Snow, City_test and Rain and shown for Parking.
		GameConstants.constants.currentMode = mode;
		PlayLevel (scene, true);
		LevelEnd panel = Panel ();
		Assert.Equal (garage, panel.garage.activeSelf);
		Assert.All (panel.hideText, t => Assert.Equal (texts, t.activeSelf));
	}

	[Fact]
	public void HomeGoesToTheMenuWithTheGarageOverIt ()
	{
		// The blip flag is set beforehand to show that Home clears it.
		GameConstants.ShowNewChapterBlip = true;
		PlayLevel ("Level_1_4", true);
		LevelEnd panel = Panel ();
		panel.Home ();
		StandIn.Step ();
		Assert.Equal ("Intro", ActiveScene);
		Assert.True (SceneManager.GetSceneByName ("Garage").isLoaded);
		Assert.Equal (2, SceneManager.sceneCount);
		// Home leaves Intro active with Garage loaded on top and stores DirectToChapter as 100.
		Assert.Equal (100, PlayerPrefs.GetInt ("DirectToChapter"));
		Assert.True (GameConstants.homeFromLevelEnd);
		Assert.False (GameConstants.ShowNewChapterBlip);
		Assert.Equal ("parking", GameConstants.fromScreen);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void HomeUnderTheNewCarPopupLeavesTheChapterChoiceAlone ()
	{
		PlayLevel ("Level_1_4", true);
		LevelEnd panel = Panel ();
		// The popup component exists but is disabled; it being there is enough to keep
		// DirectToChapter from being stored.
		new GameObject ("CarUnlocked").AddComponent<NewCarUnlocked> ().enabled = false;
		panel.Home ();
		Assert.False (PlayerPrefs.HasKey ("DirectToChapter"));
	}

	[Theory]
	[InlineData ("Level_1_4", GameConstants.Modes.Parking, false, "parking")]
	[InlineData ("Level_1_4", GameConstants.Modes.Parking_garage, false, "basement")]
	[InlineData ("Level_1_45", GameConstants.Modes.Parking_garage, false, "city")]
	[InlineData ("Level_1_45", GameConstants.Modes.Parking, true, "free")]
	public void BackKeyGoesToChapterSelectNamingWhereFrom (string scene, GameConstants.Modes mode, bool free, string from)
	{
		GameConstants.constants.currentMode = mode;
		PlayLevel (scene, false);
		// isFreeMode is changed after the level has ended, and the back key still picks up the new
		// value.
		gm.isFreeMode = free;
		Panel ();
		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();
		Assert.Equal ("Intro", ActiveScene);
		Assert.True (SceneManager.GetSceneByName ("Garage").isLoaded);
		Assert.Equal (from, GameConstants.fromScreen);
		Assert.Equal (free ? GameConstants.Modes.Free : mode, GameConstants.constants.currentMode);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (GameMode.ACADEMY)]
	[InlineData (GameMode.NIGHT)]
	[InlineData (GameMode.MISSIONS)]
	public void ScoreManagerReadsTheWonLevelsStarsUnlockAndCoins (GameMode mode)
	{
		RALVENIXGameConstants.gameMode = mode;
		// Counts coin-balance events to show that the reward raises exactly one.
		int updates = 0;
		UnityEngine.Events.UnityAction counted = () => updates++;
		ScoreManager.OnCoinBalanceUpdate.AddListener (counted);
		// The listener is removed in finally because OnCoinBalanceUpdate is static and would
		// otherwise keep counting in later tests.
		try {
			// Level 4 won with a reward of 150 and one broken rule: 2 stars for level 4, level 5
			// unlocked, level 6 still locked, balance 150.
			PlayLevel ("Level_1_4", true, 4, 5, 150, 1);
			Assert.Equal (2, ScoreManager.GetStarsFor (4));
			Assert.True (ScoreManager.IsLevelUnlocked (5));
			Assert.True (ScoreManager.isNextLevelUnlocked (4));
			Assert.False (ScoreManager.IsLevelUnlocked (6));
			Assert.Equal (150, ScoreManager.GetCoinBalance ());
			Assert.Equal (1, updates);
			// Another chapter keeps its own stars and locks.
			RALVENIXGameConstants.gameMode = mode == GameMode.NIGHT ? GameMode.MISSIONS : GameMode.NIGHT;
			Assert.Equal (0, ScoreManager.GetStarsFor (4));
			Assert.False (ScoreManager.IsLevelUnlocked (5));
			// Level 1 counts as unlocked in the other mode even though nothing was stored for it.
			Assert.True (ScoreManager.IsLevelUnlocked (1));
		} finally {
			ScoreManager.OnCoinBalanceUpdate.RemoveListener (counted);
		}
	}

	[Fact]
	public void ScoreManagerSpendsWithANegativeChangeAndNextOfFiftyIsTheBossLevel ()
	{
		// Spending is a negative update: 500 followed by -200 leaves 300.
		ScoreManager.UpdateCoinBalance (500);
		ScoreManager.UpdateCoinBalance (-200);
		Assert.Equal (300, ScoreManager.GetCoinBalance ());
		// Setting only the Level_1_102 unlock key is enough for isNextLevelUnlocked(50) to report
		// true.
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_102", 1);
		Assert.True (ScoreManager.isNextLevelUnlocked (50));
	}
}

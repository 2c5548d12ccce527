/*
 * Checks the level-select screen: coin text, the welcome panel, starting levels through the
 * Loading scene, free-drive routes, the offline grace rule, menu buttons, and how level buttons
 * show locks and stars and scroll the list. Screen loads the LevelSelect scene, builds the
 * component, closes its no-internet popup and steps once. Tests set static constants, PlayerPrefs
 * or reachability before or after that and assert on the loaded scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
	static LevelSelect Screen ()
	{
		Load ("LevelSelect");
		LevelSelect s = Build<LevelSelect> ();
		// The popup is closed before the first step, so a later activeSelf shows whether
		// StartLevel or OpenFreeDrive opened it.
		s.noInternetPopup.SetActive (false);
		StandIn.Step ();
		return s;
	}


	[Fact]
	public void ScreenShowsCoinsBlipAndTheWelcomePanelUntilItIsClosed ()
	{
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, 250);
		RALVENIXGameConstants.CarUnlockBlip = true;
		LevelSelect s = Screen ();
		Assert.Equal ("250", s.coinBalance.text);
		Assert.Equal (RALVENIXGameConstants.Grace_plays_message, s.noInternetText.text);
		Assert.True (s.CarUnlockBlip.activeSelf);
		Assert.True (s.WelcomePanel.activeSelf);
		// After WelcomeStart a freshly built screen still hides the panel, so the closing outlives
		// the instance.
		s.WelcomeStart ();
		Assert.False (s.WelcomePanel.activeSelf);
		s = Screen ();
		Assert.False (s.WelcomePanel.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Academy may pick the day or dusk road, night only the night road, and missions any of the
	/// three. StartLevel first adds Loading over LevelSelect. About 0.12 seconds later a road is
	/// active with the level loaded second.
	/// </summary>
	[Theory]
	[InlineData (GameMode.ACADEMY, "roadsigns,roadsigns_dusk")]
	[InlineData (GameMode.NIGHT, "roadsigns_night")]
	[InlineData (GameMode.MISSIONS, "roadsigns,roadsigns_night,roadsigns_dusk")]
	public void StartLevelLoadsLoadingThenTheModesRoadAndTheLevel (GameMode mode, string roads)
	{
		RALVENIXGameConstants.gameMode = mode;
		Screen ().StartLevel ("Level_1_2");
		StandIn.Step ();
		Assert.Equal (new[] { "LevelSelect", "Loading" }, LoadedScenes);
		StandIn.Run (0.12f);
		Assert.Contains (ActiveScene, roads.Split (','));
		Assert.Equal ("Level_1_2", LoadedScenes [1]);
		// The start level number 2 comes from the Level_1_2 name.
		Assert.Equal (2, RALVENIXGameConstants.startLevelNo);
		Assert.Equal (GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheCarUnlockedPanelStartsTheLevelLastStarted ()
	{
		RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_1_2";
		Screen ().LevelCarUnlockedPanelPopup ();
		StandIn.Run (0.12f);
		Assert.Equal ("Level_1_2", LoadedScenes [1]);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Rows: level 4 offline without no-ads is blocked. Buying no-ads lifts that, level 3 falls
	/// within the grace plays, and being online lifts it too.
	/// </summary>
	[Theory]
	[InlineData (4, false, false, true)]
	[InlineData (4, false, true, false)]
	[InlineData (3, false, false, false)]
	[InlineData (4, true, false, false)]
	public void OfflineLevelsPastTheGracePlaysNeedNoAds (int level, bool online, bool noAds, bool blocked)
	{
		RALVENIXGameConstants.NoAdsPurchased = noAds;
		LevelSelect s = Screen ();
		if (!online) StandIn.Reachability = NetworkReachability.NotReachable;
		s.StartLevel ("Level_1_" + level);
		StandIn.Run (0.12f);
		Assert.Equal (blocked, s.noInternetPopup.activeSelf);
		// "_dusk" is stripped because an unblocked start may land on either the day or the dusk
		// road.
		Assert.Equal (blocked ? "LevelSelect" : "roadsigns", ActiveScene.Replace ("_dusk", ""));
	}

	/// <summary>
	/// Drive modes 1, 2 and 3 map to the day, dusk and night roads and free-drive modes. The number
	/// is kept in FreeDriveRestartNumber.
	/// </summary>
	[Theory]
	[InlineData (1, "roadsigns", RALVENIXGameConstants.FreeDriveMode.DAY)]
	[InlineData (2, "roadsigns_dusk", RALVENIXGameConstants.FreeDriveMode.DUSK)]
	[InlineData (3, "roadsigns_night", RALVENIXGameConstants.FreeDriveMode.NIGHT)]
	public void OpenFreeDriveLoadsItsRoadAndTheFreeLevel (int driveMode, string road, RALVENIXGameConstants.FreeDriveMode expected)
	{
		Screen ().OpenFreeDrive (driveMode);
		StandIn.Step ();
		Assert.Equal ("Loading", LoadedScenes [1]);
		StandIn.Run (0.12f);
		Assert.Equal (new[] { road, "Level_free" }, LoadedScenes);
		Assert.Equal (expected, RALVENIXGameConstants.CurFreeDriveMode);
		Assert.Equal (driveMode, LevelSelect.FreeDriveRestartNumber);
	}

	/// <summary>
	/// Modes 4 and 5 open another level-select scene instead of a road.
	/// </summary>
	[Theory]
	[InlineData (4, "LevelSelect_fog")]
	[InlineData (5, "LevelSelect_snow")]
	public void OpenFreeDriveFourAndFiveOpenAnotherLevelMenu (int driveMode, string scene)
	{
		Screen ().OpenFreeDrive (driveMode);
		StandIn.Step ();
		Assert.Equal (scene, ActiveScene);
	}

	/// <summary>
	/// Offline, the popup and its flag come up and the screen stays put. Once no-ads is bought, the
	/// same call clears the flag and loads the road.
	/// </summary>
	[Fact]
	public void FreeDriveOfflineShowsTheGracePopupUntilOnlineOrNoAds ()
	{
		LevelSelect s = Screen ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		s.OpenFreeDrive (1);
		StandIn.Run (0.12f);
		Assert.True (s.noInternetPopup.activeSelf);
		Assert.True (RALVENIXGameConstants.noInternetPopupShown);
		Assert.Equal ("LevelSelect", ActiveScene);
		RALVENIXGameConstants.NoAdsPurchased = true;
		s.OpenFreeDrive (1);
		StandIn.Run (0.12f);
		Assert.False (RALVENIXGameConstants.noInternetPopupShown);
		Assert.Equal ("roadsigns", ActiveScene);
	}

	/// <summary>
	/// Store and settings load on top of LevelSelect, while garage and back replace it. Back also
	/// resets the mode to NONE, garage flags GarageFromLevelSelect, and the store sets the STORE
	/// state.
	/// </summary>
	[Theory]
	[InlineData ("OpenStore", "Store", true)]
	[InlineData ("SettingsBtn", "Settings", true)]
	[InlineData ("GarageBtn", "Garage", false)]
	[InlineData ("BackButton", "ChapterSelect", false)]
	public void MenuButtonsOpenTheirScreens (string button, string scene, bool additive)
	{
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		Call (Screen (), button);
		StandIn.Step ();
		Assert.Equal (additive ? new[] { "LevelSelect", scene } : new[] { scene }, LoadedScenes);
		if (button == "BackButton") Assert.Equal (GameMode.NONE, RALVENIXGameConstants.gameMode);
		if (button == "GarageBtn") Assert.True (RALVENIXGameConstants.GarageFromLevelSelect);
		if (button == "OpenStore") Assert.Equal (GameStates.STORE, RALVENIXGameConstants.gameState);
	}

	// A level button as the level list holds it (the player's).
	static LevelStatus LevelButton (string name) { return Program.LevelButton (name); }

	/// <summary>
	/// Each star becomes "-" when hidden, "*" when it shows the StarON sprite and "o" otherwise.
	/// Two stars of three read "**o".
	/// </summary>
	static string Stars (LevelStatus s) { return string.Concat (s.star.Select (g => !g.activeSelf ? "-" : g.GetComponent<Image> ().sprite == s.StarON ? "*" : "o")); }

	/// <summary>
	/// Level 3 is unlocked with 2 stars. Level 1 shows its 3 stars without an unlock key. Level 5
	/// has no keys, so it is locked with its stars hidden. An unlocked level that has stars keeps
	/// its animator off.
	/// </summary>
	[Fact]
	public void EachLevelButtonIsLockedOrUnlockedWithItsStars ()
	{
		PlayerPrefs.SetInt ("IsLevelUnlocked_Level_1_3", 1);
		PlayerPrefs.SetInt ("LevelStars_Level_1_3", 2);
		PlayerPrefs.SetInt ("LevelStars_Level_1_1", 3);
		LevelStatus one = LevelButton ("1"), three = LevelButton ("3"), five = LevelButton ("5");
		StandIn.Step ();
		Assert.Equal ("***", Stars (one));
		Assert.Equal ("**o", Stars (three));
		Assert.True (three.GetComponent<Button> ().interactable);
		Assert.False (three.LockImg.activeSelf);
		Assert.False (three.GetComponent<Animator> ().enabled);
		Assert.Equal ("---", Stars (five));
		Assert.False (five.GetComponent<Button> ().interactable);
		Assert.True (five.LockImg.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// An unlocked level with no stars shows three empty stars, animates, and scrolls the container
	/// found by name. In each mode, level 4's x sits 540 above level 10's: 1963 against 1423, 865
	/// against 325, 845 against 305.
	/// </summary>
	[Theory]
	[InlineData (GameMode.ACADEMY, "Level_1_", "10", 1423, 23)]
	[InlineData (GameMode.MISSIONS, "Mission_1_", "10", 325, -6)]
	[InlineData (GameMode.NIGHT, "Night_1_", "10", 305, -6)]
	[InlineData (GameMode.ACADEMY, "Level_1_", "4", 1963, 23)]
	[InlineData (GameMode.MISSIONS, "Mission_1_", "4", 865, -6)]
	[InlineData (GameMode.NIGHT, "Night_1_", "4", 845, -6)]
	public void TheUnlockedLevelWithNoStarsAnimatesAndTheListScrollsToIt (GameMode mode, string prefix, string level, float x, float y)
	{
		RALVENIXGameConstants.gameMode = mode;
		PlayerPrefs.SetInt ("IsLevelUnlocked_" + prefix + level, 1);
		RectTransform list = (RectTransform)new GameObject ("LevelSelectContainer", typeof (RectTransform)).transform;
		LevelStatus button = LevelButton (level);
		StandIn.Step ();
		Assert.Equal ("ooo", Stars (button));
		Assert.True (button.GetComponent<Animator> ().enabled);
		Assert.Equal (new Vector2 (x, y), list.anchoredPosition);
	}
}

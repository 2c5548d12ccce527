/*
 * Drives the popup that offers a locked game mode for coins, rewarded videos or an XP level. Popup
 * sets the mode and coin balance, loads ChapterSelect, then loads ChapterLockUnlock on top. Its
 * sceneLoaded handler builds the popup and hides all four panels, so after two frames the active
 * panel is the one the popup itself opened. Tests then call the popup's button methods and read
 * its panels and texts, the saved unlock keys and the fake SDK's rewarded shows. The constructor
 * empties the shows list because two tests assert on its exact contents.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterLockUnlockTests : GameTest
{
	public ChapterLockUnlockTests () { IronSource.rewardedVideoShows.Clear (); }


	// The lock popup as ChapterSelect opens it: its scene loaded on top, every panel hidden until Start picks one.
	static ChapterLockUnlock Popup (GameMode mode, int coins)
	{
		RALVENIXGameConstants.gameMode = mode;
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_COINBALANCE, coins);
		ChapterLockUnlock popup = null;
		// popup stays null unless this scene loads, and the test then fails on its first use of
		// it.
		SceneManager.sceneLoaded += (scene, m) => {
			if (scene.name != "ChapterLockUnlock") return;
			popup = Placeholders.Build<ChapterLockUnlock> ();
			foreach (GameObject panel in new[] { popup.LessCoinsAlertPanel, popup.LessCoinsLockPanel, popup.HaveCoinsLockPanel, popup.UnlockPanel }) panel.SetActive (false);
		};
		Load ("ChapterSelect");
		SceneManager.LoadScene ("ChapterLockUnlock", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return popup;
	}

	/// <summary>
	/// All three counters get the same watched count, and a balance of 100 is below every price, so
	/// the less-coins panel opens. Night with 0 watched shows 5 videos left, Missions with 7 shows
	/// 1, and Free Drive with 12 shows 0, with "video" singular for both 1 and 0. The image index
	/// of the mode's sprite is 1, 0 and 2.
	/// </summary>
	[Theory]
	[InlineData (GameMode.NIGHT, 0, "Night", "5000", "5 videos", 5, 1)]
	[InlineData (GameMode.MISSIONS, 7, "Challenges", "8000", "1 video", 8, 0)]
	[InlineData (GameMode.FREEDRIVE, 12, "Open World", "10000", "0 video", 10, 2)]
	public void ThePopupShowsTheLockedModeItsPriceVideosAndXPLevel (GameMode mode, int watched, string name, string coins, string videos, int xp, int image)
	{
		RALVENIXGameConstants.UnlockNightMode_VideoWatched = RALVENIXGameConstants.UnlockChallengesMode_VideoWatched = RALVENIXGameConstants.UnlockFreeDrive_VideoWatched = watched;
		ChapterLockUnlock p = Popup (mode, 100);
		Assert.True (p.LessCoinsLockPanel.activeSelf);
		Assert.False (p.HaveCoinsLockPanel.activeSelf);
		Assert.Equal (name + " Mode Locked!", p.LessCoinsTitleText.text);
		Assert.Equal (coins, p.CoinsCountOnLessCoinsPanel.text);
		Assert.Equal (videos, p.VideosCountOnLessCoinsPanel.text);
		Assert.Equal ("Unlock with XP Level " + xp + "\nOR", p.LessCoinsLockText.text);
		Assert.Same (p.chapterUnlockImages [image], p.chapterUnlockImage.sprite);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void UnlockWithCoinsLowersTheBalanceAndUnlocksTheMode ()
	{
		// 6000 against Night's 5000 price opens the have-coins panel and saves the shown flag.
		// Unlocking leaves 6000 - 5000 = 1000.
		ChapterLockUnlock p = Popup (GameMode.NIGHT, 6000);
		Assert.True (p.HaveCoinsLockPanel.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockNightModeShown"));
		p.UnlockChapter ();
		Assert.Equal (1000, ScoreManager.GetCoinBalance ());
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED));
		Assert.True (p.UnlockPanel.activeSelf);
		Assert.False (p.HaveCoinsLockPanel.activeSelf);
		Assert.Equal ("You have unlocked the Night mode", p.UnlockText.text);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (8000, true)]
	public void ABalanceEqualToThePriceIsEnough (int coins, bool enough)
	{
		// Missions costs 8000, so a balance of exactly 8000 must count as enough.
		ChapterLockUnlock p = Popup (GameMode.MISSIONS, coins);
		Assert.Equal (enough, p.HaveCoinsLockPanel.activeSelf);
		Assert.Equal (!enough, p.LessCoinsLockPanel.activeSelf);
	}

	[Fact]
	public void RewardedVideosAreCountedAndUnlockTheModeAtTheRequiredNumber ()
	{
		Placeholders.Build<RALVENIXAdHelper> ();
		// Missions needs 8 videos. From 6, the first show raises the count to 7 with 1 left and no
		// unlock. The second reaches 8, unlocks, switches to the unlock panel and clears the video
		// flag.
		RALVENIXGameConstants.UnlockChallengesMode_VideoWatched = 6;
		ChapterLockUnlock p = Popup (GameMode.MISSIONS, 0);
		p.WatchVideoToUnlockMode ();
		Assert.Equal ("mode_unlock", Assert.Single (IronSource.rewardedVideoShows));
		Assert.Equal (7, RALVENIXGameConstants.UnlockChallengesMode_VideoWatched);
		Assert.Equal ("1 video", p.VideosCountOnLessCoinsPanel.text);
		Assert.Equal (0, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED));
		p.WatchVideoToUnlockMode ();
		Assert.Equal (1, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED));
		Assert.True (p.UnlockPanel.activeSelf);
		Assert.False (p.LessCoinsLockPanel.activeSelf);
		Assert.False (RALVENIXGameConstants.isWatchVideoForModeUnlock);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void NoVideoIsCountedOffline ()
	{
		Placeholders.Build<RALVENIXAdHelper> ();
		ChapterLockUnlock p = Popup (GameMode.NIGHT, 0);
		// Going offline once the popup is up: no video plays, the count stays 0 and the label
		// still reads 5 videos.
		StandIn.Reachability = NetworkReachability.NotReachable;
		p.WatchVideoToUnlockMode ();
		Assert.Empty (IronSource.rewardedVideoShows);
		Assert.Equal (0, RALVENIXGameConstants.UnlockNightMode_VideoWatched);
		Assert.Equal ("5 videos", p.VideosCountOnLessCoinsPanel.text);
	}

	[Fact]
	public void BackClosesThePopupAndReloadsChapterSelect ()
	{
		// GarageFromFreeDrive is set so the test can see Back clear it. After two frames only
		// ChapterSelect is loaded and no popup remains.
		RALVENIXGameConstants.GarageFromFreeDrive = true;
		Popup (GameMode.FREEDRIVE, 0).Back ();
		StandIn.Frames (2);
		Assert.Equal (new[] { "ChapterSelect" }, LoadedScenes);
		Assert.Null (Object.FindObjectOfType<ChapterLockUnlock> ());
		Assert.False (RALVENIXGameConstants.GarageFromFreeDrive);
	}

	[Theory]
	[InlineData (GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData (GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData (GameMode.FREEDRIVE, "LevelSelect_FreeDrive")]
	public void DriveNowOpensTheModesLevelSelect (GameMode mode, string scene)
	{
		// DriveNow must leave a single scene, the level select of the popup's mode, with the state
		// set to LEVEL_SELECT.
		Popup (mode, 0).DriveNow ();
		StandIn.Step ();
		Assert.Equal (new[] { scene }, LoadedScenes);
		Assert.Equal (GameStates.LEVEL_SELECT, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void LessCoinsAlertAndLaterSwapPanels ()
	{
		// With 0 coins the less-coins lock panel opens first. The alert replaces it, and Later
		// swaps them back.
		ChapterLockUnlock p = Popup (GameMode.NIGHT, 0);
		p.ShowLessCoinsAlertPanel ();
		Assert.True (p.LessCoinsAlertPanel.activeSelf);
		Assert.False (p.LessCoinsLockPanel.activeSelf);
		p.LaterButtonClicked ();
		Assert.False (p.LessCoinsAlertPanel.activeSelf);
		Assert.True (p.LessCoinsLockPanel.activeSelf);
	}
}

/*
 * Checks what the Escape key does on each screen through the persistent back-button helper. On
 * builds the helper and loads a scene, building the screen component some scenes need with their
 * popups hidden. It then steps once and drops the exceptions raised so far. Back presses Escape
 * and steps one frame, and Additive opens a second scene on top. Each test then checks the active
 * scene, how many scenes stay loaded and which game constants the key reset. Overlays are expected
 * to close one per press, before any scene change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BackButtonTests : ScreenTest
{
	// The persistent back-key helper and the screen in its scene, as the player has them.
	static void On (string scene)
	{
		Make<RALVENIXBackButtonHelper> ();
		Load (scene);
		// GameOver's feedback panel and the Garage's two popups start hidden, so a first Back
		// press has no open panel to close and goes to leaving the screen.
		if (scene == "GameOver") Make<GameOver> (g => g.FeedbackPanel.SetActive (false));
		if (scene == "Garage") Make<BaseGarage> (g => { g.CarLockedPopUp.SetActive (false); g.NotEnoughCoinsSlider.SetActive (false); });
		StandIn.Step ();
		// Exceptions raised while setting up the scene are dropped, so later checks only see what
		// Back caused.
		StandIn.Exceptions.Clear ();
	}

	static void Back () { StandIn.PressKey (KeyCode.Escape); StandIn.Step (); }

	static void Additive (string scene) { SceneManager.LoadScene (scene, LoadSceneMode.Additive); StandIn.Step (); }

	// The screens run as far as their own data allows here; the back key itself must run clean.
	static void HelperRanClean () { Assert.DoesNotContain (StandIn.Exceptions, e => e.StackTrace.Contains ("RALVENIXBackButtonHelper")); }

	/// <summary>
	/// Each row sets the mode, and optionally one Garage origin flag, then names the expected
	/// scene. GameOver returns to its mode's level select. The Garage returns there only with an
	/// origin flag, and otherwise goes to ChapterSelect. ChapterSelect leads to Intro.
	/// </summary>
	[Theory]
	[InlineData ("LevelSelect", "", GameMode.ACADEMY, "ChapterSelect")]
	[InlineData ("GameOver", "", GameMode.ACADEMY, "LevelSelect")]
	[InlineData ("GameOver", "", GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData ("GameOver", "", GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData ("GameOver", "", GameMode.FREEDRIVE, "LevelSelect_FreeDrive")]
	[InlineData ("Garage", "GarageFromLevelSelect", GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData ("Garage", "GarageFromLevelEnd", GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData ("Garage", "", GameMode.NIGHT, "ChapterSelect")]
	[InlineData ("ChapterSelect", "", GameMode.ACADEMY, "Intro")]
	public void BackKeyLeavesForThePreviousScreen (string screen, string cameFrom, GameMode mode, string expected)
	{
		RALVENIXGameConstants.gameMode = mode;
		if (cameFrom != "") typeof (RALVENIXGameConstants).GetField (cameFrom).SetValue (null, true);
		On (screen);

		Back ();

		Assert.Equal (expected, ActiveScene);
		Assert.Equal (1, SceneManager.sceneCount);
		// The expected state follows the target: CHAPTER_SELECT for ChapterSelect, INTRO for
		// Intro, LEVEL_SELECT for any level select.
		Assert.Equal (expected == "ChapterSelect" ? GameStates.CHAPTER_SELECT : expected == "Intro" ? GameStates.INTRO : GameStates.LEVEL_SELECT, RALVENIXGameConstants.gameState);
		// Leaving the Garage with no origin flag must also reset the mode to NONE. Every row
		// expects both origin flags cleared.
		if (screen == "Garage" && cameFrom == "") Assert.Equal (GameMode.NONE, RALVENIXGameConstants.gameMode);
		Assert.False (RALVENIXGameConstants.GarageFromLevelSelect || RALVENIXGameConstants.GarageFromLevelEnd);
		HelperRanClean ();
	}

	[Fact]
	public void ChapterSelectWithAnotherSceneOpenReloadsItself ()
	{
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		On ("ChapterSelect");
		// With DailyRewards loaded on top, Back must still leave ChapterSelect as the only scene
		// and reset the mode from NIGHT to NONE.
		Additive ("DailyRewards");

		Back ();

		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.Equal (1, SceneManager.sceneCount);
		Assert.Equal (GameMode.NONE, RALVENIXGameConstants.gameMode);
	}

	[Fact]
	public void AnOpenPopupClosesFirst ()
	{
		// The popup is made before the scene loads and opened through EventManager. Back must hide
		// its panel and stay on LevelSelect.
		PopupScript popup = Make<PopupScript> ();
		On ("LevelSelect");
		EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "");

		Back ();

		Assert.False (popup.popupPanel.activeSelf);
		Assert.Equal ("LevelSelect", ActiveScene);
	}

	[Fact]
	public void DealsGoBack ()
	{
		// With DealsFromGarage set, Back from Deals is expected to return to the Garage.
		BaseGarage.DealsFromGarage = true;
		On ("Deals");
		Make<Deals> ();

		Back ();

		Assert.Equal ("Garage", ActiveScene);
		HelperRanClean ();
	}

	[Theory]
	[InlineData ("ChapterSelect", false)]
	[InlineData ("LevelSelect", true)]
	public void TheStoreClosesOverAnyScreen (string screen, bool banner)
	{
		// bannerLoaded is set so that the banner coming back can be observed. After the Store
		// closes, the banner is visible over LevelSelect but not over ChapterSelect. isStoreLoaded
		// is set by hand after the additive load, and closing must clear it.
		IronSource.bannerLoaded = true;
		On (screen);
		Additive ("Store");
		RALVENIXGameConstants.isStoreLoaded = true;

		Back ();

		Assert.False (Loaded ("Store"));
		Assert.False (RALVENIXGameConstants.isStoreLoaded);
		Assert.Equal (screen, ActiveScene);
		Assert.Equal (1, SceneManager.sceneCount);
		Assert.Equal (banner, IronSource.bannerVisible);
	}

	[Fact]
	public void SettingsGoesBack ()
	{
		On ("LevelSelect");
		// Settings is built only when its scene loads, with the controls panel hidden so the
		// sounds panel is the one opened. The first Back closes that panel; the second unloads
		// Settings and clears SettingsOpen.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "Settings") Make<Settings> (x => x.controlsPanel.SetActive (false)); };
		Additive ("Settings");
		StandIn.Step ();
		Settings.settings.ShowSoundsPanel ();

		Back ();
		Assert.False (Settings.settings.soundsPanel.activeSelf);
		Back ();

		Assert.False (Loaded ("Settings"));
		Assert.Equal ("LevelSelect", ActiveScene);
		Assert.False (RALVENIXGameConstants.SettingsOpen);
	}

	[Theory]
	[InlineData ("LevelSelect_Missions")]
	[InlineData ("GameOver")]
	public void TheDailyRewardClosesFirst (string screen)
	{
		On (screen);
		// Only the flag marks the daily reward as open. Back must clear it and keep the current
		// screen.
		RALVENIXGameConstants.DailyRewardOpen = true;

		Back ();

		Assert.False (RALVENIXGameConstants.DailyRewardOpen);
		Assert.Equal (screen, ActiveScene);
	}

	[Fact]
	public void TheRewardedScreenClosesBeforeLevelSelectIsLeft ()
	{
		On ("LevelSelect");
		Canvas rewards = DailyRewardsCanvas ();
		rewards.gameObject.SetActive (true);
		// Two presses: the first hides the rewards canvas with the scene unchanged, and the second
		// leaves LevelSelect for ChapterSelect.
		RALVENIXGameConstants.isRewardedScreenOpen = RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;

		Back ();
		Assert.False (rewards.gameObject.activeSelf);
		Assert.Equal ("LevelSelect", ActiveScene);

		Back ();
		Assert.Equal ("ChapterSelect", ActiveScene);
	}

	[Fact]
	public void GameOverClosesTheFeedbackPanelThenTheCarUnlockPopup ()
	{
		On ("GameOver");
		// Order under test: the feedback panel closes first while CarUnlocked stays loaded, then
		// CarUnlocked unloads and leaves GameOver active.
		GameOver._inst.FeedbackPanel.SetActive (true);
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "CarUnlocked") Make<NewCarUnlocked> (); };
		Additive ("CarUnlocked");

		Back ();
		Assert.False (GameOver._inst.FeedbackPanel.activeSelf);
		Assert.True (Loaded ("CarUnlocked"));

		Back ();
		Assert.False (Loaded ("CarUnlocked"));
		Assert.Equal ("GameOver", ActiveScene);
		HelperRanClean ();
	}
}

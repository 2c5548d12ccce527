/*
 * Opens the Pause scene over a running level and checks its panels, the level and chapter names by
 * mode, resume, quit, restart, tabs, settings, control and flip choices, transmission, tilt
 * sensitivity, sound controls and the back key. Open registers a hook that builds Pause once its
 * scene loads, loads the scene additively, waits two frames and returns the static Pause.pause.
 * Level here returns the GameManager. Most tests set PlayerPrefs or static constants before Level
 * and Open, then call Pause's button methods and assert on Pause, UIManager, PlayerPrefs and the
 * loaded scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : ScreenTest
{
	// The Pause scene over a running level; its confirmation panels start closed and the level list names level 3.
	static Pause Open ()
	{
		// Both confirmation panels start closed and the level list holds only level 3, named Zebra
		// Crossing, which the level-info panel shows.
		SceneManager.sceneLoaded += (scene, m) => { if (scene.name == "Pause") Make<Pause> (p => {
			p.reallyWantToQuitPanel.SetActive (false);
			p.reallyWantToRestartPanel.SetActive (false);
			p.levelsData.LevelsDataList = new List<LevelDataStruct> { new LevelDataStruct { levelId = 3, levelName = "Zebra Crossing" } };
		}); };
		SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
		// Two frames cover the additive load and Pause's startup before the static instance is
		// read.
		StandIn.Frames (2);
		return Pause.pause;
	}

	[Fact]
	public void OpensOnTheLevelInfoWithTheStoredSettings ()
	{
		// The stored sfx 0.25 and music 0.5 fill the sliders. MUSIC_STATE 1 shows the on sprite
		// and SFX_STATE 0 the mute sprite. Drive 2 leaves the flip toggle off. Control 2 marks the
		// tilt button by disabling it. The Swift's 4.7 sensitivity reads back as 4.
		RALVENIXGameConstants.sfx = 0.25f;
		RALVENIXGameConstants.music = 0.5f;
		PlayerPrefs.SetInt ("MUSIC_STATE", 1);
		PlayerPrefs.SetInt ("SFX_STATE", 0);
		PlayerPrefs.SetInt ("drive", 2);
		RALVENIXGameConstants.CurrentControl = 2;
		PlayerPrefs.SetString ("CurrentCar", "Swift");
		PlayerPrefs.SetFloat ("sensitivitySwift", 4.7f);
		GameManager gm = Level ();

		Pause p = Open ();

		Assert.True (Pause.inPause);
		// While paused, the level's audio source is disabled.
		Assert.False (gm.GetComponent<AudioSource> ().enabled);
		Assert.True (p.pausePanel.activeSelf && p.LevelInfoPanel.activeSelf);
		Assert.False (p.controlsPanel.activeSelf || p.SoundsPanel.activeSelf);
		Assert.Equal ("Zebra Crossing", p.levelName.text);
		Assert.Equal (0.25f, p.sfxSlider.value);
		Assert.Equal (0.5f, p.musicSlider.value);
		Assert.Same (p.audioOnButton, p.musicButton.image.sprite);
		Assert.Same (p.audioMuteButton, p.sfxButton.image.sprite);
		Assert.True (p.soundON.isOn);
		Assert.True (p.lhcSelectedBtn.activeSelf && p.rhcSelectBtn.activeSelf);
		Assert.False (p.flipControlsToggle.isOn);
		Assert.False (p.TiltControlBtn.interactable);
		Assert.Equal (4, p.sensitivitySlider.value);
		Assert.True (p.Manual_off.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (GameMode.NIGHT, "Level 3", "Night Mode")]
	[InlineData (GameMode.MISSIONS, "Level 3", "Challenges Mode")]
	[InlineData (GameMode.FREEDRIVE, "DAY", "Open World")]
	public void OtherModesNameTheLevelWithoutASign (GameMode mode, string level, string chapter)
	{
		// Night and missions name the level by number, free drive by its DAY mode, and none shows
		// the level sign.
		RALVENIXGameConstants.gameMode = mode;
		Level ();

		Pause p = Open ();

		Assert.Equal (level, p.levelName.text);
		Assert.Equal (chapter, p.chapterName.text);
		Assert.False (p.levelSign.gameObject.activeSelf);
	}

	[Fact]
	public void ResumeGoesBackToTheLevel ()
	{
		GameManager gm = Level ();
		// The on-screen UI is hidden first, so the test can see Resume show it again. Resume also
		// unloads Pause and sets time scale back to 1.
		UIManager.ui.HideOnScreenUI ();
		Pause p = Open ();

		p.Resume ();

		Assert.False (Loaded ("Pause"));
		Assert.False (Pause.inPause);
		Assert.True (gm.GetComponent<AudioSource> ().enabled);
		Assert.True (UIManager.ui.onScreenUIPanel.activeSelf);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void QuitAsksFirstAndNoKeepsThePause ()
	{
		Level ();
		Pause p = Open ();

		// LevelSelect only opens the quit confirmation in place of the pause panel. No reverses
		// that and the road stays active.
		p.LevelSelect ();
		Assert.True (p.reallyWantToQuitPanel.activeSelf);
		Assert.False (p.pausePanel.activeSelf);

		p.No ();
		StandIn.Step ();
		Assert.False (p.reallyWantToQuitPanel.activeSelf);
		Assert.True (p.pausePanel.activeSelf);
		Assert.Equal ("roadsigns", ActiveScene);
	}

	[Theory]
	[InlineData (GameMode.ACADEMY, "LevelSelect")]
	[InlineData (GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData (GameMode.MISSIONS, "LevelSelect_Missions")]
	[InlineData (GameMode.FREEDRIVE, "LevelSelect_FreeDrive")]
	public void QuitYesGoesToTheModesLevelSelect (GameMode mode, string scene)
	{
		RALVENIXGameConstants.gameMode = mode;
		Level ();
		Pause p = Open ();

		p.LevelSelect ();
		// Confirming goes to the level-select scene of the current mode and sets the LEVEL_SELECT
		// state.
		p.Yes ();
		StandIn.Step ();

		Assert.Equal (scene, ActiveScene);
		Assert.Equal (GameStates.LEVEL_SELECT, RALVENIXGameConstants.gameState);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("Home", "ChapterSelect")]
	[InlineData ("GoToGarage", "Garage")]
	public void HomeAndGarageAskThenLeave (string button, string scene)
	{
		Level ();
		Pause p = Open ();

		// Home and GoToGarage share the quit confirmation. Yes leaves for ChapterSelect or Garage.
		Call (p, button);
		Assert.True (p.reallyWantToQuitPanel.activeSelf);
		p.Yes ();
		StandIn.Step ();

		Assert.Equal (scene, ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void RestartAsksThenReloadsTheLevel ()
	{
		// RestartNo returns to the pause panel. RestartYes loads Loading and, 0.2 seconds later,
		// the road with Level_1_3, recording replay_pause as the source.
		Make<LevelDataManager> ();
		Level ();
		Pause p = Open ();

		p.Restart ();
		Assert.True (p.reallyWantToRestartPanel.activeSelf);
		p.RestartNo ();
		Assert.False (p.reallyWantToRestartPanel.activeSelf);
		Assert.True (p.pausePanel.activeSelf);

		p.Restart ();
		p.RestartYes ();
		StandIn.Step ();
		Assert.True (Loaded ("Loading"));
		StandIn.Run (0.2f);

		Assert.Equal ("roadsigns", ActiveScene);
		Assert.True (Loaded ("Level_1_3"));
		Assert.Equal ("replay_pause", RALVENIXGameConstants.levelFromSource);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TabsShowOnePanelAndMarkTheirButton ()
	{
		Level ();
		Pause p = Open ();

		// The chosen tab gets the fill sprite and black text, and the tab it replaces gets the
		// empty sprite back.
		p.ControlsBtnClick ();
		Assert.True (p.controlsPanel.activeSelf);
		Assert.False (p.LevelInfoPanel.activeSelf || p.SoundsPanel.activeSelf);
		Assert.Same (p.btnSprite_fill, p.controlsMainBtn.image.sprite);
		Assert.Equal (Color.black, p.controlsMainBtnText.color);

		p.SoundsBtnClikced ();
		Assert.True (p.SoundsPanel.activeSelf);
		Assert.False (p.controlsPanel.activeSelf);
		Assert.Same (p.btnSprite_fill, p.soundsMainBtn.image.sprite);
		Assert.Same (p.btnSprite_empty, p.controlsMainBtn.image.sprite);
	}

	[Fact]
	public void SettingsOpensInPlaceOfThePause ()
	{
		Level ();
		Holds<Settings> ("Settings");
		Pause p = Open ();

		// Settings replaces Pause rather than stacking over it, sets SettingsOpen and keeps the
		// on-screen UI hidden.
		p.OpenSettings ();
		StandIn.Frames (2);

		Assert.False (Loaded ("Pause"));
		Assert.True (Loaded ("Settings"));
		Assert.True (RALVENIXGameConstants.SettingsOpen);
		Assert.False (UIManager.ui.onScreenUIPanel.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Steering (0) and touch (1) drive right-handed, tilt (2) uses the accelerometer. The pressed
	/// button is disabled and only the matching right-hand control shows.
	/// </summary>
	[Theory]
	[InlineData ("SelectSteeringControl", 0, "SteeringControlBtn", GameManager.allDrives.RIGHT_HAND)]
	[InlineData ("SelectTouchControl", 1, "TouchControlBtn", GameManager.allDrives.RIGHT_HAND)]
	[InlineData ("SelectTiltControl", 2, "TiltControlBtn", GameManager.allDrives.ACCELEROMETER)]
	public void AControlButtonIsMarkedAndTheLevelShowsThatControl (string button, int control, string marked, GameManager.allDrives drive)
	{
		GameManager gm = Level ();
		Pause p = Open ();

		Call (p, button);

		Assert.Equal (control, RALVENIXGameConstants.CurrentControl);
		Assert.Equal (drive, gm.currentDrive);
		Assert.False (Get<Button> (p, marked).interactable);
		for (int i = 0; i < 3; i++) Assert.Equal (i == control, UIManager.ui.rightHandControls [i].activeSelf);
	}

	[Fact]
	public void SideButtonsAndFlipMoveTheControls ()
	{
		Level ();
		Pause p = Open ();

		// SelectControl 2 picks the left side, unflipped, with left control 0 shown. Turning the
		// flip toggle on then stores drive 1, shows the left steering sprite and moves the control
		// to the right hand.
		p.SelectControl (2);
		Assert.True (p.lhcSelectedBtn.activeSelf);
		Assert.False (p.rhcSelectedBtn.activeSelf);
		Assert.False (RALVENIXGameConstants.ControlsFlipped);
		Assert.True (UIManager.ui.leftHandControls [0].activeSelf);

		p.flipControlsToggle.isOn = true;
		p.FlipControls ();
		Assert.Equal (1, PlayerPrefs.GetInt ("drive"));
		Assert.Same (p.leftSteering, p.steeringCongrolImage.sprite);
		Assert.True (UIManager.ui.rightHandControls [0].activeSelf);
		Assert.False (UIManager.ui.leftHandControls [0].activeSelf);
	}

	[Fact]
	public void SideOneIsFlippedAsTheFlipToggleStoresIt ()
	{
		Level ();
		Pause p = Open ();
		p.flipControlsToggle.isOn = true;
		p.FlipControls ();

		// After the flip, choosing side 1 keeps drive 1 and marks the controls flipped.
		p.SelectControl (1);

		Assert.Equal (1, PlayerPrefs.GetInt ("drive"));
		Assert.True (RALVENIXGameConstants.ControlsFlipped);
	}

	[Fact]
	public void ManualTransmissionAndTiltSensitivity ()
	{
		PlayerPrefs.SetString ("CurrentCar", "Swift");
		Level ();
		Pause p = Open ();

		// Manual transmission turns on and swaps the on/off markers. Sensitivity 8 is saved under
		// the car name, "sensitivitySwift", and copied to tiltSensitivity.
		p.MaultransmissionBtn ();
		Assert.True (RALVENIXGameConstants.IsManualTransmission);
		Assert.True (p.Manual_on.activeSelf);
		Assert.False (p.Manual_off.activeSelf);

		p.sensitivitySlider.value = 8;
		p.ChangeSensitivity ();
		Assert.Equal (8f, PlayerPrefs.GetFloat ("sensitivitySwift"));
		Assert.Equal (8, RALVENIXGameConstants.tiltSensitivity);
	}

	[Fact]
	public void SoundControlsAreFollowedByTheSources ()
	{
		PlayerPrefs.SetInt ("MUSIC_STATE", 1);
		PlayerPrefs.SetInt ("SFX_STATE", 1);
		Level ();
		// Each source carries ControlMusic or ControlSFX, so the slider updates set their volumes
		// to 0.3 and 0.6. The toggles mute both sources. MuteSounds(false) with the sound toggle
		// on unmutes them and stores MUSIC_STATE 1 again.
		AudioSource music = new GameObject ("music").AddComponent<AudioSource> (), sfx = new GameObject ("sfx").AddComponent<AudioSource> ();
		music.gameObject.AddComponent<ControlMusic> ();
		sfx.gameObject.AddComponent<ControlSFX> ();
		Pause p = Open ();

		p.musicSlider.value = 0.3f;
		p.UpdateMusic ();
		p.sfxSlider.value = 0.6f;
		p.UpdateSFX ();
		Assert.Equal (0.3f, music.volume);
		Assert.Equal (0.6f, sfx.volume);

		p.toggleMusic ();
		p.toggleSFX ();
		Assert.True (music.mute && sfx.mute);
		Assert.Same (p.audioMuteButton, p.musicButton.image.sprite);

		p.soundON.isOn = true;
		p.MuteSounds (false);
		Assert.False (music.mute || sfx.mute);
		Assert.Equal (1, PlayerPrefs.GetInt ("MUSIC_STATE"));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void BackKeyClosesAConfirmationAndInFreeDriveResumes (bool freeMode)
	{
		GameManager gm = Level ();
		Pause p = Open ();
		gm.isFreeMode = freeMode;
		p.Restart ();

		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();

		// p is tested first because Unity treats a destroyed object as false once Pause unloads.
		// Escape closes the restart panel, and in free drive it also resumes.
		Assert.False (p && p.reallyWantToRestartPanel.activeSelf);
		Assert.Equal (!freeMode, Loaded ("Pause"));
		Assert.Equal (!freeMode, Pause.inPause);
	}

	[Fact]
	public void BackKeyResumesAPauseTheBackKeyOpened ()
	{
		Level ();
		Pause p = Open ();
		// A pause marked as opened by the back key is resumed by Escape, which also clears the
		// mark.
		UIManager.IsEscapePause = true;

		StandIn.PressKey (KeyCode.Escape);
		StandIn.Step ();

		Assert.False (Loaded ("Pause"));
		Assert.False (UIManager.IsEscapePause);
	}

	[Fact]
	public void ThePauseButtonOpensPauseOverTheStoppedLevelAndResumeGoesBack ()
	{
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		Level ();
		Holds<Pause> ("Pause");
		// The pause button stops time and hides the on-screen UI. Resume restarts time at 1 and
		// shows the UI again.
		UIManager.ui.PauseGame ();
		StandIn.Frames (2);
		Assert.True (Loaded ("Pause") && Pause.inPause);
		Assert.Equal (0f, Time.timeScale);
		Assert.False (UIManager.ui.onScreenUIPanel.activeSelf);
		Pause.pause.Resume ();
		StandIn.Step ();
		Assert.False (Loaded ("Pause"));
		Assert.Equal (1f, Time.timeScale);
		Assert.True (UIManager.ui.onScreenUIPanel.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}
}

/*
 * Tests the Settings screen by loading its scene additively over another screen, calling its
 * handlers directly, and checking widgets, PlayerPrefs keys, static RALVENIXGameConstants fields
 * and audio sources. Open registers a sceneLoaded hook before loading the scene, so Settings is
 * made with its sub-panels inactive, and then returns the static Settings.settings. Values that
 * Settings should show are written before Open, because the screen reads them as it opens. Tests
 * that need a running level or a screen underneath call Level or Load first, since opening, back
 * navigation and control changes act on that context.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : ScreenTest
{
	/// <summary>
	/// Hooks sceneLoaded before LoadScene so the Settings component is built as the scene loads,
	/// while Make's delegate deactivates the controls, tutorials, sounds and instructor panels. The
	/// result is the static Settings.settings, not a reference captured from the hook.
	/// </summary>
	static Settings Open ()
	{
		// The sub-panels are closed until a tab opens one.
		SceneManager.sceneLoaded += (scene, m) => { if (scene.name == "Settings") Make<Settings> (s => {
			foreach (GameObject p in new[] { s.controlsPanel, s.tutorialsPanel, s.soundsPanel, s.selectInstructorPanel }) p.SetActive (false);
		}); };
		// Additive keeps the screen below loaded, and the back-navigation tests rely on that:
		// after leaving, ChapterSelect is the only scene left.
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return Settings.settings;
	}

	/// <summary>
	/// The AudioSource is added before T so the source already exists on the object when the
	/// ControlMusic or ControlSFX component arrives. The source is returned so tests can read its
	/// volume and mute.
	/// </summary>
	static AudioSource Source<T> () where T : Component
	{
		GameObject go = new GameObject (typeof (T).Name);
		go.AddComponent<AudioSource> ();
		go.AddComponent<T> ();
		return go.GetComponent<AudioSource> ();
	}

	[Fact]
	public void OpensWithTheStoredSettings ()
	{
		// Each value is chosen away from what a fresh open shows in the other tests (flip on,
		// Manual_off, red revive, sensitivity 3), so every assert below proves the value was read
		// from storage.
		RALVENIXGameConstants.sfx = 0.25f;
		RALVENIXGameConstants.music = 0.5f;
		// MUSIC_STATE 0 should give the music button the mute sprite, and SFX_STATE 1 should give
		// the sfx button the on sprite.
		PlayerPrefs.SetInt ("MUSIC_STATE", 0);
		PlayerPrefs.SetInt ("SFX_STATE", 1);
		// drive 2 is the left-hand side, so the flip toggle opens off; FlipControls below writes 2
		// when the toggle is off.
		PlayerPrefs.SetInt ("drive", 2);
		// CurrentControl 1 is marked by RightHandButtonSelect becoming non-interactable, while RHC
		// and RHCTilt stay interactable.
		RALVENIXGameConstants.CurrentControl = 1;
		PlayerPrefs.SetString ("CurrentCar", "Swift");
		// The sensitivity key is "sensitivity" plus the CurrentCar name, so this 6 reaches the
		// slider only because CurrentCar is Swift.
		PlayerPrefs.SetFloat ("sensitivitySwift", 6);
		RALVENIXGameConstants.IsManualTransmission = true;
		GameConstants.isReviveOn = true;
		Load ("ChapterSelect");

		Settings s = Open ();

		Assert.Equal (0.25f, s.sfxSlider.value);
		Assert.Equal (0.5f, s.musicSlider.value);
		Assert.Same (s.audioMuteButton, s.musicButton.image.sprite);
		Assert.Same (s.audioOnButton, s.sfxButton.image.sprite);
		Assert.False (s.soundON.isOn);
		Assert.False (s.flipControlsToggle.isOn);
		Assert.False (s.RightHandButtonSelect.interactable);
		Assert.True (s.RHC.interactable && s.RHCTilt.interactable);
		Assert.Equal (6, s.tiltSensitivitySlider.value);
		Assert.True (s.Manual_on.activeSelf);
		Assert.False (s.Manual_off.activeSelf);
		Assert.Equal (Color.green, s.switchButton.image.color);
		Assert.True (RALVENIXGameConstants.SettingsOpen);
		Assert.False (IronSource.bannerVisible);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Each row gives a handler name, the CurrentControl index it sets, the button that goes
	/// non-interactable to mark the choice, and the drive the GameManager takes. Indices 0 and 1
	/// both give RIGHT_HAND.
	/// </summary>
	[Theory]
	[InlineData ("SelectRHC", 0, "RHC", GameManager.allDrives.RIGHT_HAND)]
	[InlineData ("SelectButtonsRight", 1, "RightHandButtonSelect", GameManager.allDrives.RIGHT_HAND)]
	[InlineData ("SelectAccelerometer", 2, "RHCTilt", GameManager.allDrives.ACCELEROMETER)]
	public void AControlButtonIsMarkedAndTheLevelShowsThatControl (string button, int control, string marked, GameManager.allDrives drive)
	{
		GameManager gm = Level ();
		Settings s = Open ();

		Call (s, button);

		Assert.Equal (control, RALVENIXGameConstants.CurrentControl);
		Assert.Equal (drive, gm.currentDrive);
		Assert.False (Get<Button> (s, marked).interactable);
		// Only the rightHandControls entry at the chosen index is active. For example, control 2
		// leaves entries 0 and 1 inactive.
		for (int i = 0; i < 3; i++) Assert.Equal (i == control, UIManager.ui.rightHandControls [i].activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void FlipMovesTheControlsToTheOtherSide ()
	{
		Level ();
		Settings s = Open ();
		// Inside a level the flip toggle opens on.
		Assert.True (s.flipControlsToggle.isOn);

		// FlipControls reads the toggle, so the toggle is set first. Off stores drive 2 and moves
		// the first control to the left-hand set.
		s.flipControlsToggle.isOn = false;
		s.FlipControls ();

		Assert.Equal (2, PlayerPrefs.GetInt ("drive"));
		Assert.True (UIManager.ui.leftHandControls [0].activeSelf);
		Assert.False (UIManager.ui.rightHandControls [0].activeSelf);

		// On stores drive 1 and moves the control back to the right; ControlsFlipped reads true
		// afterwards.
		s.flipControlsToggle.isOn = true;
		s.FlipControls ();

		Assert.Equal (1, PlayerPrefs.GetInt ("drive"));
		Assert.True (UIManager.ui.rightHandControls [0].activeSelf);
		Assert.True (RALVENIXGameConstants.ControlsFlipped);
	}

	[Fact]
	public void ManualTransmissionSwitchesOnAndOff ()
	{
		Settings s = Open ();
		// A fresh open shows manual off. Each MaultransmissionBtn call flips IsManualTransmission
		// and swaps Manual_on and Manual_off.
		Assert.True (s.Manual_off.activeSelf);

		s.MaultransmissionBtn ();
		Assert.True (RALVENIXGameConstants.IsManualTransmission);
		Assert.True (s.Manual_on.activeSelf);
		Assert.False (s.Manual_off.activeSelf);

		s.MaultransmissionBtn ();
		Assert.False (RALVENIXGameConstants.IsManualTransmission);
		Assert.True (s.Manual_off.activeSelf);
	}

	[Fact]
	public void TiltSensitivityIsStoredForTheCurrentCar ()
	{
		PlayerPrefs.SetString ("CurrentCar", "Swift");
		Settings s = Open ();
		// With no stored key for the car, the slider opens at 3. ChangeSensitivity copies the
		// slider into tiltSensitivity and into "sensitivity" plus the car name.
		Assert.Equal (3, s.tiltSensitivitySlider.value);

		s.tiltSensitivitySlider.value = 7;
		s.ChangeSensitivity ();

		Assert.Equal (7, RALVENIXGameConstants.tiltSensitivity);
		Assert.Equal (7f, PlayerPrefs.GetFloat ("sensitivitySwift"));
	}

	[Fact]
	public void MusicAndEffectSlidersSetTheVolumeOfTheirSources ()
	{
		// The sources exist before Open. Each slider handler sets the volume of its own kind of
		// source only, and UpdateSFX also stores SFXVolume.
		AudioSource music = Source<ControlMusic> (), sfx = Source<ControlSFX> ();
		Settings s = Open ();

		s.musicSlider.value = 0.7f;
		s.UpdateMusic ();
		s.sfxSlider.value = 0.4f;
		s.UpdateSFX ();

		Assert.Equal (0.7f, music.volume);
		Assert.Equal (0.4f, sfx.volume);
		Assert.Equal (0.4f, PlayerPrefs.GetFloat ("SFXVolume"));
	}

	[Fact]
	public void MusicEffectsAndSoundSwitchesMuteTheirSources ()
	{
		// Both states start on (1). MuteMusic mutes only the music source and swaps its button
		// sprite, and MuteSFX writes SFX_STATE 0.
		PlayerPrefs.SetInt ("MUSIC_STATE", 1);
		PlayerPrefs.SetInt ("SFX_STATE", 1);
		AudioSource music = Source<ControlMusic> (), sfx = Source<ControlSFX> ();
		Settings s = Open ();

		s.MuteMusic ();
		Assert.True (music.mute);
		Assert.False (sfx.mute);
		Assert.Same (s.audioMuteButton, s.musicButton.image.sprite);

		s.MuteSFX ();
		Assert.True (sfx.mute);
		Assert.Equal (0, PlayerPrefs.GetInt ("SFX_STATE"));

		// MuteSounds follows its argument: false unmutes both sources, and true mutes both and
		// writes MUSIC_STATE 0.
		s.soundON.isOn = true;
		s.MuteSounds (false);
		Assert.False (music.mute || sfx.mute);

		s.soundON.isOn = false;
		s.MuteSounds (true);
		Assert.True (music.mute && sfx.mute);
		Assert.Equal (0, PlayerPrefs.GetInt ("MUSIC_STATE"));
	}

	[Fact]
	public void VolumeSliderAndAudioButtonSetTheListener ()
	{
		// AudioListener.volume is static, so it is reset here before the test relies on it.
		AudioListener.volume = 1;
		Settings s = Open ();

		s.volumeController.value = 0.5f;
		s.ChangeAudioVolume ();
		Assert.Equal (0.5f, AudioListener.volume);
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Volume"));

		// ShowAudioPanel toggles the listener between 0 and 1. At 0 it shows the mute sprite, and
		// on return it stores Volume as 1.
		s.ShowAudioPanel ();
		Assert.Equal (0, AudioListener.volume);
		Assert.Same (s.audioMuteButton, s.audioButton.image.sprite);
		s.ShowAudioPanel ();
		Assert.Equal (1, AudioListener.volume);
		Assert.Equal (1, PlayerPrefs.GetInt ("Volume"));
	}

	[Fact]
	public void ReviveSwitchesOnAndOff ()
	{
		Settings s = Open ();
		// Revive opens off with a red switch. Each SwitchRevive call flips isReviveOn and
		// recolours the switch, green when on.
		Assert.Equal (Color.red, s.switchButton.image.color);

		s.SwitchRevive ();
		Assert.True (GameConstants.isReviveOn);
		Assert.Equal (Color.green, s.switchButton.image.color);

		s.SwitchRevive ();
		Assert.False (GameConstants.isReviveOn);
	}

	/// <summary>
	/// Each handler opens its link only while the network is reachable. StartsWith allows the share
	/// link to carry text after its prefix.
	/// </summary>
	[Theory]
	[InlineData ("PrivacyPolicy", "http://www.ralnovan.com/corporate/privacy-policy-mobile.asp")]
	[InlineData ("WhatsappShare", "whatsapp://send?text=")]
	public void LinksOpenOnlineAndSayNoInternetOffline (string button, string url)
	{
		// The popup starts hidden so that its appearance in the offline case can be seen.
		PopupScript popup = Make<PopupScript> (p => p.popupPanel.SetActive (false));
		Settings s = Open ();

		Call (s, button);
		Assert.StartsWith (url, Assert.Single (StandIn.OpenedUrls));
		Assert.False (popup.popupPanel.activeSelf);

		// Offline, the URL count stays at one and the popup's title reads NO INTERNET CONNECTION.
		StandIn.Reachability = NetworkReachability.NotReachable;
		Call (s, button);
		Assert.Single (StandIn.OpenedUrls);
		Assert.True (popup.popupPanel.activeSelf);
		Assert.Equal ("NO INTERNET CONNECTION", popup.titleText.text);
	}

	[Fact]
	public void AchievementsSignInFirstThenOpen ()
	{
		Settings s = Open ();

		// The first press only signs in. Once signed in, the second press shows the achievements
		// screen.
		s.OnGameCenter ();
		Assert.True (PlayGameServices.isSignedIn ());
		Assert.Empty (PlayGameServices.shownScreens);

		s.OnGameCenter ();
		Assert.Equal ("achievements", Assert.Single (PlayGameServices.shownScreens));
	}

	[Fact]
	public void MoreGamesGoesToChapterSelectsMoreGamesPage ()
	{
		Load ("LevelSelect");
		Settings s = Open ();

		// MoreGames sets the static gotoMoreGamesPage, clears SettingsOpen and, after a step,
		// makes ChapterSelect active, even though Settings was opened over LevelSelect.
		s.MoreGames ();
		StandIn.Step ();

		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.True (Settings.gotoMoreGamesPage);
		Assert.False (RALVENIXGameConstants.SettingsOpen);
	}

	[Fact]
	public void BackClosesTheOpenPanelThenLeavesForTheScreenBelow ()
	{
		Load ("ChapterSelect");
		Settings s = Open ();
		s.ShowSoundsPanel ();
		Assert.True (s.soundsPanel.activeSelf);

		// Back first closes an open sub-panel and keeps Settings loaded. A second back unloads
		// Settings and clears SettingsOpen.
		s.GoBack ();
		Assert.False (s.soundsPanel.activeSelf);
		Assert.True (Loaded ("Settings"));

		s.GoBack ();
		Assert.False (Loaded ("Settings"));
		Assert.False (RALVENIXGameConstants.SettingsOpen);
		StandIn.Step ();
		Assert.Equal ("ChapterSelect", ActiveScene);
		Assert.Equal (1, SceneManager.sceneCount);
	}

	[Fact]
	public void InALevelSettingsHidesTheControlsAndBackReturnsToPause ()
	{
		Level ();
		Holds<Pause> ("Pause");
		Settings s = Open ();
		// Inside a level, opening Settings hides onScreenUIPanel. Backing out of the controls
		// panel and then Settings leaves Pause loaded with inPause set.
		Assert.False (UIManager.ui.onScreenUIPanel.activeSelf);
		s.ShowControlsPanel ();

		s.GoBack ();
		Assert.True (Loaded ("Settings"));
		s.GoBack ();
		StandIn.Step ();

		Assert.False (Loaded ("Settings"));
		Assert.True (Loaded ("Pause"));
		Assert.True (Pause.inPause);
	}

	[Fact]
	public void AtTheLevelEndSettingsHidesTheEndPanelAndBackBringsItBack ()
	{
		GameManager gm = Level ();
		// The OTHER state with the level-end panel showing: Settings hides that panel, and back
		// restores it without loading Pause.
		gm.currentGameState = GameManager.AllGameStates.OTHER;
		UIManager.ui.levelEndPanel.SetActive (true);
		Settings s = Open ();
		Assert.False (UIManager.ui.levelEndPanel.activeSelf);

		s.GoBack ();
		StandIn.Step ();

		Assert.True (UIManager.ui.levelEndPanel.activeSelf);
		Assert.False (Loaded ("Pause"));
	}
}

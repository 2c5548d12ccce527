/*
 * Checks in-level tutorials: InGameHUD page flow and first-start control-side choice,
 * TutorialOverlayScript choosing an overlay from drive and CurrentControl, and NightTutorial's
 * steps and timed close. Driving counts as started when CarCameras.startUpdatingCamera turns true.
 * The helpers build a tagged camera, a HUD with hidden pages, and HideAll, which deactivates the
 * component's public GameObject fields, so each test sees only what the tutorial code activates.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class TutorialTests : ScreenTest
{
	/// <summary>
	/// Tagged MainCamera and given a Camera component, the pair Unity's Camera.main looks up.
	/// </summary>
	static CarCameras Camera ()
	{
		GameObject go = new GameObject ("Main Camera") { tag = "MainCamera" };
		go.AddComponent<Camera> ();
		return go.AddComponent<CarCameras> ();
	}

	// The HUD as the level holds it: three tutorial pages and the control-side panel, all hidden.
	static InGameHUD Hud ()
	{
		Placeholders.ArrayLengths ["InGameHUD.allPages"] = 3;
		return Make<InGameHUD> (h => { foreach (GameObject p in h.allPages) p.SetActive (false); h.selectControlPanel.SetActive (false); });
	}

	/// <summary>
	/// Walks the component's public fields by reflection and deactivates each GameObject one; it is
	/// passed to Make as the setup delegate.
	/// </summary>
	static void HideAll (Component c)
	{
		foreach (FieldInfo f in c.GetType ().GetFields ())
			if (f.FieldType == typeof (GameObject)) ((GameObject)f.GetValue (c)).SetActive (false);
	}

	[Fact]
	public void LevelOneTutorialPagesLeadToTheDrive ()
	{
		// Level 1 opens on page 1. Two NextPage calls leave page 2 showing with the camera idle,
		// and the third hides the HUD and starts the camera.
		Level (1);
		CarCameras cam = Camera ();
		InGameHUD hud = Hud ();
		StandIn.Run (2);
		Assert.True (hud.allPages [1].activeSelf);
		Assert.False (hud.allPages [0].activeSelf || hud.allPages [2].activeSelf);

		hud.NextPage ();
		hud.NextPage ();
		Assert.True (hud.allPages [2].activeSelf);
		Assert.False (hud.allPages [1].activeSelf);
		Assert.True (hud.gameObject.activeSelf);
		Assert.False (cam.startUpdatingCamera);

		hud.NextPage ();
		Assert.False (hud.gameObject.activeSelf);
		Assert.True (cam.startUpdatingCamera);
	}

	[Fact]
	public void LaterLevelsShowOnlyTheLevelInfoPage ()
	{
		// From level 4 on, only page 0, the level info, shows.
		Level (4);
		Camera ();
		InGameHUD hud = Hud ();
		StandIn.Step ();

		Assert.True (hud.allPages [0].activeSelf);
		Assert.False (hud.allPages [1].activeSelf || hud.allPages [2].activeSelf);
	}

	[Theory]
	[InlineData (GameMode.NIGHT)]
	public void NightAndChallengesStartDrivingAfterOneAndAHalfSeconds (GameMode mode)
	{
		// In night mode driving starts between 1.4 and 1.6 seconds. False (hud) uses Unity's
		// destroyed-object equality, so it checks that the HUD was destroyed.
		RALVENIXGameConstants.gameMode = mode;
		Level (2);
		CarCameras cam = Camera ();
		InGameHUD hud = Hud ();

		StandIn.Run (1.4f);
		Assert.False (cam.startUpdatingCamera);
		StandIn.Run (0.2f);

		Assert.True (cam.startUpdatingCamera);
		Assert.False (hud);
		Assert.True (InGameHUD.tutorialCompleted);
	}

	[Fact]
	public void TheFirstStartAsksForTheControlSide ()
	{
		// With no InitalControlSetup key, StartGame shows the side panel, starts the camera and
		// writes InitalControlSetup 1 and drive 1.
		Level (1);
		CarCameras cam = Camera ();
		InGameHUD hud = Hud ();
		StandIn.Step ();

		hud.StartGame ();
		Assert.True (hud.selectControlPanel.activeSelf);
		Assert.True (cam.startUpdatingCamera);
		Assert.Equal (1, PlayerPrefs.GetInt ("InitalControlSetup"));
		Assert.Equal (1, PlayerPrefs.GetInt ("drive"));

		// SelectControl (2) picks the left side: ControlsFlipped is set and the first control
		// moves to the left-hand set.
		hud.SelectControl (2);
		Assert.True (RALVENIXGameConstants.ControlsFlipped);
		Assert.True (UIManager.ui.leftHandControls [0].activeSelf);
		Assert.False (UIManager.ui.rightHandControls [0].activeSelf);

		// Continue destroys the HUD after a step and records the FTUE_tap_level_info key.
		hud.ContinuePressedSelectControlScreen ();
		StandIn.Step ();
		Assert.False (hud);
		Assert.True (PlayerPrefs.HasKey ("FTUE_tap_level_info"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void LaterStartsGoStraightToTheDrive ()
	{
		// An existing InitalControlSetup skips the side panel, so StartGame destroys the HUD and
		// completes the tutorial.
		PlayerPrefs.SetInt ("InitalControlSetup", 1);
		Level (1);
		CarCameras cam = Camera ();
		InGameHUD hud = Hud ();
		StandIn.Step ();

		hud.StartGame ();
		StandIn.Step ();

		Assert.False (hud);
		Assert.True (cam.startUpdatingCamera);
		Assert.True (InGameHUD.tutorialCompleted);
	}

	/// <summary>
	/// Drive 2 picks a left-hand overlay and 0 or 1 a right-hand one; control 0 is steering, 1
	/// arrows, 2 tilt. For example, drive 0 with control 1 gives rightHandArrowOverlay.
	/// </summary>
	[Theory]
	[InlineData (2, 0, "leftHandSteeringOverlay")]
	[InlineData (2, 1, "leftHandArrowOverlay")]
	[InlineData (2, 2, "leftHandTiltOverlay")]
	[InlineData (1, 0, "rightHandSteeringOverlay")]
	[InlineData (0, 1, "rightHandArrowOverlay")]
	[InlineData (1, 2, "rightHandTiltOverlay")]
	public void TheOverlayShowsTheSavedSideAndControl (int drive, int control, string overlay)
	{
		PlayerPrefs.SetInt ("drive", drive);
		RALVENIXGameConstants.CurrentControl = control;

		TutorialOverlayScript t = Make<TutorialOverlayScript> (HideAll);

		foreach (string f in new[] { "leftHandSteeringOverlay", "rightHandSteeringOverlay", "leftHandArrowOverlay", "rightHandArrowOverlay", "leftHandTiltOverlay", "rightHandTiltOverlay" })
			Assert.Equal (f == overlay, Get<GameObject> (t, f).activeSelf);
	}

	[Fact]
	public void TheOverlayHidesTheBannerWhileOpen ()
	{
		// The banner is hidden while the overlay is active. Deactivating the overlay shows the
		// banner again and hides the drive images and overlay.
		IronSource.bannerLoaded = IronSource.bannerVisible = true;
		PlayerPrefs.SetInt ("drive", 1);
		TutorialOverlayScript t = Make<TutorialOverlayScript> (HideAll);
		Assert.False (IronSource.bannerVisible);
		Assert.True (t.rightSteeringImage.activeSelf && t.rightDriveImage.activeSelf);

		t.gameObject.SetActive (false);

		Assert.True (IronSource.bannerVisible);
		Assert.False (t.rightSteeringImage.activeSelf || t.rightDriveImage.activeSelf);
		Assert.False (t.rightHandSteeringOverlay.activeSelf);
	}

	[Theory]
	[InlineData (GameMode.FREEDRIVE, RALVENIXGameConstants.FreeDriveMode.DAY, false)]
	[InlineData (GameMode.FREEDRIVE, RALVENIXGameConstants.FreeDriveMode.NIGHT, true)]
	[InlineData (GameMode.NIGHT, RALVENIXGameConstants.FreeDriveMode.DAY, true)]
	public void NightTutorialShowsInNightDrives (GameMode mode, RALVENIXGameConstants.FreeDriveMode freeDrive, bool shown)
	{
		RALVENIXGameConstants.gameMode = mode;
		RALVENIXGameConstants.CurFreeDriveMode = freeDrive;

		NightTutorial n = Make<NightTutorial> ();
		StandIn.Step ();

		Assert.Equal (shown, n.gameObject.activeSelf);
		Assert.StartsWith ("NIGHT DRIVING WILL BE DIFFICULT WITHOUT HEADLIGHTS!", n.instructionsText.text);
	}

	[Fact]
	public void NightTutorialStepsThroughTheLightsAndCloses ()
	{
		Level ();
		NightTutorial n = Make<NightTutorial> (x => x.panel1.SetActive (false));
		StandIn.Step ();
		Assert.Same (UIManager.ui.happyFace, n.instructorImage.sprite);

		// The first tap shows panel1 with the high-beam text, and the second shows the closing
		// text.
		n.UpdateText ();
		Assert.True (n.panel1.activeSelf);
		Assert.Equal ("GREAT! NOW TAP AGAIN TO SHIFT TO HIGH BEAM LIGHTS.", n.instructionsText2.text);

		n.UpdateText ();
		Assert.Equal ("WELL DONE!\nDRIVE SAFELY!", n.instructionsText.text);
		// After the second tap the tutorial deactivates between 3.9 and 4.1 seconds later without
		// setting nightTutorialDone.
		StandIn.Run (3.9f);
		Assert.True (n.gameObject.activeSelf);
		StandIn.Run (0.2f);
		Assert.False (n.gameObject.activeSelf);
		Assert.False (NightTutorial.nightTutorialDone);
	}

	[Fact]
	public void AThirdTapClosesTheNightTutorialForGood ()
	{
		NightTutorial n = Make<NightTutorial> ();
		StandIn.Step ();

		// A third tap closes it at once and sets the static nightTutorialDone.
		n.UpdateText ();
		n.UpdateText ();
		n.UpdateText ();

		Assert.False (n.gameObject.activeSelf);
		Assert.True (NightTutorial.nightTutorialDone);
	}
}

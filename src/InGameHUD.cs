/*
 * Runs the level's opening overlay pages and then hands control to the car camera. Start decides
 * which page shows first. After 1.5 s, in modes other than career and free drive, it ends the
 * overlay through StartGameMission. The first-play path goes StartGame, then the control selection
 * panel, then ContinuePressedSelectControlScreen. Both StartGame and StartGameMission persist
 * tutorialCompleted, and the overlay is destroyed at the end.
 */
using UnityEngine;
using System.Collections;

public class InGameHUD : MonoBehaviour
{
	public GameObject[] allPages;
	int pageCounter;
	public bool isTutorial;
	public GameObject tutorialObj;
	public GameObject selectControlPanel;
	IEnumerator Start ()
	{
		//check if level 1 = 1st tutorial is played
		if (GameManager.gameManager.thisLevelNumber != 1) {
			// Every pass hides page i and then reactivates page 0, so after the loop only page 0
			// is shown.
			for (int i = 0; i < allPages.Length; i++) {
				allPages [i].SetActive (false);
				
				allPages [0].SetActive (true);
			}
		} else {
			//level 1 tutorial
			allPages [1].SetActive (true);
		}
		
		if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
			allPages [0].SetActive (true);
		}

		
		// Career and free drive fall through the empty branch below and keep the HUD up. Every
		// other mode closes it after this wait.
		yield return new WaitForSeconds (1.5f);

		if (RALVENIXGameConstants.gameMode == GameMode.CAREERMODE || RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
		} else {
			StartGameMission ();
		}
	}

	public void NextPage ()
	{

		// With three pages and the counter at 0, three calls take it to 3, which matches no index.
		// All pages are then hidden and the camera starts.
		pageCounter++;
		for (int i = 0; i < allPages.Length; i++) {
			allPages [i].SetActive (false);
			
			if (i == pageCounter) {
				allPages [i].SetActive (true);
			}
		}
		print ("page counter " + pageCounter);
		if (pageCounter == allPages.Length) {
			Camera.main.GetComponent<CarCameras> ().StartCam ();
			gameObject.SetActive (false);
		}
	}

	public void ShowTutorial ()
	{
		allPages [0].SetActive (true);
	}

	public void StartGame ()
	{
		tutorialCompleted = true;
		Camera.main.GetComponent<CarCameras> ().StartCam ();
		GAHelper.LogEvent ("Static Tutorial 1 (1st time game play)", "Tapped");
		
		// InitalControlSetup is set to 1 when the selection panel is first shown. Later starts
		// therefore skip straight to the continue step.
		if (PlayerPrefs.GetInt ("InitalControlSetup", 0) == 0) {
			ShowInitialControlSelection ();
		} else {
			ContinuePressedSelectControlScreen ();
		}
	}

	void ShowInitialControlSelection ()
	{
		selectControlPanel.gameObject.SetActive (true);
		PlayerPrefs.SetInt ("InitalControlSetup", 1);
		// Preselects control 1, so the stored setting is valid even before the player picks one.
		SelectControl (1);
	}

	public void SelectControl (int num)
	{
		PlayerPrefs.SetInt ("drive", num);
		if (UIManager.ui != null) {
			UIManager.ui.UpdateDrive ();
		}
		
		// Only option 2 flips the controls, and any other number counts as the unflipped layout.
		if (num == 2) {
			RALVENIXGameConstants.ControlsFlipped = true;
		} else {
			RALVENIXGameConstants.ControlsFlipped = false;
		}
	}

	public void ShowTutorialOverlay ()
	{

	}

	public void ContinuePressedSelectControlScreen ()
	{
		Camera.main.GetComponent<CarCameras> ().StartCam ();
		if (RALVENIXGameConstants.ControlsFlipped) {
			GAHelper.LogEvent ("First Gplay Control", "Control", "LHD", 1);
		} else {
			GAHelper.LogEvent ("First Gplay Control", "Control", "RHD", 1);
		}
		
		// The key's presence marks that the event was sent, so it is logged once per install.
		if (!PlayerPrefs.HasKey ("FTUE_tap_level_info")) {
			PlayerPrefs.SetString ("FTUE_tap_level_info", ("oneTime"));
			GAHelper.LogFirebaseEvent ("ftue_tap_level_info", "tap", "tap");
		}

		// Destroy takes effect at the end of the frame, so the SetActive(false) call on the next
		// line still applies first.
		Destroy (gameObject);
		gameObject.SetActive (false);
	}
	
	public void StartGameMission ()
	{
		tutorialCompleted = true;
		Camera.main.GetComponent<CarCameras> ().StartCam ();
		Destroy (gameObject);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Stored through PlayerPrefsX under "tutorialCompleted", with false as the default. Each
	/// assignment saves PlayerPrefs at once.
	/// </summary>
	public static bool tutorialCompleted {
		get { return (PlayerPrefsX.GetBool ("tutorialCompleted", false)); }
		set {
            PlayerPrefsX.SetBool ("tutorialCompleted", value);
			PlayerPrefs.Save ();
		}
	}
}

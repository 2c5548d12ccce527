/*
 * Runs the settings screen: it switches between sub-panels, keeps control, sensitivity and sound
 * choices in PlayerPrefs and the static RALVENIXGameConstants fields, and pushes changes into a
 * running game through GameManager and UIManager when a game is loaded. Start reads the saved
 * values into the widgets, hides the banner and, if opened over a level, hides the level-end panel
 * and on-screen UI; GoBack undoes those steps. The screen lives in its own scene named "Settings",
 * which GoBack unloads. Sound changes go to PlayerPrefs or RALVENIXGameConstants, then every
 * loaded ControlMusic or ControlSFX is told to re-read them through UpdateVolume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;



/// <summary>
/// Settings screen controller. It swaps sub-panels (controls, tutorials, sounds, instructor
/// select), saves control, sensitivity and sound choices to PlayerPrefs and RALVENIXGameConstants,
/// and pushes them into a running game through GameManager and UIManager when one exists.
/// </summary>
public class Settings : MonoBehaviour
{
	/// <summary>
	/// Static handle to the most recently awakened instance, assigned in Awake.
	/// </summary>
	public static Settings settings = null;

	public GameObject controlsPanel;
    public GameObject tutorialsPanel;
    public GameObject soundsPanel;
    public GameObject audioPanel;
	public Slider volumeController;

    public Button RHC;
    public Button RightHandButtonSelect;
    public Button RHCTilt;

    public Button audioButton;
	public Button musicButton;
	public Button sfxButton;

	public Sprite audioMuteButton;
	public Sprite audioOnButton;

	public Slider tiltSensitivitySlider;

	public Button switchButton;

	public Text reviveCountText;
	public GameObject restoreButton;

	public GameObject selectInstructorPanel;

	public GameObject Manual_on;
	public GameObject Manual_off;


	public Button ControlPanelButton;
	public Button TutorialPanelButton;

	public Sprite Control_yellow;
	public Sprite Control_white;
	public Sprite Tutorial_yellow;
	public Sprite Tutorial_white;

	public Text SelectInstructor_p1;
	public Text SelectInstructor_p2;
	/// <summary>
	/// Flips between "control" and "help": ShowControlsPanel moves it to "help", ShowTutorials
	/// moves it back, and Start resets it to "control".
	/// </summary>
	string currentPanel = string.Empty;

	public GameObject icloudText;

	[Header("Controls Panel")]
	public GameObject leftHandPanel;
	public GameObject rightHandPanel;
	public GameObject tiltPanel;
	public Toggle flipControlsToggle;

	public int itemsRestored;

	public Slider sfxSlider;
	public Slider musicSlider;

	public Toggle soundON;
	public Toggle soundOFF;

	public Text sfxValueText;
	public Text musicValueText;


	public static bool gotoMoreGamesPage; 
	/// <summary>
	/// Follows application focus: set on focus loss or when a share link is opened, cleared on
	/// focus return and in OnEnable.
	/// </summary>
	private bool externalLinkclicked ;

	bool isShowingSharePanel = false;


	public Image buttonControlsImage;
	public Image steeringCongrolImage;
	public Image tiltCongrolImage;

	public Sprite leftButton;
	public Sprite rightButton;
	public Sprite leftSteering;
	public Sprite rightSteering;
	public Sprite leftTilt;
	public Sprite rightTilt;

	
	void Awake()
	{
		settings = this;
	}

	// Use this for initialization
	void Start ()
    {
        // Both sliders take their values from the static fields, so within one run they show the
        // last UpdateSFX and UpdateMusic values.
        currentPanel = "control";
        sfxSlider.value = RALVENIXGameConstants.sfx;
		musicSlider.value = RALVENIXGameConstants.music;
		
		restoreButton.SetActive(false);
        // Green means revive is on and red means off; SwitchRevive uses the same colours.
        if (GameConstants.isReviveOn) {
			switchButton.image.color = Color.green;
		} else {
			switchButton.image.color = Color.red;
		}
		
		// Pause.inPause is set true after Resume, and ShowControlsPanel reads it to tell whether
		// settings were opened from the pause screen.
		if (Pause.pause != null)
		{
			Pause.pause.Resume();
			GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
			Pause.inPause = true;
		}

		if (GameManager.gameManager != null) {
			// In the OTHER state the level-end panel is hidden here, and GoBack shows it again
			// under the same condition.
			if(GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER)
			{
				print ("from here");
				UIManager.ui.levelEndPanel.SetActive (false);
			}
			
			UIManager.ui.HideOnScreenUI ();
		} else {
			switch (GameConstants.fromScreen) {
			case "levels":
				break;
			case "modes":
				break;

			}

		}

			// "drive" defaults to 1 and decides the flip toggle: 1 turns it on, 2 turns it off.
			// For 3 or 4 the toggle keeps its current state, and FlipControls below writes "drive"
			// back as 1 or 2 from it. So a stored 3 becomes 1 if the toggle starts on.
			if ( PlayerPrefs.GetInt("drive", 1) == 1) 
			{
				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
				}
				flipControlsToggle.isOn = true;
			} else if (PlayerPrefs.GetInt("drive", 1) == 2) {
				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = false;
					RightHandButtonSelect.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = false;
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
				}
				flipControlsToggle.isOn = false;
			} else if (PlayerPrefs.GetInt("drive", 1) == 3) {
				RHC.interactable = true;
			} else if (PlayerPrefs.GetInt("drive", 1) == 4) {
				RHC.interactable = true;
			}
			// Runs after the toggle is set, so the sprites, the ControlsFlipped flag and the
			// button states all match the stored drive.
			FlipControls ();

		

		// With no MUSIC_STATE key both buttons show "on" and SFX_STATE is not read. Once the key
		// exists, SFX_STATE counts as on unless it is stored as 0.
		if (!PlayerPrefs.HasKey("MUSIC_STATE"))
		{

				musicButton.image.sprite = audioOnButton;
				sfxButton.image.sprite = audioOnButton;
		}
		else
		{
				if (PlayerPrefs.GetInt("MUSIC_STATE") == 0)
				{
					musicButton.image.sprite = audioMuteButton;
				}
				else
				{
					musicButton.image.sprite = audioOnButton;
				}


			
			if (PlayerPrefs.GetInt("SFX_STATE", 1) == 0)
			{
				sfxButton.image.sprite = audioMuteButton;

			}
			else
			{
				sfxButton.image.sprite = audioOnButton;

			}
		}

		// Sensitivity is kept per car under "sensitivity" plus the CurrentCar string, and defaults
		// to 3. The float is truncated to an int, so a stored 3.7 reads as 3.
		RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), 3);
		tiltSensitivitySlider.GetComponent<Slider> ().value = RALVENIXGameConstants.tiltSensitivity;
		isShowingSharePanel = false;

		// Only one of Manual_on and Manual_off is active at a time. MaultransmissionBtn keeps the
		// same pairing.
		if (RALVENIXGameConstants.IsManualTransmission == false) 
		{
			Manual_on.SetActive (false);
			Manual_off.SetActive (true);

		}
		else 
		{
			Manual_on.SetActive (true);
			Manual_off.SetActive (false);
		
		}

		// The banner is hidden here and again every frame in Update. OnDisable brings it back only
		// when the active scene is LevelSelect or GameOver.
		RALVENIXAdHelper.ToggleBanner (false);
		RALVENIXGameConstants.SettingsOpen = true;

		icloudText.SetActive(false);
	}
	void OnDisable()
	{
		if (SceneManager.GetActiveScene().name == "LevelSelect" || SceneManager.GetActiveScene().name == "GameOver")
			RALVENIXAdHelper.ToggleBanner (true);
	}

	/// <summary>
	/// Toggles manual transmission and swaps the on and off indicators to match. A running game is
	/// refreshed through UIManager.UpdateDrive.
	/// </summary>
	public void MaultransmissionBtn()
	{
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "manual", "source", "controls");
		if (RALVENIXGameConstants.IsManualTransmission == false)
		{
			RALVENIXGameConstants.IsManualTransmission = true;
			Manual_on.SetActive (true);
			Manual_off.SetActive (false);
			GAHelper.LogEvent("MD - ON (Settings Menu)", "Tapped");
		}
		else
		{
			RALVENIXGameConstants.IsManualTransmission = false;
			Manual_on.SetActive (false);
			Manual_off.SetActive (true);
			GAHelper.LogEvent("MD - OFF (Settings Menu)", "Tapped");
		}
		if (GameManager.gameManager != null) {
			UIManager.ui.UpdateDrive ();
		}
	}



	// Update is called once per frame
	void Update ()
	{
		// Controls and tutorials panels turn both instructor labels yellow, and the instructor
		// panel turns them white. When none of the three is active the colour is left unchanged.
		if (controlsPanel.activeInHierarchy) {
			SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
			SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
		} 
		else if (tutorialsPanel.activeInHierarchy) {
			SelectInstructor_p1.GetComponent<Text> ().color = new Color(0.96f,0.85f,0f,1f);
			SelectInstructor_p2.GetComponent<Text> ().color = new Color(0.96f,0.85f,0f,1f);
		} 
		else if (selectInstructorPanel.activeInHierarchy) {
			SelectInstructor_p1.GetComponent<Text> ().color = new Color(1f,1f,1f,1f);
			SelectInstructor_p2.GetComponent<Text> ().color = new Color(1f,1f,1f,1f);
		}

		RALVENIXAdHelper.ToggleBanner (false);
	
	}


/// <summary>
/// Works in two steps. If any of the four sub-panels is open, one call closes them all and returns.
/// Otherwise the screen is left: the level-end panel comes back in the OTHER state, or the Pause
/// scene is added over a game in any other state. Then the Settings scene is unloaded, and
/// ChapterSelect is reloaded if it is the active scene. audioPanel is not part of the first check.
/// </summary>
public void GoBack ()
{
		if (controlsPanel.activeInHierarchy || tutorialsPanel.activeInHierarchy || soundsPanel.activeInHierarchy || selectInstructorPanel.activeInHierarchy) {
			controlsPanel.SetActive (false);
			tutorialsPanel.SetActive (false);
			soundsPanel.SetActive (false);
			selectInstructorPanel.SetActive (false);
			return;
		} else {

			if (GameManager.gameManager != null) {
				if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.OTHER) {
					print ("from here");
					UIManager.ui.levelEndPanel.SetActive (true);
				}
			} else {
				switch (GameConstants.fromScreen) {
				case "levels":

					break;
				case "modes":
					break;
				}
			}
		}

		if (GameManager.gameManager != null) {
			if (GameManager.gameManager.currentGameState != GameManager.AllGameStates.OTHER) {
				SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
			}
		}

		if (gameObject != null) {
			RALVENIXGameConstants.SettingsOpen = false;
			SceneManager.UnloadScene ("Settings");
			if (SceneManager.GetActiveScene ().name == "ChapterSelect") {
				SceneManager.LoadScene ("ChapterSelect");
			}
		}
}



	/// <summary>
	/// Opens the controls panel and hides the tutorials, sounds, audio and instructor panels.
	/// </summary>
	public void ShowControlsPanel()
	{
		ShowInstructorSelect (false);
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "controls", "source", "setting_screen");

		var dict = new Dictionary<string, string>();

		if (GameManager.gameManager != null) {
			
				// Opened over the pause screen, time is frozen at scale 0 while the controls panel
				// is shown.
				if(Pause.inPause)
				{
					dict.Add("Property","pause screen");	
					Debug.Log ("pause mein aaya");
			Time.timeScale = 0f;
			

				} else if(UIManager.ui.bGameWon)
				{
					dict.Add("Property","level win");	
				}else{
					dict.Add("Property","level Lose");	
				}

			} else {
            dict.Add("Property", "level select");
			}

		if (currentPanel == "control") {
			currentPanel = "help";
			Debug.Log ("open control");
		}
		controlsPanel.SetActive (true);
		tutorialsPanel.SetActive (false);
		soundsPanel.SetActive (false);
		audioPanel.SetActive (false);
		showads ();
		// Stops any pending Invoke of this method so it does not open the panel a second time.
		CancelInvoke ("ShowControlsPanel");
	}

	public void CloseControlsPanel()
	{
		controlsPanel.SetActive(false);
	}
	void showads()
	{
	}
	void Hideads()
	{
	}

	/// <summary>
	/// Opens the tutorials panel. Inside a game it treats a time scale of 0.1 or below as the pause
	/// screen, where ShowControlsPanel checks Pause.inPause instead. In every branch currentPanel
	/// goes back from "help" to "control".
	/// </summary>
	public void ShowTutorials()
	{
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "how_to_play", "source", "setting_screen");

		isShowingSharePanel = false;

		ShowInstructorSelect (false);

		var dict = new Dictionary<string, string>();
		
		if (GameManager.gameManager != null) 
		{
			
			if(Time.timeScale<=0.1f)
			{
				
				dict.Add("Property","Pause screen");
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");	
				}
				print("from pause screen static tutorial");
				
			}  else if(UIManager.ui.bGameWon)
			{
				dict.Add("Property","Win Screen");	
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");	
				}
				
			}else{
				dict.Add("Property","Lose Screen");
				if (currentPanel == "help") {
					currentPanel = "control";
					Debug.Log ("static tutorial");	
				}
			}
			
		}
		else
		{
			dict.Add("Property","Settings");
			if (currentPanel == "help") {
				currentPanel = "control";
				Debug.Log ("static tutorial");	
			}
			
		}
		Hideads ();
		controlsPanel.SetActive(false);
		tutorialsPanel.SetActive(true);
		soundsPanel.SetActive(false);
		audioPanel.SetActive (false);
		GAHelper.LogEvent("Select Tutorial","Tapped");
	}
	
	public void CloseTutorialsPanel()
	{
		tutorialsPanel.SetActive(false);
	}

	public void ShowSoundsPanel()
	{
		soundsPanel.SetActive(true);
		tutorialsPanel.SetActive(false);
		controlsPanel.SetActive(false);
		selectInstructorPanel.SetActive(false);
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "sound_tap", "source", "setting_screen");
	}
	
	public void CloseSoundsPanel()
	{
		soundsPanel.SetActive(false);
	}
	
	/// <summary>
	/// Despite its name this only toggles the global listener volume. A volume of exactly 0 becomes
	/// 1, and any other value becomes 0; for example, 0.4 set by ChangeAudioVolume drops to 0. It
	/// writes the same "Volume" key that ChangeAudioVolume writes as a float.
	/// </summary>
	public void ShowAudioPanel()
	{
		if (AudioListener.volume == 0)
		{
			AudioListener.volume = 1;
			audioButton.image.sprite = audioOnButton;
			GAHelper.LogEvent("Sound ON", "Tapped");
			PlayerPrefs.SetInt("Volume", 1);
			PlayerPrefs.Save();
		}
		else
		{
			AudioListener.volume = 0;
			audioButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("Sound OFF", "Tapped");
			PlayerPrefs.SetInt("Volume", 0);
			PlayerPrefs.Save();
		}
	}

	public void ShowSharePanel()
	{
		controlsPanel.SetActive(false);
		tutorialsPanel.SetActive(false);
		soundsPanel.SetActive(false);
		audioPanel.SetActive(false);
	}

	/// <summary>
	/// Applies the slider value straight to AudioListener.volume and saves it at once.
	/// </summary>
	public void ChangeAudioVolume()
	{
		AudioListener.volume = volumeController.GetComponent<Slider>().value;
		PlayerPrefs.SetFloat ("Volume", volumeController.GetComponent<Slider> ().value);
		print ("volume");
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// With true it hides the other three sub-panels before showing the instructor panel; with
	/// false it only hides the instructor panel.
	/// </summary>
	public void ShowInstructorSelect(bool show)
	{
		if (show) {
			tutorialsPanel.SetActive (false);
			soundsPanel.SetActive (false);
			controlsPanel.SetActive (false);
			selectInstructorPanel.SetActive (true);
			GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "select_instructors", "source", "setting_screen");

		} else {
			selectInstructorPanel.SetActive (false);
		}
	}

	/// <summary>
	/// Touch steering on the left. It saves drive 1 and control 0, and a running game is switched
	/// to LEFT_HAND and refreshed.
	/// </summary>
	public void SelectLHC()
	{
		RHC.interactable = true;
		RightHandButtonSelect.interactable = true;

		PlayerPrefs.SetInt ("drive", 1);

		PlayerPrefs.Save ();

		RALVENIXGameConstants.CurrentControl = 0;
		GAHelper.LogEvent("Controls Selected - Touch - LHD (Settings menu)" , "Tapped");
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			UIManager.ui.UpdateDrive ();
		}

		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "steeing", "source", "controls");
	}

	/// <summary>
	/// Tilt control is code 2. Its button is made non-interactable to mark it as the current
	/// choice, as FlipControls does.
	/// </summary>
	public void SelectAccelerometer()
	{
		RHC.interactable = true;
		RightHandButtonSelect.interactable = true;
		RHCTilt.interactable = false;

		PlayerPrefs.Save ();
		RALVENIXGameConstants.CurrentControl = 2;
		if (GameManager.gameManager != null) {		
			UIManager.ui.UpdateDrive ();
			GameManager.gameManager.currentDrive = GameManager.allDrives.ACCELEROMETER;
		}
	
		GAHelper.LogEvent("Controls Selected - Tilt (Settings menu)" , "Tapped");
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "tilt", "source", "controls");
    }
		
	/// <summary>
	/// Right-hand steering uses control code 0 like SelectLHC, but sets RIGHT_HAND and disables RHC
	/// to mark the selection.
	/// </summary>
	public void SelectRHC()
	{
		RHC.interactable = false;
		RightHandButtonSelect.interactable = true;
		RHCTilt.interactable = true;

		PlayerPrefs.Save ();
		RALVENIXGameConstants.CurrentControl = 0;
		GAHelper.LogEvent("Controls Selected - Touch - RHD (Settings menu)" , "Tapped");
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			UIManager.ui.UpdateDrive ();
		}
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "steeing", "source", "controls");

	}

	/// <summary>
	/// The flag is static, so it keeps its value through the ChapterSelect scene load that follows.
	/// </summary>
	public void MoreGames()
	{
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "more_games", "source", "setting_screen");

		if (gameObject != null) 
		{
			
			gotoMoreGamesPage = true;

			RALVENIXGameConstants.SettingsOpen = false;
			SceneManager.LoadScene ("ChapterSelect");
		}
	}



	/// <summary>
	/// When online, a signed-in player sees the achievements and anyone else is sent to
	/// authenticate; after signing in, the player has to tap again to see them. When offline a
	/// popup is raised instead. The tap is logged in all three cases.
	/// </summary>
	public void OnGameCenter()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			
			if (PlayGameServices.isSignedIn ()) {
				Prime31.PlayGameServices.showAchievements ();
			} else {
				PlayGameServices.authenticate ();
			}
		} else {
			EventManager.PopupEvent.Invoke (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "achievements", "source", "setting_screen");
	}
	/// <summary>
	/// In Unity this runs before Start. The single sound toggle pair follows MUSIC_STATE only,
	/// which counts as on when the key is missing.
	/// </summary>
	private void OnEnable()
	{
		externalLinkclicked = false;

		if (PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0)
		{
			Debug.Log("mylog ---> OnEnable - All musics and SFX ---> false");
			soundON.isOn = false;
			soundOFF.isOn = true;
		}
		else
		{
			Debug.Log("mylog ---> OnEnable - All musics and SFX ---> true");
			soundON.isOn = true;
			soundOFF.isOn = false;
		}
		

		GAHelper.LogFirebaseEvent("screen", "shown", "setting");
	}

	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			externalLinkclicked = true;
		}
		else
		{
			externalLinkclicked = false;
		}
	}

	/// <summary>
	/// Truncates the slider to an int, then stores it under the per-car key that Start reads, so
	/// the saved value is a whole number.
	/// </summary>
	public void ChangeSensitivity()
	{
		RALVENIXGameConstants.tiltSensitivity = (int)tiltSensitivitySlider.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat ("sensitivity" + PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save ();
		GAHelper.LogEvent("Steering Sensitivity" , "Setting");
	}

	public void ChangeSensitivityClicked()
	{
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "steering_sensitivity", "source", "controls");
	}

	/// <summary>
	/// Button controls are code 1. A running game is refreshed with its drive set to LEFT_HAND.
	/// </summary>
	public void SelectButtons()
	{
		RHC.interactable = true;
		RightHandButtonSelect.interactable = true;
		RHCTilt.interactable = true;
		GAHelper.LogEvent("Controls Selected - Buttons - RHD (Settings menu)" , "Tapped");

		PlayerPrefs.Save ();
		RALVENIXGameConstants.CurrentControl = 1;

		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.LEFT_HAND;
			UIManager.ui.UpdateDrive ();
		}
	}

	/// <summary>
	/// Same code 1 as SelectButtons, but the game gets RIGHT_HAND and RightHandButtonSelect is
	/// disabled to mark the selection.
	/// </summary>
	public void SelectButtonsRight()
	{
		RHC.interactable = true;
		RightHandButtonSelect.interactable = false;
		RHCTilt.interactable = true;

		PlayerPrefs.Save ();
		RALVENIXGameConstants.CurrentControl = 1;

		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			UIManager.ui.UpdateDrive ();
		}

		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "touch", "source", "controls");
	}

	/// <summary>
	/// Flips the static revive flag and recolours the switch to match.
	/// </summary>
	public void SwitchRevive()
	{
        GameConstants.isReviveOn = !GameConstants.isReviveOn;
        if (GameConstants.isReviveOn) {
			switchButton.image.color = Color.green;
		} else {
			switchButton.image.color = Color.red;
		}
		print (" is revive on " + GameConstants.isReviveOn);
	}

	void OnRestorePurchasesFailed(string errMessage)
	{
	}	

	void OnRestorePurchasesComplete()
	{	
		Debug.Log("Store Kit : Restoring complete1");
	}


	/// <summary>
	/// When offline it shows a popup and opens nothing. Otherwise the flag is set before the share
	/// URL opens, and OnApplicationFocus keeps it in line when focus leaves and returns.
	/// </summary>
	public void WhatsappShare()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			EventManager.PopupEvent.Invoke (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
			return;
		}
		GAHelper.LogEvent("Share","Tapped");
		if(!externalLinkclicked)
		{
			externalLinkclicked=true;
		}
		Application.OpenURL("whatsapp://send?text=Have you taken driving lessons? Well, experience real-life driving lessons in Driving Academy India now! Download from the play store here http://download.example/app\n");
	}

	/// <summary>
	/// SelectRightHandControls, SelectLeftHandControls and SelectTiltControls each leave exactly
	/// one of the three control panels active.
	/// </summary>
	public void SelectRightHandControls()
	{
        rightHandPanel.SetActive(true);
        leftHandPanel.SetActive(false);
        tiltPanel.SetActive(false);
    }

	public void SelectLeftHandControls()
	{
		rightHandPanel.SetActive(false);
		leftHandPanel.SetActive(true);
		tiltPanel.SetActive(false);
	}

	public void SelectTiltControls()
	{
		rightHandPanel.SetActive(false);
		leftHandPanel.SetActive(false);
		tiltPanel.SetActive(true);
	}

	/// <summary>
	/// Toggle on selects the left-hand sprites, drive 1 and ControlsFlipped true; off selects the
	/// right-hand sprites, drive 2 and false. Within each side, the button for the current control
	/// (0 steering, 1 buttons, 2 tilt) is made non-interactable to mark it selected, and the other
	/// two stay enabled.
	/// </summary>
	public void FlipControls()
	{
		GAHelper.LogEvent("Flip Control", "Tapped");
		if (flipControlsToggle.isOn) {
            buttonControlsImage.sprite = leftButton;
            steeringCongrolImage.sprite = leftSteering;
            tiltCongrolImage.sprite = leftTilt;

            PlayerPrefs.SetInt ("drive", 1);
            RALVENIXGameConstants.ControlsFlipped = true;
			if (PlayerPrefs.GetInt("drive", 1) == 1) 
			{
				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = false;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = true;
					GAHelper.LogEvent("Controls Selected - Touch - LHD (Settings menu)" , "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = false;
					RHCTilt.interactable = true;
					GAHelper.LogEvent("Controls Selected - Buttons - LHD (Settings menu)" , "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = false;
					GAHelper.LogEvent("Controls Selected - Tilt LHD(Settings menu)" , "Tapped");
				}
			}
		} 
		else 
		{
            buttonControlsImage.sprite = rightButton;
            steeringCongrolImage.sprite = rightSteering;
            tiltCongrolImage.sprite = rightTilt;

            PlayerPrefs.SetInt ("drive", 2);
            RALVENIXGameConstants.ControlsFlipped = false;
            if (PlayerPrefs.GetInt("drive", 1) == 2)
            {

				if (RALVENIXGameConstants.CurrentControl == 0) {
					RHC.interactable = false;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = false;
					RHCTilt.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					RHC.interactable = true;
					RightHandButtonSelect.interactable = true;
					RHCTilt.interactable = false;
				}
			}
        }
		// Checks UIManager.ui rather than GameManager, so any loaded UIManager is refreshed.
		if (UIManager.ui != null) {
			UIManager.ui.UpdateDrive ();
		} 
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "flip_" + (flipControlsToggle.isOn ? "on" : "off"), "source", "controls");
	}

	/// <summary>
	/// Stores the slider value only in the static field, not in PlayerPrefs, then has each loaded
	/// ControlSFX recompute its volume.
	/// </summary>
	public void UpdateSFX()
	{
		print ("sfxSlider.value::::" + sfxSlider.value);
		RALVENIXGameConstants.sfx = sfxSlider.value;

		ControlSFX[] clips = (ControlSFX[])FindObjectsOfType(typeof(ControlSFX));

		if(clips.Length > 0)
		{
			for(int i = 0;i<clips.Length;i++)
			{
				clips[i].UpdateVolume();
			}
		}
		
		GAHelper.LogEvent("SFX - Volume","Tapped");
	}

	/// <summary>
	/// Same as UpdateSFX, for music: the static field changes and each loaded ControlMusic
	/// recomputes.
	/// </summary>
	public void UpdateMusic()
	{
		print ("musicSlider.value::::" + musicSlider.value);
		RALVENIXGameConstants.music = musicSlider.value;

		ControlMusic[] clips = (ControlMusic[])FindObjectsOfType(typeof(ControlMusic));

		if(clips.Length > 0)
		{
			for(int i = 0;i<clips.Length;i++)
			{
				clips[i].UpdateVolume();
			}
		}
		
		GAHelper.LogEvent("Music - Volume","Tapped");
	}

	public void MuteMusic()
	{
		// A missing MUSIC_STATE reads as on (1), as Start shows it and ControlMusic reads it, so the
		// first tap on a fresh install mutes.
		if (PlayerPrefs.GetInt ("MUSIC_STATE", 1) == 0) {
			GAHelper.LogEvent("Music - Off","Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 1);
			PlayerPrefs.Save ();	
			musicButton.image.sprite = audioOnButton;
		} else {
			musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("Music - On","Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 0);
			PlayerPrefs.Save ();
		}

		ControlMusic[] clips = (ControlMusic[])FindObjectsOfType(typeof(ControlMusic));
		
		if(clips.Length > 0)
		{
			for(int i = 0;i<clips.Length;i++)
			{
				clips[i].UpdateVolume();
			}
		}
	
	}

	/// <summary>
	/// Flips SFX_STATE between 0 and 1, swaps the button sprite and refreshes each loaded
	/// ControlSFX.
	/// </summary>
	public void MuteSFX()
	{
		// Same default as MuteMusic. A missing SFX_STATE reads as on (1), so the first tap mutes.
		if (PlayerPrefs.GetInt ("SFX_STATE", 1) == 0) {
			GAHelper.LogEvent("SFX - On","Tapped");
			PlayerPrefs.SetInt ("SFX_STATE", 1);
			PlayerPrefs.Save ();
			sfxButton.image.sprite = audioOnButton;
		} else {
			sfxButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("SFX - Off","Tapped");
			PlayerPrefs.SetInt ("SFX_STATE", 0);
			PlayerPrefs.Save ();
		}
		ControlSFX[] clips = (ControlSFX[])FindObjectsOfType(typeof(ControlSFX));

		if(clips.Length > 0)
		{
			for(int i = 0;i<clips.Length;i++)
			{
				clips[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// Reads soundON.isOn to set MUSIC_STATE and SFX_STATE together, saves them, and refreshes both
	/// the music and the SFX components.
	/// </summary>
	public void MuteSounds(bool isMute)
	{
		Debug.Log("mylog ---> All musics and SFX ---> " + soundON.isOn);
		if (!soundON.isOn)
		{
			GAHelper.LogEvent("Music & SFX - Off", "Tapped");
			GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "sounds_on", "source", "setting_screen");

			PlayerPrefs.SetInt("MUSIC_STATE", 0);
			PlayerPrefs.SetInt("SFX_STATE", 0);
			PlayerPrefs.Save();
		}
		else {
			GAHelper.LogEvent("Music & SFX - On", "Tapped");
			GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "sounds_off", "source", "setting_screen");

			PlayerPrefs.SetInt("MUSIC_STATE", 1);
			PlayerPrefs.SetInt("SFX_STATE", 1);
			PlayerPrefs.Save();
		}

		ControlMusic[] clips = (ControlMusic[])FindObjectsOfType(typeof(ControlMusic));

		if (clips.Length > 0)
		{
			for (int i = 0; i < clips.Length; i++)
			{
				clips[i].UpdateVolume();
			}
		}

		ControlSFX[] clipsSFX = (ControlSFX[])FindObjectsOfType(typeof(ControlSFX));

		if (clipsSFX.Length > 0)
		{
			for (int i = 0; i < clipsSFX.Length; i++)
			{
				clipsSFX[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// When offline it shows a popup and returns before opening the link, so the tap is logged only
	/// when the page opens.
	/// </summary>
	public void PrivacyPolicy()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
            EventManager.PopupEvent.Invoke (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");

			return;
		}
		Application.OpenURL("http://www.ralnovan.com/corporate/privacy-policy-mobile.asp");
		GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "privacy_policy", "source", "setting_screen");
	}
}

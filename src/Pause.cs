/*
 * Runs the in-game pause screen. Awake marks the game as paused, turns off the game manager's
 * audio source and the police siren, and copies saved audio, tilt sensitivity, drive side and
 * transmission settings into the widgets. Start fills the level header according to the game mode.
 * Handlers switch among three tabs, write each setting change to PlayerPrefs and the static
 * constants, then push it to any ControlMusic, ControlSFX or UIManager present. Leaving goes
 * through a confirm panel: Home, LevelSelect and GoToGarage set toGoLocation and
 * OnClickedLevelHome, which Yes reads to pick the next scene. Resume and OpenSettings reset time
 * scale and unload the "Pause" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pause screen. It mirrors saved settings into its widgets on open and writes changes back to
/// PlayerPrefs and the static RALVENIXGameConstants, so other scenes see them.
/// </summary>
public class Pause : MonoBehaviour {

	/// <summary>
	/// The three tab panels: Start, OnEnable, ControlsBtnClick and SoundsBtnClikced each leave
	/// exactly one of LevelInfoPanel, controlsPanel and SoundsPanel active.
	/// </summary>
	public GameObject LevelInfoPanel;
	public GameObject controlsPanel, SoundsPanel;
	
	/// <summary>
	/// Tab header buttons; the active tab gets btnSprite_fill with black text, the other gets
	/// btnSprite_empty with white text.
	/// </summary>
	public Button controlsMainBtn, soundsMainBtn;
	public Text controlsMainBtnText, soundsMainBtnText;

	public LevelsData levelsData;

	public Image levelSign;
	public Text levelName,chapterName;

	/// <summary>
	/// Selection is shown by making the chosen control's button non-interactable; CurrentControl 0,
	/// 1 and 2 map to the steering, touch and tilt buttons.
	/// </summary>
	public Button SteeringControlBtn, TouchControlBtn, TiltControlBtn;
	public Toggle flipControlsToggle;
	public Image steeringCongrolImage, touchControlsImage, tiltCongrolImage;
	public Sprite leftButton,rightButton;
	public Sprite leftSteering,rightSteering;
	public Sprite leftTilt,rightTilt;
	public GameObject Manual_on;
	public GameObject Manual_off;
	public GameObject reallyWantToQuitPanel,reallyWantToRestartPanel;

	/// <summary>
	/// Two select/selected pairs; at any time one side shows its "selected" object and the other
	/// side shows its "select" button.
	/// </summary>
	public GameObject lhcSelectBtn,lhcSelectedBtn,rhcSelectBtn,rhcSelectedBtn;

	/// <summary>
	/// Static, so other scripts can see the pause state without a reference; Awake sets it to true
	/// and Resume sets it to false.
	/// </summary>
	public static bool inPause;
	public Text areYouSureQuitText;
	public GameObject pausePanel;
	public Slider sensitivitySlider;

	/// <summary>
	/// Unity calls Awake before OnEnable and Start, so the static instance and widget states are
	/// ready before the first frame.
	/// </summary>
	void Awake(){
		pause = this;
		sfxSlider.value = RALVENIXGameConstants.sfx;
		musicSlider.value = RALVENIXGameConstants.music;
		// With no MUSIC_STATE key both buttons show as on. Once the key exists, SFX_STATE falls
		// back to 1 (on) if it has never been written.
		if (!PlayerPrefs.HasKey ("MUSIC_STATE")) {
			musicButton.image.sprite = audioOnButton;
			sfxButton.image.sprite = audioOnButton;
		} else {
			if (PlayerPrefs.GetInt ("MUSIC_STATE") == 0) {
				musicButton.image.sprite = audioMuteButton;
			} else {
				musicButton.image.sprite = audioOnButton;
			}
			if (PlayerPrefs.GetInt ("SFX_STATE", 1) == 0) {
				sfxButton.image.sprite = audioMuteButton;
			} else {
				sfxButton.image.sprite = audioOnButton;
			}
		}
		// Game audio stays off while paused; Resume turns it back on.
		GameManager.gameManager.GetComponent<AudioSource> ().enabled = false;
		inPause = true;
		pausePanel.SetActive (true);
		// Sensitivity is stored per car under "sensitivity" plus the CurrentCar name, with a
		// default of 3. The int cast truncates, so a stored 4.7 becomes 4.
		RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat ("sensitivity"+PlayerPrefs.GetString ("CurrentCar"), 3f);
		sensitivitySlider.GetComponent<Slider> ().value = RALVENIXGameConstants.tiltSensitivity;
		// Only the first Cars object found is affected, and only when it has a siren assigned.
		if (FindObjectOfType<Cars>()!=null && FindObjectOfType<Cars>().PoliceSiren!=null) {
			FindObjectOfType<Cars>().PoliceSiren.Stop();
		}
		
		// "drive" defaults to 1, which turns the flip toggle on and selects the right-hand pair.
		if (PlayerPrefs.GetInt("drive",1) == 1)
		{
			lhcSelectBtn.SetActive(true);
			lhcSelectedBtn.SetActive(false);
			rhcSelectBtn.SetActive(false);
			rhcSelectedBtn.SetActive(true);
			flipControlsToggle.isOn = true;
		}
		else
		{
			lhcSelectBtn.SetActive(false);
			lhcSelectedBtn.SetActive(true);
			rhcSelectBtn.SetActive(true);
			rhcSelectedBtn.SetActive(false);
			flipControlsToggle.isOn = false;
		}

		// Applies the toggle state to the control sprites, "drive", ControlsFlipped and the button
		// states. It also logs the flip analytics event here, even though the player has not
		// tapped anything.
		FlipControls();

		// Reflects the in-memory transmission flag; MaultransmissionBtn changes it and nothing in
		// this class reads it from PlayerPrefs.
		if (RALVENIXGameConstants.IsManualTransmission == false)
		{
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
		}
		else
		{
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
		}
	}

	/// <summary>
	/// Start runs once, so the header is set up only for the level shown when the screen first
	/// opens.
	/// </summary>
	void Start () {
		LevelInfoPanel.SetActive(true);
		controlsPanel.SetActive(false);
		SoundsPanel.SetActive(false);

		// The level number from GameManager is used for the header in every mode except FREEDRIVE,
		// which shows CurFreeDriveMode instead.
		int currentLevelNum = GameManager.gameManager.thisLevelNumber;
		if (RALVENIXGameConstants.gameMode == GameMode.MAIN) {
			Sprite currentLevelSprite = null;
			string currentLevelName = "Level " + currentLevelNum;

			// Uses the first entry whose levelId matches. If none matches, the name stays "Level
			// N" and the sprite stays null. For example, for level 7 with no entry the header
			// reads "Level 7".
			foreach (LevelDataStruct levelData in levelsData.LevelsDataList) {
				if (levelData.levelId == currentLevelNum) {
					currentLevelName = levelData.levelName;
					currentLevelSprite = levelData.levelImage;
					break;
				}
			}

			this.levelName.text = currentLevelName;
			chapterName.text = "";

			if (currentLevelSprite != null) {
				this.levelSign.sprite = currentLevelSprite;
			}
			else {
				// With no sign image, the sign is hidden and the name moves to the sign's x
				// position at y -20, so it fills the space. Every non-MAIN branch below does the
				// same.
				this.levelSign.gameObject.SetActive (false);
				this.levelName.rectTransform.localPosition = new Vector2 (this.levelSign.rectTransform.localPosition.x, -20);
			}
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			this.levelSign.gameObject.SetActive (false);
			this.levelName.rectTransform.localPosition = new Vector2 (this.levelSign.rectTransform.localPosition.x, -20);
			this.levelName.text = "Level " + currentLevelNum;
			chapterName.text = "Night Mode";
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			this.levelSign.gameObject.SetActive (false);
			this.levelName.rectTransform.localPosition = new Vector2 (this.levelSign.rectTransform.localPosition.x, -20);
			this.levelName.text = "Level " + currentLevelNum;
			chapterName.text = "Challenges Mode";
		} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
			this.levelSign.gameObject.SetActive (false);
			this.levelName.rectTransform.localPosition = new Vector2 (this.levelSign.rectTransform.localPosition.x, -20);
			this.levelName.text = RALVENIXGameConstants.CurFreeDriveMode.ToString ();
			chapterName.text = "Open World";
		} else {
			this.levelSign.gameObject.SetActive (false);
			this.levelName.rectTransform.localPosition = new Vector2 (this.levelSign.rectTransform.localPosition.x, -20);
			this.levelName.text = "Level " + currentLevelNum;
			chapterName.text = "";
		}
		}

	/// <summary>
	/// Sprites, the "drive" pref and ControlsFlipped follow the toggle: on gives left-side art,
	/// drive 1 and flipped true; off gives right-side art, drive 2 and flipped false.
	/// </summary>
	public void FlipControls()
	{
		GAHelper.LogEvent("Flip Control", "Tapped");
		if (flipControlsToggle.isOn) {
			steeringCongrolImage.sprite = leftSteering;
			touchControlsImage.sprite = leftButton;
			tiltCongrolImage.sprite = leftTilt;
			PlayerPrefs.SetInt ("drive", 1);
			RALVENIXGameConstants.ControlsFlipped = true;

			// The pref was just written, so this check matches; the CurrentControl values 0, 1 and
			// 2 then set the button states in the same way as SelectSteeringControl,
			// SelectTouchControl and SelectTiltControl.
			if (PlayerPrefs.GetInt ("drive", 1) == 1) {
				if (RALVENIXGameConstants.CurrentControl == 0) {				
					SteeringControlBtn.interactable = false;
					TouchControlBtn.interactable = true;
					TiltControlBtn.interactable = true;
					GAHelper.LogEvent ("Controls Selected - Touch - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					SteeringControlBtn.interactable = true;
					TouchControlBtn.interactable = false;
					TiltControlBtn.interactable = true;
					GAHelper.LogEvent ("Controls Selected - Buttons - LHD (Settings menu)", "Tapped");
				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					SteeringControlBtn.interactable = true;
					TouchControlBtn.interactable = true;
					TiltControlBtn.interactable = false;
					GAHelper.LogEvent ("Controls Selected - Tilt LHD(Settings menu)", "Tapped");
				}
			}
		} else {
			steeringCongrolImage.sprite = rightSteering;
			touchControlsImage.sprite = rightButton;
			tiltCongrolImage.sprite = rightTilt;
			PlayerPrefs.SetInt ("drive", 2);
			RALVENIXGameConstants.ControlsFlipped = false;

			if (PlayerPrefs.GetInt ("drive", 1) == 2) {
				if (RALVENIXGameConstants.CurrentControl == 0) {	
					SteeringControlBtn.interactable = false;
					TouchControlBtn.interactable = true;
					TiltControlBtn.interactable = true;
				} else if (RALVENIXGameConstants.CurrentControl == 1) {
					SteeringControlBtn.interactable = true;
					TouchControlBtn.interactable = false;
					TiltControlBtn.interactable = true;

				} else if (RALVENIXGameConstants.CurrentControl == 2) {
					SteeringControlBtn.interactable = true;
					TouchControlBtn.interactable = true;
					TiltControlBtn.interactable = false;
				}
			}
		}
		// UIManager.ui may be absent, for example when no gameplay UI exists, so the drive refresh
		// is guarded.
		if (UIManager.ui != null)
			UIManager.ui.UpdateDrive ();
	}

	/// <summary>
	/// Runs each time the object is enabled. It resets to the level info tab and syncs the combined
	/// sound toggles from MUSIC_STATE alone, which counts as on when missing.
	/// </summary>
	void OnEnable(){
		LevelInfoPanel.SetActive(true);
		controlsPanel.SetActive(false);
		SoundsPanel.SetActive(false);

		if (PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0) {
			Debug.Log("mylog ---> OnEnable - All musics and SFX ---> false");
			soundON.isOn = false;
			soundOFF.isOn = true;
		} else {
			Debug.Log("mylog ---> OnEnable - All musics and SFX ---> true");
			soundON.isOn = true;
			soundOFF.isOn = false;
		}
	}

	/// <summary>
	/// Opens the controls tab and restyles both tab headers to show it as active.
	/// </summary>
	public void ControlsBtnClick(){
		LevelInfoPanel.SetActive (false);
		controlsPanel.SetActive (true);
		SoundsPanel.SetActive (false);
		controlsMainBtn.image.sprite = btnSprite_fill;
		soundsMainBtn.image.sprite = btnSprite_empty;
		controlsMainBtnText.color = Color.black;
		soundsMainBtnText.color = Color.white;
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "controls", "source", "pause_screen");
	}

	/// <summary>
	/// Opens the sounds tab; the mirror of ControlsBtnClick.
	/// </summary>
	public void SoundsBtnClikced(){
		LevelInfoPanel.SetActive(false);
		controlsPanel.SetActive(false);
		SoundsPanel.SetActive(true);
		controlsMainBtn.image.sprite = btnSprite_empty;
		soundsMainBtn.image.sprite = btnSprite_fill;
		controlsMainBtnText.color = Color.white;
		soundsMainBtnText.color = Color.black;
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "sound_button_tap", "source", "pause_screen");
	}



	/// <summary>
	/// The slider value is truncated to an int before it is stored, so 2.6 is saved as 2.0 under
	/// the current car's key.
	/// </summary>
	public void ChangeSensitivity()
	{
		RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySlider.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat ("sensitivity" + PlayerPrefs.GetString ("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();
		GAHelper.LogEvent ("Steering Sensitivity", "Pause Screen");
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Undoes what Awake set up: normal time scale, game audio back on, the on-screen UI and siren
	/// restored, and inPause cleared. Unloading the "Pause" scene removes this screen.
	/// </summary>
	public void Resume(){
		LevelInfoPanel.SetActive (false);
		UIManager.IsEscapePause = false;
		GameManager.gameManager.GetComponent<AudioSource> ().enabled = true;
		Time.timeScale = 1f;
		UIManager.ui.onScreenUIPanel.SetActive (true);
		inPause = false;
		if (FindObjectOfType<Cars>()!=null && FindObjectOfType<Cars>().PoliceSiren!=null) {
			FindObjectOfType<Cars>().PoliceSiren.Play();
		}

		//------------ Banner
		if (RALVENIXGameConstants.IsInGameBannerOn == 1) {
            RALVENIXAdHelper.ToggleBanner (true);
        }
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "resume", "source", "pause_screen");

		SceneManager.UnloadScene ("Pause");
	
	}

	/// <summary>
	/// Goes to the same confirm panel as LevelSelect, but OnClickedLevelHome makes Yes load
	/// ChapterSelect instead.
	/// </summary>
	public void Home(){
		pausePanel.SetActive (false);
		toGoLocation = "LevelSelect";
		reallyWantToQuitPanel.SetActive (true);

		print ("here");
		OnClickedLevelHome = true;
	}

	/// <summary>
	/// Leaves OnClickedLevelHome as it is, so Yes loads the level select scene for the current mode
	/// unless Home set the flag earlier.
	/// </summary>
	public void LevelSelect(){
		toGoLocation = "LevelSelect";

		pausePanel.SetActive (false);
		reallyWantToQuitPanel.SetActive (true);

		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "level_select", "source", "pause_screen");
	}

	/// <summary>
	/// Any toGoLocation other than "LevelSelect" makes Yes take the Garage branch.
	/// </summary>
	public void GoToGarage(){
		
		pausePanel.SetActive (false);
		reallyWantToQuitPanel.SetActive (true);
		toGoLocation = "Garage";
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "garage", "source", "pause_screen");
	}

	#region Really_Want_To_Quit_Panel
	/// <summary>
	/// Confirms leaving. It resets the rule counter, loads the scene chosen by toGoLocation and
	/// OnClickedLevelHome, and logs an end_level event with zero stars and XP.
	/// </summary>
	public void Yes(){
		RALVENIXGameConstants.noOfRulesNotFollowed = 0;
		if(toGoLocation == "LevelSelect")
		{
			GAHelper.LogEvent ("Home", "Source", "Pause Screen", 1);
			// Time scale is global, so it is reset to 1 before the scene changes; otherwise the
			// next scene would run at the paused scale.
			Time.timeScale = 1f;
			if(OnClickedLevelHome)
			{   
				OnClickedLevelHome=false;
				RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
				RALVENIXAdHelper.CheckForInterstitial ();
				SceneManager.LoadScene("ChapterSelect");
			}
			else
			{
				RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
				RALVENIXAdHelper.CheckForInterstitial ();
				// The level select scene depends on gameMode. A mode not listed loads no scene,
				// but the analytics event below is still sent.
				if (RALVENIXGameConstants.gameMode == GameMode.MAIN)
					SceneManager.LoadScene ("LevelSelect");
				else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
					SceneManager.LoadScene ("LevelSelect_Night");
				else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
					SceneManager.LoadScene ("LevelSelect_Missions");
				else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
					SceneManager.LoadScene ("LevelSelect_FreeDrive");
			}

			// level_time is whole seconds since levelStartTime, so 95.8 s is logged as 95.
			// current_level_played is the lowercased free-drive mode when in free drive, otherwise
			// the level number.
			GAHelper.LogFirebaseEvent (
				"end_level",
				"chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (),
				"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : GameManager.gameManager.thisLevelNumber.ToString (),
				"closing_coin_balance", ScoreManager.GetCoinBalance (),
				"closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned,
				"end_reason", "abandoned_pause_level_select",
				"coin_earned", GameManager.gameManager.totalCoinEarned,
				"stars", 0,
				"xp_earned", 0,
				"coin_deducted", GameManager.gameManager.totalCreditsDeducted,
				"level_time", (int)(System.DateTime.Now - GameManager.gameManager.levelStartTime).TotalSeconds,
				"revive_video_watched", RALVENIXGameConstants.reviveVideoWatched
			);
		}
		else
		{
			// Garage sets garageSource before loading, so the garage scene can tell it was opened
			// from the pause screen.
			Garage();

			GAHelper.LogFirebaseEvent (
				"end_level",
				"chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (),
				"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : GameManager.gameManager.thisLevelNumber.ToString (),
				"closing_coin_balance", ScoreManager.GetCoinBalance (),
				"closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned,
				"end_reason", "abandoned_pause_garage",
				"coin_earned", GameManager.gameManager.totalCoinEarned,
				"stars", 0,
				"xp_earned", 0,
				"coin_deducted", GameManager.gameManager.totalCreditsDeducted,
				"level_time", (int)(System.DateTime.Now - GameManager.gameManager.levelStartTime).TotalSeconds,
				"revive_video_watched", RALVENIXGameConstants.reviveVideoWatched
			);
		}
	}

	/// <summary>
	/// Set only by Home; Yes and No clear it.
	/// </summary>
	public bool OnClickedLevelHome = false;

	/// <summary>
	/// Cancels the quit prompt and brings the pause panel back.
	/// </summary>
	public void No(){
		pausePanel.SetActive (true);
		reallyWantToQuitPanel.SetActive (false);
		OnClickedLevelHome = false;
	}
	#endregion // Really_Want_To_Quit_Panel

	/// <summary>
	/// Linear scan over the currently loaded scenes, comparing names exactly.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			if(SceneManager.GetSceneAt(i).name == name){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Destination chosen by Home, LevelSelect or GoToGarage and read by Yes; it is null until one
	/// of them runs.
	/// </summary>
	private string toGoLocation;

	// Update is called once per frame
	void Update () {
		// handling escape key
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			// Escape first closes any open confirm panel. In free mode it then resumes straight
			// away; otherwise it returns to the pause panel.
			if (reallyWantToQuitPanel.activeSelf || reallyWantToRestartPanel.activeSelf) {
				reallyWantToQuitPanel.SetActive (false);
				reallyWantToRestartPanel.SetActive (false);

				if (GameManager.gameManager.isFreeMode) {
					Resume ();
					UIManager.IsEscapePause = false;
				}
				else
					pausePanel.SetActive (true);
			} else if (UIManager.IsEscapePause) {
				// With no confirm panel open, Escape resumes only when the pause was opened by
				// Escape, as recorded in UIManager.IsEscapePause.
				Resume ();
				UIManager.IsEscapePause = false;
			}
		}
		
	}

	#region Really_Want_To_RESTART_Panel
	/// <summary>
	/// Opens the restart confirm panel in place of the pause panel.
	/// </summary>
	public void Restart(){
		pausePanel.SetActive (false);
		reallyWantToRestartPanel.SetActive (true);
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", "pause_screen");
	}

	/// <summary>
	/// Sets levelFromSource to "replay_pause" and logs a replay event for the mode. It then
	/// restarts through LevelDataManager: a free-drive restart in free mode, or a restart of the
	/// numbered level otherwise.
	/// </summary>
	public void RestartYes(){
		RALVENIXGameConstants.levelFromSource = "replay_pause";
		RALVENIXGameConstants.noOfRulesNotFollowed = 0;
		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("Replay Level Missions " + GameManager.gameManager.thisLevelNumber, "Source", "Pause Screen", 1);
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("Replay Level Night " + GameManager.gameManager.thisLevelNumber, "Source", "Pause Screen", 1);
		} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
			// Only the "Day", "Dusk" and "Night" strings are logged; any other free-drive mode
			// string logs nothing.
			if (RALVENIXGameConstants.freeDriveModeString == "Day") {
				GAHelper.LogEvent ("FD Day Replay", "Source", "Pause Screen", 1);
			} else if (RALVENIXGameConstants.freeDriveModeString == "Dusk") {
				GAHelper.LogEvent ("FD Dusk Replay", "Source", "Pause Screen", 1);
			} else if (RALVENIXGameConstants.freeDriveModeString == "Night") {
				GAHelper.LogEvent ("FD Night Replay", "Source", "Pause Screen", 1);
			}
		} else {
			GAHelper.LogEvent ("Replay Level Academy " + GameManager.gameManager.thisLevelNumber, "Source", "Pause Screen", 1);
		}
		if (!GameManager.gameManager.isFreeMode) {
			LevelDataManager.instance.RestartLevel (GameManager.gameManager.thisLevelNumber);
		}
		else {
			LevelDataManager.instance.RestartFreeDrive ();
		}

		// Log End Level Event
		GAHelper.LogFirebaseEvent (
			"end_level",
			"chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (),
			"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : GameManager.gameManager.thisLevelNumber.ToString (),
			"closing_coin_balance", ScoreManager.GetCoinBalance (),
			"closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned,
			"end_reason", "abandoned_pause_restart",
			"coin_earned", GameManager.gameManager.totalCoinEarned,
			"stars", 0,
			"xp_earned", 0,
			"coin_deducted", GameManager.gameManager.totalCreditsDeducted,
			"level_time", (int)(System.DateTime.Now - GameManager.gameManager.levelStartTime).TotalSeconds,
			"revive_video_watched", RALVENIXGameConstants.reviveVideoWatched
		);
	}

	/// <summary>
	/// Cancels the restart prompt and brings the pause panel back.
	/// </summary>
	public void RestartNo(){
		pausePanel.SetActive (true);
		reallyWantToRestartPanel.SetActive (false);
	}
	#endregion // Really_Want_To_RESTART_Panel

	/// <summary>
	/// Loads Settings on top of the current scene. Then, if the "Pause" scene is loaded, unloads it
	/// and resets time scale to 1.
	/// </summary>
	public void OpenSettings(){
		GAHelper.LogEvent ("Open Settings", "Source", "Pause Screen", 1);
		Application.LoadLevelAdditive ("Settings");
		UIManager.ui.onScreenUIPanel.SetActive (false);

		if(GetLoadedSceneByName ("Pause")){
			SceneManager.UnloadScene ("Pause");
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Static handle to the latest instance, assigned in Awake.
	/// </summary>
	public static Pause pause = null;

	//-----SOUND RELATED FUNCTION-----/

	public Toggle soundON, soundOFF;

	/// <summary>
	/// Sprites shared by the music and SFX buttons to show on or mute.
	/// </summary>
	public Sprite audioMuteButton, audioOnButton;
	public Button musicButton, sfxButton;

	/// <summary>
	/// Copies the slider value into the static volume, then has every ControlSFX in the loaded
	/// scenes reapply its volume.
	/// </summary>
	public void UpdateSFX(){
		RALVENIXGameConstants.sfx = sfxSlider.value;
		ControlSFX[] sfxArr = FindObjectsOfType<ControlSFX>();
		if (sfxArr.Length > 0) {
			for (int i = 0; i < sfxArr.Length; i++) {
				sfxArr[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// The same as UpdateSFX, for music and ControlMusic.
	/// </summary>
	public void UpdateMusic(){
		RALVENIXGameConstants.music = musicSlider.value;
		ControlMusic[] musicArr = FindObjectsOfType<ControlMusic>();
		if (musicArr.Length > 0) {
			for (int i = 0; i < musicArr.Length; i++) {
				musicArr[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// A missing key reads as on (1), as ControlMusic reads it, so the first tap mutes.
	/// </summary>
	public void toggleMusic(){
		if (PlayerPrefs.GetInt ("MUSIC_STATE", 1) == 0) {
			GAHelper.LogEvent ("Music - Off", "Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 1);
			PlayerPrefs.Save ();
			musicButton.image.sprite = audioOnButton;
		} else {
			musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("Music - On", "Tapped");
			PlayerPrefs.SetInt ("MUSIC_STATE", 0);
			PlayerPrefs.Save ();
		}

		ControlMusic[] musicArr = FindObjectsOfType<ControlMusic>();
		if (musicArr.Length > 0) {
			for (int i = 0; i < musicArr.Length; i++) {
				musicArr[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// Flips SFX_STATE (a missing key counts as 1, so the first tap mutes), saves it, updates the
	/// button sprite and has each ControlSFX reapply its volume.
	/// </summary>
	public void toggleSFX(){
		if (PlayerPrefs.GetInt ("SFX_STATE", 1) == 0) {
			GAHelper.LogEvent ("SFX - On", "Tapped");
			PlayerPrefs.SetInt ("SFX_STATE", 1);
			PlayerPrefs.Save ();
			sfxButton.image.sprite = audioOnButton;
		} else {
			sfxButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("SFX - Off", "Tapped");
			PlayerPrefs.SetInt ("SFX_STATE", 0);
			PlayerPrefs.Save ();
		}
		ControlSFX[] sfxArr = FindObjectsOfType<ControlSFX>();
		if (sfxArr.Length > 0) {
			for (int i = 0; i < sfxArr.Length; i++) {
				sfxArr[i].UpdateVolume();
			}
		}
	}

	/// <summary>
	/// Drives both MUSIC_STATE and SFX_STATE from the soundON toggle: off writes 0 to both, and on
	/// writes 1 to both. It then refreshes every ControlMusic and ControlSFX.
	/// </summary>
	public void MuteSounds(bool isMute){

		Debug.Log("mylog ---> All musics and SFX ---> " + soundON.isOn);

		if (! soundON.isOn) {
			GAHelper.LogEvent ("Music & SFX - Off", "Tapped");
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "sounds_on", "source", "pause_screen");
			PlayerPrefs.SetInt ("MUSIC_STATE", 0);
			PlayerPrefs.SetInt ("SFX_STATE", 0);
			PlayerPrefs.Save ();
		} else {
			GAHelper.LogEvent ("Music & SFX - On", "Tapped");
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "sounds_off", "source", "pause_screen");
			PlayerPrefs.SetInt ("MUSIC_STATE", 1);
			PlayerPrefs.SetInt ("SFX_STATE", 1);
			PlayerPrefs.Save ();
		}
		ControlMusic[] musicArr = FindObjectsOfType<ControlMusic>();
		if (musicArr.Length > 0) {
			for (int i = 0; i < musicArr.Length; i++) {
				musicArr[i].UpdateVolume();
			}
		}
		ControlSFX[] sfxArr = FindObjectsOfType<ControlSFX>();
		if (sfxArr.Length > 0) {
			for (int i = 0; i < sfxArr.Length; i++) {
				sfxArr[i].UpdateVolume();
			}
		}
	}

	public Sprite btnSprite_fill;
	public Sprite btnSprite_empty;

	/// <summary>
	/// Read in Awake to show the saved volumes, and read by UpdateSFX and UpdateMusic when they
	/// change.
	/// </summary>
	public Slider sfxSlider;
	public Slider musicSlider;
	public Text sfxValueText;
	public Text musicValueText;

	public string[] quitTextOptions = new string[] { string.Empty, string.Empty };

	/// <summary>
	/// Only logs analytics; volume changes go through UpdateSFX.
	/// </summary>
	public void SliderClickedSFX(){
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "sfx_slider", "source", "pause_screen"); 
	}

	public void SliderClickedMusic(){
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "music_slider", "source", "pause_screen"); 
	}
		
	/// <summary>
	/// Records the pause screen as the garage source, then replaces the current scene with Garage.
	/// </summary>
	public void Garage(){
		RALVENIXGameConstants.garageSource = "pause_screen";
		SceneManager.LoadScene ("Garage");
	}

	/// <summary>
	/// num 1 marks the right-hand buttons as selected, and anything else marks the left-hand ones.
	/// "drive" stores num as passed, and 1 sets ControlsFlipped as FlipControls does.
	/// </summary>
	public void SelectControl(int num)
	{
		if (num == 1)
		{
			GAHelper.LogEvent("RHD", "Tapped");
			lhcSelectBtn.SetActive (true);
			lhcSelectedBtn.SetActive (false);
			rhcSelectBtn.SetActive (false);
			rhcSelectedBtn.SetActive (true);
		}
		else
		{
			GAHelper.LogEvent("LHD", "Tapped");
			lhcSelectBtn.SetActive (false);
			lhcSelectedBtn.SetActive (true);
			rhcSelectBtn.SetActive (true);
			rhcSelectedBtn.SetActive (false);
		}
		
		// UpdateDrive runs after "drive" is written but before ControlsFlipped is set.
		PlayerPrefs.SetInt("drive",num);
		if (UIManager.ui != null)
			UIManager.ui.UpdateDrive();
			
		if(num == 1)
		{
			RALVENIXGameConstants.ControlsFlipped = true;
		}
		else
		{
			RALVENIXGameConstants.ControlsFlipped = false;
		}
	}
	
	/// <summary>
	/// Selecting steering writes CurrentControl 0 only in memory. PlayerPrefs.Save just flushes
	/// earlier pending writes. With a game manager present, the drive is set to right hand.
	/// </summary>
	public void SelectSteeringControl()
	{
		SteeringControlBtn.interactable = false;
		TouchControlBtn.interactable = true;
		TiltControlBtn.interactable = true;
		
		PlayerPrefs.Save();
		
		RALVENIXGameConstants.CurrentControl = 0;
		
		GAHelper.LogEvent("Controls Selected - Touch - RHD (Settings menu)", "Tapped");
		
		if(GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;

			UIManager.ui.UpdateDrive();
		}
	}
	
	/// <summary>
	/// Touch sets CurrentControl 1 and, like steering, uses the right-hand drive.
	/// </summary>
	public void SelectTouchControl()
	{
		SteeringControlBtn.interactable = true;
		TouchControlBtn.interactable = false;
		TiltControlBtn.interactable = true;
		
		PlayerPrefs.Save();
		
		RALVENIXGameConstants.CurrentControl = 1;
		
		if(GameManager.gameManager != null)
		{
			GameManager.gameManager.currentDrive = GameManager.allDrives.RIGHT_HAND;
			
			UIManager.ui.UpdateDrive();
		}
	}
	
	/// <summary>
	/// Tilt sets CurrentControl 2 and switches the game manager's drive to the accelerometer, after
	/// UpdateDrive has run.
	/// </summary>
	public void SelectTiltControl()
	{
		SteeringControlBtn.interactable = true;
		TouchControlBtn.interactable = true;
		TiltControlBtn.interactable = false;
		
		PlayerPrefs.Save();
		RALVENIXGameConstants.CurrentControl = 2;
		
		if(GameManager.gameManager != null)
		{
			UIManager.ui.UpdateDrive();

			GameManager.gameManager.currentDrive = GameManager.allDrives.ACCELEROMETER;
		}
		GAHelper.LogEvent("Controls Selected - Tilt (Settings menu)", "Tapped");
	}


	/// <summary>
	/// Toggles the static transmission flag and swaps the on/off indicators to match. The UI is
	/// refreshed only when a game manager exists.
	/// </summary>
	public void MaultransmissionBtn()
	{
		if(RALVENIXGameConstants.IsManualTransmission == false)
		{
			RALVENIXGameConstants.IsManualTransmission = true;
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
			GAHelper.LogEvent("MD - ON (Settings Menu)", "Tapped");
		}
		else
		{
			RALVENIXGameConstants.IsManualTransmission = false;
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
			GAHelper.LogEvent("MD - OFF (Settings Menu)", "Tapped");
		}
		if(GameManager.gameManager != null)
		{
			UIManager.ui.UpdateDrive();
		}
	}
}

/*
 * Runs a level-select screen. It shows the coin balance (refreshed every frame), a random garage
 * car image, the car-unlock blip and a one-time welcome panel, and it turns button taps into scene
 * loads. Starting a level or a free drive first adds the Loading scene and sets gameState. A
 * coroutine then waits 0.1 s, loads a base road-signs scene in single mode and adds the level
 * scene on top of it. The base scene depends on gameMode or the free-drive choice and is picked at
 * random for normal and mission levels. Players without the no-ads purchase cannot start levels
 * past Grace_plays while offline.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LevelSelect : MonoBehaviour 
{
	public                           Text                            coinBalance;
	public 							 GameObject 					 CarUnlockBlip;
	public							 Image							 CarOnGarageBtn;
	/// <summary>
	/// Static so the choice outlives the scene change; holds the DriveMode value last passed to
	/// OpenFreeDrive.
	/// </summary>
	public static int 				 FreeDriveRestartNumber;
	public							 GameObject						 levelCarUnlockedPanel;
	public							 Image							 unlockedCarImage;
	public							 Sprite[]						 carImages;
	/// <summary>
	/// Level name replayed by LevelCarUnlockedPanelPopup.
	/// </summary>
	string 							 tempLevelNo;
	public							 GameObject						 noInternetPopup;
	public							 Text							 noInternetText;
	public GameObject					WelcomePanel;
	void Awake()
	{
		Debug.Log("CURRENT REWARD DATE"+PlayerPrefs.GetInt("currentDay"));
		

	}

	void Start ()
	{
		GAHelper.LogFirebaseEvent ("screen", new object[]{ "screen_type", "level_select_screen" });
		 
		coinBalance.text					= ScoreManager.GetCoinBalance().ToString();
		// Integer Random.Range excludes its maximum, so a texture named "1" to "4" is loaded from
		// Resources for the garage button.
		CarOnGarageBtn.sprite				= GetSpriteFromResources(UnityEngine.Random.Range(1,5).ToString());
		noInternetText.text					= RALVENIXGameConstants.Grace_plays_message;

		// A Pause scene left additively loaded by gameplay is unloaded. timeScale is then set to 1
		// regardless, so arriving from any paused state resumes time.
		if (GetLoadedSceneByName ("Pause")) 
		{
			SceneManager.UnloadScene ("Pause");
			Time.timeScale					= 1;

		}
		Time.timeScale						= 1;





        if (WelcomePanel)
        {
            // Shown until WelcomeStart stores 1 under this key.
            WelcomePanel.SetActive(PlayerPrefs.GetInt("WelcomePanelDisplayed", 0) == 0);
        }
    }


	public void WelcomeStart()
	{
		PlayerPrefs.SetInt("WelcomePanelDisplayed", 1);
		if (WelcomePanel)
		{
			WelcomePanel.SetActive(false);
		}
	}
	public bool GetLoadedSceneByName(string name) 
	{
		// Checks only the scenes loaded right now, by exact name.
		for (int i = 0; i < SceneManager.sceneCount; i ++) 
		{
			if (SceneManager.GetSceneAt (i).name	== name) 
			{
				return true;
			}
		}
		return false;
	}

	private Sprite GetSpriteFromResources(string name)
	{
		// The resource must be a Texture2D; the whole texture becomes the sprite at 100 pixels per
		// unit.
		Texture2D texture					= Resources.Load(name) as Texture2D;
		// Pivot is given as a 0..1 fraction of the rect: the centre.
		return Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2 (0.5f, 0.5f), 100.0f);
	}

	void Update () {
		coinBalance.text						= ScoreManager.GetCoinBalance().ToString();
		// Polled every frame, so the blip follows the flag without any event wiring.
		if(RALVENIXGameConstants.CarUnlockBlip)
		{
			CarUnlockBlip.SetActive(true);
		}
		else
		{
			CarUnlockBlip.SetActive(false);
		}
	}

	public void StartLevel(string levelNo)
	{
		RALVENIXGameConstants.levelFromSource = "level_select";
		// Only the second digit run becomes the level number, so levelNo needs letters, digits,
		// letters, digits. Example "Level1_5": Alpha_1 "Level", Numeric_1 "1", Alpha_2 "_",
		// Numeric_2 "5", so startLevelNo is 5.
		Regex regex 							= new Regex(@"(?<Alpha_1>[a-zA-Z_]*)(?<Numeric_1>[0-9]*)(?<Alpha_2>[a-zA-Z_]*)(?<Numeric_2>[0-9]*)");
		Match match 							= regex.Match(levelNo);
		string alpha_1 							= match.Groups["Alpha_1"].Value;
		string numeric_1 						= match.Groups["Numeric_1"].Value;
		string alpha_2 							= match.Groups["Alpha_2"].Value;
		string numeric_2 						= match.Groups["Numeric_2"].Value;
		RALVENIXGameConstants.startLevelNo 			= Convert.ToInt32(numeric_2);
		Debug.Log("mylog ---> startLevelNo : " + RALVENIXGameConstants.startLevelNo);

		// First tap of level 1 ever logs this event once.
		if(RALVENIXGameConstants.startLevelNo == 1 && !PlayerPrefs.HasKey("FTUE_tap_level_1"))
		{
			PlayerPrefs.SetString ("FTUE_tap_level_1", "oneTime");
			GAHelper.LogFirebaseEvent ("ftue_tap_level_1", new object[]{ "tap", "tap" });
		}
		// No-ads buyers skip the grace-play check and may start any level offline.
		if(RALVENIXGameConstants.NoAdsPurchased)
		{
			SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
			// Remembered so LevelCarUnlockedPanelPopup can relaunch the same level.
			RALVENIXGameConstants.DirectLevel_FromCarUnlock		= levelNo;
			RALVENIXGameConstants.gameState						= GameStates.GAME_PLAY;
			
			if(RALVENIXGameConstants.gameMode == GameMode.NONE)
			{
				StartCoroutine ("StartSceneCo",levelNo);
			}
			else if(RALVENIXGameConstants.gameMode == GameMode.NIGHT)
			{
				StartCoroutine ("StartSceneCoNight",levelNo);
			}
			else if(RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
			{
				StartCoroutine ("StartSceneCoChallenge",levelNo);
			}
		}
		else
		{
			Debug.Log("START LEVEL NUMBER"+RALVENIXGameConstants.startLevelNo+" "+RALVENIXGameConstants.Grace_plays);
			// Example with Grace_plays 3: offline, levels 1 to 3 still load and level 4 shows the
			// popup.
			if(RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable)
			{
				noInternetPopup.SetActive(true);
				GAHelper.LogFirebaseEvent ("graceplay_popup", new object[]{ "shown", "popup_shown" });
			}
			else
			{
				SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
				RALVENIXGameConstants.DirectLevel_FromCarUnlock		= levelNo;
				RALVENIXGameConstants.gameState						= GameStates.GAME_PLAY;
				if(RALVENIXGameConstants.gameMode == GameMode.NONE)
				{
					StartCoroutine ("StartSceneCo",levelNo);
				}
				else if(RALVENIXGameConstants.gameMode == GameMode.NIGHT)
				{
					StartCoroutine ("StartSceneCoNight",levelNo);
				}
				else if(RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
				{
					StartCoroutine ("StartSceneCoChallenge",levelNo);
				}
			}
		}
	}

	IEnumerator StartSceneCo(string levelno)
	{
		// 0 or 1, so day and dusk are equally likely.
		int tempRandomLevel 					= UnityEngine.Random.Range(0,2);
		// The short wait lets the additive Loading scene appear before the single-mode load
		// replaces everything.
		yield return new WaitForSeconds(0.1f);
		if(tempRandomLevel == 0)
		{
			// A single-mode load unloads all open scenes, this one and Loading included. Scene
			// loads run on a later frame, so the additive level load below is still queued and
			// ends up on top of the environment.
			SceneManager.LoadScene("roadsigns");
		}
		else
		{
			SceneManager.LoadScene("roadsigns_dusk");
		}
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	IEnumerator StartSceneCoNight(string levelno)
	{
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns_night");
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	IEnumerator StartSceneCoChallenge(string levelno)
	{
		// 0, 1 or 2 picks day, night or dusk.
		int tempRandomLevel 					= UnityEngine.Random.Range(0,3);
		yield return new WaitForSeconds(0.1f);
		if(tempRandomLevel == 0)
		{
			SceneManager.LoadScene("roadsigns");
		}
		else if(tempRandomLevel == 1)
		{
			SceneManager.LoadScene("roadsigns_night");
		}
		else
		{
			SceneManager.LoadScene("roadsigns_dusk");
		}
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	public void LevelCarUnlockedPanelPopup()
	{
		// Replays the stored level through StartSceneCo, so only day or dusk environments are used
		// whatever gameMode is.
		SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
		RALVENIXGameConstants.gameState						= GameStates.GAME_PLAY;
		// The level last started, kept in DirectLevel_FromCarUnlock across scene loads.
		tempLevelNo											= RALVENIXGameConstants.DirectLevel_FromCarUnlock;
		StartCoroutine ("StartSceneCo",tempLevelNo);
	}

	public void OpenStore()
	{
		GAHelper.LogEvent("Open Store", "Source", "Level Select", 1);
		GAHelper.LogRichEvent("Open Store");
		GAHelper.LogFirebaseEvent ("screen_button_tap", new object[]{ "button_name", "store", "source", "level_select_screen" });
		RALVENIXGameConstants.gameState						= GameStates.STORE;
		RALVENIXGameConstants.storeSource = "store";
		// Store is added over this screen; the DailyReward check below only logs.
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
		if(SceneManager.GetSceneByName("DailyReward").isLoaded)
		{
			Debug.Log("DAILY REWARD UNLOAD 3");
		}
	}

	public void BackButton()
	{
		// gameMode is reset so the next level list starts in normal mode.
		RALVENIXGameConstants.gameMode							= GameMode.NONE;	
		RALVENIXGameConstants.gameState							= GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene("ChapterSelect");
	}

	public void GarageBtn()
	{
		print("OPEN GARAGE************");
		GAHelper.LogEvent("Open Garage", "Source" ,"Level Select Screen", 1);
		GAHelper.LogFirebaseEvent ("screen_button_tap", new object[]{ "button_name", "garage", "source", "level_select_screen" });
		// Garage source flags are set before the scene switch so they are in place when Garage
		// loads.
		RALVENIXGameConstants.GarageFromLevelSelect			= true;
		RALVENIXGameConstants.garageSource = "level_select";
		SceneManager.LoadScene("Garage");
	}

	public void SettingsBtn()
	{
		GAHelper.LogFirebaseEvent ("screen_button_tap", new object[]{ "button_name", "setting", "source", "level_select_screen" });
		SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
	}

	public void OpenFreeDrive(int DriveMode)
	{
		// Free drive needs a network or either purchase. Otherwise the popup is shown and
		// noInternetPopupShown is set, which the next allowed call logs and clears.
		if(Application.internetReachability != NetworkReachability.NotReachable || RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased)
		{
			if(RALVENIXGameConstants.noInternetPopupShown)
			{
				GAHelper.LogEvent("Grace Play - Internet on", "Tapped");
				RALVENIXGameConstants.noInternetPopupShown			= false;
			}

			RALVENIXGameConstants.gameState							= GameStates.GAME_PLAY;
			FreeDriveRestartNumber								= DriveMode;
			// Cases 1 to 3 add Loading and start the matching environment; 4 and 5 switch to their
			// own level-select scenes without Loading. Any other value matches no case.
			switch(DriveMode)
			{
			case 1:
				GAHelper.LogEvent("Select Free Drive - Day", "Tapped");
				RALVENIXGameConstants.freeDriveModeString		= "Day";
				// Same additive Loading load as in StartLevel, made through the older Application
				// API.
				Application.LoadLevelAdditive("Loading");
				StartCoroutine(StartFreeDrive_Day());	
				break;
			case 2:
				GAHelper.LogEvent("Select Free Drive - Dusk", "Tapped");
				RALVENIXGameConstants.freeDriveModeString			= "Dusk";
				Application.LoadLevelAdditive("Loading");
				StartCoroutine(StartFreeDrive_Dusk());	
				break;
			case 3:
				GAHelper.LogEvent("Select Free Drive - Night", "Tapped");
				RALVENIXGameConstants.freeDriveModeString			= "Night";
				Application.LoadLevelAdditive("Loading");
				StartCoroutine(StartFreeDrive_Night());	
				break;
			case 4:
				GAHelper.LogEvent("Select Fog", "Tapped");
				SceneManager.LoadScene ("LevelSelect_fog");
				break;
			case 5:
				GAHelper.LogEvent("Select Snow", "Tapped");
				SceneManager.LoadScene ("LevelSelect_snow");
				break;
			}
		}
		else
		{
			noInternetPopup.SetActive(true);
			GAHelper.LogEvent("Grace Play - Popup Shown", "Tapped");
			RALVENIXGameConstants.noInternetPopupShown		= true;
		}
	}

	public IEnumerator StartFreeDrive_Day()
	{
		// Set before the wait so the mode is in place when Level_free loads.
		RALVENIXGameConstants.CurFreeDriveMode				= RALVENIXGameConstants.FreeDriveMode.DAY;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns");
		SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Dusk()
	{
		RALVENIXGameConstants.CurFreeDriveMode				= RALVENIXGameConstants.FreeDriveMode.DUSK;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns_dusk");
		SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
	}

	public IEnumerator StartFreeDrive_Night()
	{
		RALVENIXGameConstants.CurFreeDriveMode				= RALVENIXGameConstants.FreeDriveMode.NIGHT;
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("roadsigns_night");
		SceneManager.LoadScene("Level_free", LoadSceneMode.Additive);
	}
}

/*
 * Turns the Escape key, which Unity also raises for the Android back button, into one back action
 * per press. Awake keeps a single instance alive across scene loads, and Update checks for the key
 * every frame. Each press walks a fixed priority chain: an open popup, then a Deals object, then a
 * loaded Store scene, then Settings, then rules for the ChapterSelect, LevelSelect, GameOver and
 * Garage scenes. The branch taken depends on flags in RALVENIXGameConstants, which this code
 * sometimes clears, so one press handles one layer and the next press handles the layer below it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RALVENIXBackButtonHelper : MonoBehaviour {


	/// <summary>
	/// The first helper to wake. Any later copy sees it and destroys itself, so only one Update
	/// reacts to each key press.
	/// </summary>
	private static RALVENIXBackButtonHelper instance = null;

	void Awake(){
		if (instance) {
			Destroy (gameObject);
			// The return is needed because Destroy only takes effect at the end of the frame.
			// Without it, a duplicate would overwrite instance and mark itself persistent.
			return;
		}
		instance = this;
		// Keeps this object through SceneManager.LoadScene calls, including the ones this Update
		// makes.
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only in the frame the key goes down, so holding the key steps back
		// once.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            Debug.Log("DAILY REWARD OPEN" + RALVENIXGameConstants.DailyRewardOpen);
            // An open popup panel comes before every other rule. The null checks skip this step
            // when there is no PopupScript instance or panel.
            if (PopupScript.instance != null && PopupScript.instance.popupPanel != null && PopupScript.instance.popupPanel.activeSelf == true)
            {
                PopupScript.instance.popupPanel.SetActive(false);
            }
            else
            {
                //FOR DEALS SCENE
                if (FindObjectOfType<Deals>() != null)
                {
                    if (FindObjectOfType<Deals>() != null)
                    {
                        // When any Deals object is loaded, BackFromDeals handles the press and
                        // nothing below runs.
                        FindObjectOfType<Deals>().BackFromDeals();
                    }
                }
                else
                {
                    //FOR UNLOADING STORE SCENE FOR ALL SCENES
                    if (RALVENIXGameConstants.isStoreLoaded == true && RALVENIXGameConstants.SettingsOpen == false && RALVENIXGameConstants.DailyRewardOpen == false)
                    {
                        // This branch is reached only when the store flag is set and neither the
                        // Settings flag nor the daily reward flag is set. The flag is cleared
                        // first, so the next press falls through to the scene rules.
                        RALVENIXGameConstants.isStoreLoaded = false;
                        // ChapterSelect, Garage and any scene whose name contains "roadsigns" come
                        // back with the banner hidden. Every other scene gets the banner shown
                        // again.
                        if (SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name.Contains("roadsigns"))
                        {
                            RALVENIXAdHelper.ToggleBanner(false);
                        }
                        else
                        {
                            RALVENIXAdHelper.ToggleBanner(true);
                        }
                        Debug.Log("STORE UNLOAD1");
                        // Removes only the Store scene from the loaded set; the active scene
                        // stays.
                        SceneManager.UnloadScene("Store");
                        // A single-mode load of ChapterSelect also drops any other scene still
                        // loaded with it.
                        if (SceneManager.GetActiveScene().name == "ChapterSelect")
                        {
                            SceneManager.LoadScene("ChapterSelect");
                        }
                    }
                    else if (RALVENIXGameConstants.SettingsOpen == true)
                    {
                        Settings.settings.GoBack();
                    }
                    else if (SceneManager.GetActiveScene().name == "ChapterSelect" && !RALVENIXGameConstants.isStoreLoaded && !RALVENIXGameConstants.DailyRewardOpen)
                    {
                        if (RALVENIXGameConstants.SettingsOpen == true)
                        {
                            Settings.settings.GoBack();
                        }
                        else
                        {
                            // A sceneCount above 1 means another scene is still loaded beside
                            // ChapterSelect, and reloading ChapterSelect clears it. When
                            // ChapterSelect is the only loaded scene, back leaves to Intro.
                            if (SceneManager.sceneCount > 1)
                            {
                                RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                                RALVENIXGameConstants.gameMode = GameMode.NONE;
                                SceneManager.LoadScene("ChapterSelect");
                            }
                            else
                            {
                                RALVENIXGameConstants.gameState = GameStates.INTRO;
                                SceneManager.LoadScene("Intro");
                            }
                        }
                    }
                    else
                    {
                        // The reward part of this test fails only when DailyRewardOpen,
                        // isRewardedScreenOpen and ShowingDailyRewardsFromFreeGift are all set. If
                        // any one of them is clear, a LevelSelect scene with no store loaded
                        // enters here.
                        if (SceneManager.GetActiveScene().name.Contains("LevelSelect") && !RALVENIXGameConstants.isStoreLoaded && (!RALVENIXGameConstants.DailyRewardOpen || !RALVENIXGameConstants.isRewardedScreenOpen || !RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift))
                        {
                            Debug.Log("DAILY REWARD OPEN" + RALVENIXGameConstants.DailyRewardOpen);
                            // One layer closes per press, in this order: Settings, then the daily
                            // reward flag, then the rewarded screen, and only then the move back
                            // to ChapterSelect.
                            if (RALVENIXGameConstants.SettingsOpen == true)
                            {
                                Settings.settings.GoBack();
                            }
                            else if (RALVENIXGameConstants.DailyRewardOpen)
                            {
                                // Clearing the flag is the whole action; this code closes no
                                // object here.
                                RALVENIXGameConstants.DailyRewardOpen = false;
                                Debug.Log("DAILY REWARD UNLOAD 1");
                            }
                            else if (RALVENIXGameConstants.isRewardedScreenOpen || RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift)
                            {
                                // The rewarded screen shown by a DailyRewardButton is closed before leaving.
                                RALVENIXGameConstants.isRewardedScreenOpen = RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
                                // If no DailyRewardsInterface is found, only the two flags are
                                // cleared.
                                NiobiumStudios.DailyRewardsInterface rewards = FindObjectOfType<NiobiumStudios.DailyRewardsInterface>();
                                if (rewards != null)
                                    rewards.canvas.gameObject.SetActive(false);
                            }
                            else
                            {
                                RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                                SceneManager.LoadScene("ChapterSelect");
                            }

                        }
                        else if (SceneManager.GetActiveScene().name == "GameOver")
                        {

                            // GameOver checks its layers in this order: store, daily reward,
                            // feedback panel, car-unlock popup, then the level select for the
                            // current mode. Unlike the top-level store branch, this one unloads
                            // Store without changing the banner.
                            if (RALVENIXGameConstants.isStoreLoaded == true)
                            {
                                RALVENIXGameConstants.isStoreLoaded = false;
                                SceneManager.UnloadScene("Store");
                            }
                            else if (RALVENIXGameConstants.DailyRewardOpen)
                            {
                                RALVENIXGameConstants.DailyRewardOpen = false;
                                Debug.Log("DAILY REWARD UNLOAD 2");
                            }
                            else if (GameOver._inst.FeedbackPanel.activeInHierarchy)
                            {
                                GameOver._inst.FeedbackPanel.SetActive(false);
                            }
                            else if (NewCarUnlocked.instance != null)
                            {
                                // If the instance exists but its popup flag is off, the press
                                // changes nothing. The level select branch runs only when
                                // NewCarUnlocked.instance is null.
                                if (NewCarUnlocked.instance.CarUnlockPopUpActive)
                                {
                                    NewCarUnlocked.instance.CarUnlockPopUpActive = false;
                                    SceneManager.UnloadScene("CarUnlocked");
                                }
                            }
                            else
                            {
                                RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                                // The game mode picks the scene: MISSIONS, NIGHT and FREEDRIVE
                                // each have their own, and any other mode, NONE included, uses
                                // LevelSelect.
                                if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                                {
                                    SceneManager.LoadScene("LevelSelect_Missions");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                                {
                                    SceneManager.LoadScene("LevelSelect_Night");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
                                {
                                    SceneManager.LoadScene("LevelSelect_FreeDrive");
                                }
                                else
                                {
                                    SceneManager.LoadScene("LevelSelect");
                                }
                            }

                        }

                        else if (SceneManager.GetActiveScene().name == "Garage" && !RALVENIXGameConstants.isStoreLoaded)
                        {
                            if (BaseGarage._inst.CarLockedPopUp.activeInHierarchy || BaseGarage._inst.NotEnoughCoinsSlider.activeInHierarchy)
                            {
                                // Both Later methods are called, whichever of the two popups is
                                // active.
                                BaseGarage._inst.LaterCar();
                                BaseGarage._inst.LaterColorSlider();
                            }
                            else if (RALVENIXGameConstants.GarageFromLevelSelect)
                            {

                                // The flag is cleared before loading, so a later Garage visit
                                // without it set returns to ChapterSelect.
                                RALVENIXGameConstants.GarageFromLevelSelect = false;
                                RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                                if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                                {
                                    SceneManager.LoadScene("LevelSelect_Missions");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                                {
                                    SceneManager.LoadScene("LevelSelect_Night");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
                                {
                                    SceneManager.LoadScene("LevelSelect_FreeDrive");
                                }
                                else
                                {
                                    SceneManager.LoadScene("LevelSelect");
                                }

                            }

                            else if (RALVENIXGameConstants.GarageFromLevelEnd)
                            {

                                // GarageFromLevelSelect is checked first. If both origin flags are
                                // set, this press clears only that one and GarageFromLevelEnd
                                // stays set.
                                RALVENIXGameConstants.GarageFromLevelEnd = false;
                                RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

                                if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                                {
                                    SceneManager.LoadScene("LevelSelect_Missions");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                                {
                                    SceneManager.LoadScene("LevelSelect_Night");
                                }
                                else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
                                {
                                    SceneManager.LoadScene("LevelSelect_FreeDrive");
                                }
                                else
                                {
                                    SceneManager.LoadScene("LevelSelect");
                                }
                            }

                            else
                            {

                                // With neither origin flag set, the Garage returns to
                                // ChapterSelect and the mode is reset to NONE.
                                RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                                RALVENIXGameConstants.gameMode = GameMode.NONE;
                                SceneManager.LoadScene("ChapterSelect");

                            }

                        }

                    }
                }
            }
		}
	}
    void OnDestroy()
    {
    }
}

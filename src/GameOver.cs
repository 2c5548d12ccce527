/*
 * Runs the end-of-level screen. Awake totals the coins earned this level, shows the stored balance
 * and may add a car-offer scene on top. Start reads the values the finished level left in static
 * fields, GameManager.gameManager and PlayerPrefs. From them it fills the status text, stars, coin
 * labels and buttons, logs analytics and writes unlock flags for the next level and for modes
 * reached by XP. Update keeps the balance label, car blip and purchase buttons in step with static
 * purchase flags every frame. The public methods are button handlers that load scenes, replay or
 * advance levels, start purchases or rewarded videos, or change the stored coin balance, so Start
 * must run only after the level has filled those shared values.
 */
using System;
using Prime31;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Unity component whose lifecycle methods build the screen once and refresh it per frame, and
/// whose public methods are wired to UI buttons.
/// </summary>
public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Written in Awake, every frame in Update and again after a coin reward, so it always shows
    /// the stored balance rather than a cached one.
    /// </summary>
    public Text coinBalance;
    /// <summary>
    /// Receives the texture that LoadYoYo decodes from a file in persistent storage.
    /// </summary>
    public UnityEngine.UI.RawImage yoyoRawImage;
    public GameObject nextButton;
    /// <summary>
    /// Start indexes entries 0, 1 and 2 directly, so the array needs at least three objects or
    /// Start throws before finishing.
    /// </summary>
    public GameObject[] star;
    public Sprite StarON;
    public Sprite StarOff;
    public Text LevelStatusText;
    public Text LevelLoseTryAgain;
	public GameObject FeedbackPanel;
	public GameObject CarUnlockBlip;
	public Image CarOnGarageBtn;
	public GameObject RateUSButton;
	/// <summary>
	/// Filled by LoadYoYo from PlayerPrefs for the image it just showed; Yoyo opens it, or a fixed
	/// store page when it is null or empty.
	/// </summary>
	public string yoyoClickURL;
	/// <summary>
	/// Set in Awake only while null, so the first GameOver to wake keeps the slot; nothing in this
	/// class clears it.
	/// </summary>
	public static GameOver _inst;

	/// <summary>
	/// One flag per dynamic car, copied in Awake from the static array and passed to the car-offer
	/// check.
	/// </summary>
	public List<bool> _CarPopUpshown = new List<bool> ();

	public Text ComboPrice;
	public Text NoAdsPrice;

	/// <summary>
	/// Deactivated in Start during free drive; entries must not be null or the loop throws.
	/// </summary>
	public GameObject[] objectsToHideForFreeDrive;

	public GameObject freeDriveButtonsPanel;

	public GameObject ComboButton;
	public GameObject NoAdsButton;
	public GameObject FreeDrivePopUp;
	public Text  FreeDriveCoinsText;
	public GameObject ChallengeUnlockedPopUp;
	public Text  ChallengeCoinsText;
	public GameObject RateUsPanel;
	private bool isShowingCarUnlockPopup = false;

	public GameObject doubleCoinButton;
	public GameObject levelCarUnlockedPanel;
	public Text unlockedCarText;
	public Image unlockedCarImage;
	public Sprite[] carImages;

	/// <summary>
	/// Mirror of the per-level counter kept in PlayerPrefs; only RewardDoubleCoins reads and bumps
	/// it.
	/// </summary>
	public int doubleCoinVideoCount = 0;

	/// <summary>
	/// Sum of bonus and rewarded coins taken in Awake, e.g. 40 bonus plus 60 reward gives 100;
	/// RewardDoubleCoins adds this amount to the balance once and then doubles it for display.
	/// </summary>
	public int totalCoinsEarned = 0;
	public Text LevelRewardText;
	public Text LevelBonusText;
	public Text TotalCoinText;

	/// <summary>
	/// Shown by OpenNextLevel only when no-ads was not bought, the next level is past the
	/// grace-play count and the device reports no network.
	/// </summary>
	public GameObject noInternetPopup; //when player internet turn off before next level load
	public Text noInternetText; //when player internet turn off before next level load

	/// <summary>
	/// This class only ever enables the button, four seconds into Start.
	/// </summary>
	public UnityEngine.UI.Button garageButton;

	public static bool showingApprater = false;

    /// <summary>
    /// Runs before Start, so the coin total and the balance label are ready before Start reads or
    /// shows them.
    /// </summary>
    void Awake()
    {
		// Keeps the first instance; a later GameOver leaves _inst pointing at the earlier one.
		if (_inst == null) {
			_inst = this;
		}
		// Read once here, so later changes to the static bonus or reward values don't reach
		// totalCoinsEarned on this screen.
		totalCoinsEarned = RALVENIXGameConstants.bonusCoinsEarned + RALVENIXGameConstants.rewardedCoinsEarned;
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();

		// Skipped after the combo purchase, which unlocks every car in IAP_Combo, so there is
		// nothing left to offer.
		if (!RALVENIXGameConstants.ComboPurchased) {
			// Indexes the static popup-shown array by car position, so it needs at least as many
			// entries as DynamicCars or this throws IndexOutOfRange.
			for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
				_CarPopUpshown.Add (RALVENIXGameConstants.isCarUnlockPopUpShown [i]);
			}
			// A car the player can now afford is offered once, in its own popup scene.
			if (CarAndLevelUnlockManager.OfferCarForCoins (_CarPopUpshown))
				SceneManager.LoadScene ("CarUnlocked", LoadSceneMode.Additive);
		}
    }
    // Use this for initialization
    void Start()
    {
		// Start fills the screen from what the level left behind, then decides whether the next
		// level unlocks and logs the end of the session.
		GAHelper.LogFirebaseEvent ("screen", "screen_type", "end_screen");
        // Restores normal time so the Invoke delay below and any scaled waits run at real speed; a
        // level that ended at timeScale 0 would otherwise freeze them.
        Time.timeScale = 1f;
        // Invoke uses scaled time, which is why timeScale is reset first.
        Invoke("ActivateGarageBtn", 4f);

		LoadYoYo ();

		// Price strings come from static fields and are shown as stored, with no formatting here.
		ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;
		NoAdsPrice.text = RALVENIXGameConstants.No_Ads_IAP;

		noInternetText.text = RALVENIXGameConstants.Grace_plays_message; //When player internet turn off before next level

		// Checked on every end screen, so a balance of exactly 3000 reports the achievement each
		// time; 2999 does not.
		if(ScoreManager.GetCoinBalance() >= 3000){
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Mark_Of_Excellence);
		}

		// The key is written before logging, so the event fires only on the first end of level 1
		// on this device.
		if(GameManager.gameManager.thisLevelNumber == 1 && !PlayerPrefs.HasKey("FTUE_end_level_1"))
		{
			PlayerPrefs.SetString("FTUE_end_level_1", "oneTime");
			GAHelper.LogFirebaseEvent("ftue_end_level_1", "tap", "tap");
		}

		// Free drive hides the level-flow objects, logs its own loss events for the current time
		// of day and shows its own button panel.
		if (RALVENIXGameConstants.isPlayingFreeDrive) {
			for (int i = 0; i < objectsToHideForFreeDrive.Length; i++) {
				objectsToHideForFreeDrive [i].SetActive (false);
			}

			// Each mode logs the same four events under a different prefix; a mode outside DAY,
			// DUSK and NIGHT logs nothing here but still gets the free drive panel.
			if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DAY) {
				GAHelper.LogEvent ("Lose Free Drive Day", "Tapped");
				GAHelper.LogEvent ("Lose Free Drive Day", "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Day", "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Day", "closing coin balance", (ScoreManager.GetCoinBalance ()).ToString ());
			} else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DUSK) {
				GAHelper.LogEvent ("Lose Free Drive Dusk", "Tapped");
				GAHelper.LogEvent ("Lose Free Drive Dusk", "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Dusk", "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Dusk", "closing coin balance", (ScoreManager.GetCoinBalance ()).ToString ());
			} else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.NIGHT) {
				GAHelper.LogEvent ("Lose Free Drive Night", "Tapped");
				GAHelper.LogEvent ("Lose Free Drive Night", "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Night", "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString ());
				GAHelper.LogEvent ("Lose Free Drive Night", "closing coin balance", (ScoreManager.GetCoinBalance ()).ToString ());
			}
			freeDriveButtonsPanel.SetActive (true);
		}

		// One end event per game mode, with the level number in the name except for free drive,
		// which uses its time of day.
		if (RALVENIXGameConstants.gameMode == GameMode.ACADEMY) {
			GAHelper.LogEvent ("End Level Academy " + GameManager.gameManager.thisLevelNumber, "Tapped");
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("End Level Challenges " + GameManager.gameManager.thisLevelNumber, "Tapped");
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("End Level Night " + GameManager.gameManager.thisLevelNumber, "Tapped");
		} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
			if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DAY) {
				GAHelper.LogEvent ("End Free Drive Day", "Tapped");
			} else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DUSK) {
				GAHelper.LogEvent ("End Free Drive Dusk", "Tapped");
			}
			else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.NIGHT) {
				GAHelper.LogEvent ("End Free Drive Night", "Tapped");
			}
		}
		GAHelper.LogEvent ("End Screen", "Tapped");
		GAHelper.LogRichEvent ("End Screen");

        
        GAHelper.LogEvent("Current Credits", "Total Coins", (ScoreManager.GetCoinBalance()).ToString());
        // Logs only when the counter is a multiple of ten, e.g. 30 logs "30", 70 logs "61+", 25
        // logs nothing; a counter of 0 also passes the modulo test.
        if(RALVENIXGameConstants.GamePlayCounter % 10 == 0){
        if(RALVENIXGameConstants.GamePlayCounter > 60)
        {
                GAHelper.LogEvent("Gameplays", "61+", RALVENIXAdHelper.advertisingID);
        }
        else{
                GAHelper.LogEvent ("Gameplays", RALVENIXGameConstants.GamePlayCounter.ToString (), RALVENIXAdHelper.advertisingID);
        }
        GAHelper.LogRichEvent("Gplays - " + RALVENIXGameConstants.GamePlayCounter.ToString());
        }
		// Random.Range with int bounds returns 1 to 4, so Resources must hold textures named "1"
		// through "4".
		CarOnGarageBtn.sprite = GetSpriteFromResources (UnityEngine.Random.Range (1, 5).ToString ());
        // Prints the unlock inputs that the branches below compare.
        Debug.Log("IS NEXT LEVEL UNLOCKED" + ScoreManager.isNextLevelUnlocked(GameManager.gameManager.thisLevelNumber)+ " "+ RALVENIXGameConstants.unlockOnRetries +  " "+RALVENIXGameConstants.numberOfRetries);


        // unlockOnRetries chooses how the next level unlocks: 0 unlocks it at once through the
        // else branch, -1 never unlocks it here, and N unlocks it once numberOfRetries reaches N.
        if(RALVENIXGameConstants.unlockOnRetries != 0)
        {
            // Nothing changes when the next level is already unlocked or this is level 50, so the
            // Next button keeps its scene state.
            if (!ScoreManager.isNextLevelUnlocked(GameManager.gameManager.thisLevelNumber) && GameManager.gameManager.thisLevelNumber != 50)
            {

                // With -1 the Next button is disabled and no unlock key is written.
                if (RALVENIXGameConstants.unlockOnRetries == -1)
                {
                    nextButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
                else if (RALVENIXGameConstants.numberOfRetries < RALVENIXGameConstants.unlockOnRetries)
                {
                    nextButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
                else
                {
                    // Every mode other than missions and night, academy and free drive included,
                    // writes the "Level_1_" key for the next level.
                    if (RALVENIXGameConstants.gameMode != GameMode.MISSIONS && RALVENIXGameConstants.gameMode != GameMode.NIGHT)
                    {
                        PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + GameManager.gameManager.nextLevelNumber, 1);
                        // Night mode unlocks by XP alone, checked each time a level unlocks here,
                        // so reaching the threshold on any such screen sets the flag.
                        if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForNightMode)
                        {
                            PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);
                            GAHelper.LogEvent("Unlocked Night Mode", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + RALVENIXGameConstants.UnlockNightMode_Coins);
                            GAHelper.LogEvent("Unlocked Night Mode","Source", "Level Unlock");
							GAHelper.LogFirebaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"source","interim_screen","action","xp","xp", RALVENIXGameConstants.reachXPForNightMode,"chapter_unlocked","night");
							GAHelper.SetUserProperty ("night_driving_unlock", 1);
                        }
                    }
                    else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                    {
                        // Missions only unlock their next mission; no mode unlocks chain from
                        // here.
                        PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Mission_1_" + GameManager.gameManager.nextLevelNumber, 1);

                    }
                    else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                    {
                        // Night levels can unlock two modes at once, because the challenge and
                        // free drive thresholds are checked separately.
                        PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Night_1_" + GameManager.gameManager.nextLevelNumber, 1);
                        if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForChallengeMode)
                        {
                            PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
                            GAHelper.LogEvent("Unlocked Challenges", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + RALVENIXGameConstants.UnlockChallenges_Coins);
                            GAHelper.LogEvent("Unlocked Challenges", "Source", "Level Unlock");
							GAHelper.LogFirebaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"source","interim_screen","action","xp","xp", RALVENIXGameConstants.reachXPForChallengeMode,"chapter_unlocked","challenges");
							GAHelper.SetUserProperty ("challenges_unlock", 1);
                        }

						if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForFreeDriveMode) {
							PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 1);
							GAHelper.LogFirebaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "source", "interim_screen", "action", "xp", "xp", RALVENIXGameConstants.reachXPForFreeDriveMode, "chapter_unlocked", "open_world");
							GAHelper.SetUserProperty ("open_world", 1);
						}
                    }
                }

            }
        }
        else
        {
            // Same writes as the retry branch, but this branch doesn't look at Level_win_lose,
            // level 50 or whether the next level is already unlocked.
            if (RALVENIXGameConstants.gameMode != GameMode.MISSIONS && RALVENIXGameConstants.gameMode != GameMode.NIGHT)
            {
                PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + GameManager.gameManager.nextLevelNumber, 1);
                if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForNightMode)
                {
                    PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);
                    GAHelper.LogEvent("Unlocked Night Mode", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + RALVENIXGameConstants.UnlockNightMode_Coins);
                    GAHelper.LogEvent("Unlocked Night Mode", "Source", "Level Unlock");
					GAHelper.LogFirebaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"source","interim_screen","action","xp","xp", RALVENIXGameConstants.reachXPForNightMode,"chapter_unlocked","night");
					GAHelper.SetUserProperty ("night_driving_unlock", 1);
                }
            }
            else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
            {
                PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Mission_1_" + GameManager.gameManager.nextLevelNumber, 1);

            }
            else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
            {
                PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Night_1_" + GameManager.gameManager.nextLevelNumber, 1);
                if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForChallengeMode)
                {
                    PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
                    GAHelper.LogEvent("Unlocked Challenges", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + RALVENIXGameConstants.UnlockChallenges_Coins);
                    GAHelper.LogEvent("Unlocked Challenges", "Source", "Level Unlock");
					GAHelper.LogFirebaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"source","interim_screen","action","xp","xp", RALVENIXGameConstants.reachXPForChallengeMode,"chapter_unlocked","challenges");
					GAHelper.SetUserProperty ("challenges_unlock", 1);
                }
				if (RALVENIXGameConstants.totalXPCount >= RALVENIXGameConstants.reachXPForFreeDriveMode) {
					PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 1);
					GAHelper.LogFirebaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "source", "interim_screen", "action", "xp", "xp", RALVENIXGameConstants.reachXPForFreeDriveMode, "chapter_unlocked", "open_world");
					GAHelper.SetUserProperty ("open_world", 1);
				}

            }
        }
        #region MY NEW CODE
        // Stamped here, so the measured time includes the wait until this screen's Start.
        GameManager.gameManager.levelOverTime = DateTime.Now;
        // For example, a level that started 95.5 seconds earlier gives 95500.
        long waitTime = (long)(GameManager.gameManager.levelOverTime - GameManager.gameManager.levelStartTime).TotalMilliseconds;
        Debug.Log("IS LEVEL WON OR LOST" + RALVENIXGameConstants.Level_win_lose);
        // Win and loss set the status text, stars and coin labels differently; the star sprites
        // are picked after this block for both.
        if (RALVENIXGameConstants.Level_win_lose)
        {
            GAHelper.LogTiming ("Win Level Academy " + GameManager.gameManager.thisLevelNumber, waitTime, "Time", "1");

			// Any count other than 3 or 2, including 0 or 1, shows the try-again text.
			if (RALVENIXGameConstants.currentStarCount == 3)
			{
				LevelStatusText.text = "WELL DONE!";
			}
			else if (RALVENIXGameConstants.currentStarCount == 2)
			{
				LevelStatusText.text = "YOU CAN DO BETTER!";
			}
			else
			{
				LevelStatusText.text = "WANT TO TRY AGAIN?";
			}



			LevelLoseTryAgain.gameObject.SetActive(false);

			// Only when the level was not rewarded does the double-coin button move; the Vector3
			// converts to the Vector2 position and its z is dropped.
			if (RALVENIXGameConstants.isLevelRewarded) {
			} else {
				doubleCoinButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (85.5f, 2.8f, 0f);
			}


			// The total label starts as the plain sum; RewardDoubleCoins later rewrites it with
			// the doubled value.
			LevelBonusText.text = RALVENIXGameConstants.bonusCoinsEarned.ToString();
			LevelRewardText.text = RALVENIXGameConstants.rewardedCoinsEarned.ToString();
			TotalCoinText.text = (RALVENIXGameConstants.bonusCoinsEarned + RALVENIXGameConstants.rewardedCoinsEarned).ToString();

            // Star objects are turned on here; which of them look lit is decided by
            // currentStarCount below.
            star[0].SetActive(true);
            star[1].SetActive(true);
            star[2].SetActive(true);
        }
        else
        {
            // A loss hides the stars and the double-coin button and moves the status and retry
            // texts into fixed positions.
            LevelStatusText.text = "OOPS! YOU CRASHED!";
            LevelStatusText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(9.4f,0f,0f);
            LevelLoseTryAgain.gameObject.SetActive(true);
            LevelLoseTryAgain.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(9.4f, -50f, 0f);
            star[0].SetActive(false);
            star[1].SetActive(false);
            star[2].SetActive(false);
			doubleCoinButton.SetActive (false);
            //for GA
            if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
            {

                GAHelper.LogEvent("Lose Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString());
                GAHelper.LogEvent("Lose Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString());
                // The revive flag is cleared once reported, so the next end screen logs 0 unless
                // another revive sets it again.
                if (RALVENIXAdHelper.GA_ReviveUsed)
                {
                    RALVENIXAdHelper.GA_ReviveUsed = false;
                    GAHelper.LogEvent("Lose Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", (RALVENIXGameConstants.revive_Coins).ToString());
                }
                else
                {
                    GAHelper.LogEvent("Lose Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", "0");
                }
                GAHelper.LogEvent("Lose Level Challenges " + GameManager.gameManager.thisLevelNumber.ToString(), "closing coin balance", (ScoreManager.GetCoinBalance()).ToString());
            }else if(RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
                
                GAHelper.LogEvent("Lose Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString());
                GAHelper.LogEvent("Lose Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString());
                // Same pattern as challenges: report the revive cost once, then clear the flag.
                if (RALVENIXAdHelper.GA_ReviveUsed)
                {
                    RALVENIXAdHelper.GA_ReviveUsed = false;
                GAHelper.LogEvent("Lose Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", (RALVENIXGameConstants.revive_Coins).ToString());
                }
                else
                {
                    GAHelper.LogEvent("Lose Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", "0");
                }
                GAHelper.LogEvent("Lose Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "closing coin balance", (ScoreManager.GetCoinBalance()).ToString());
            }
            else if (RALVENIXGameConstants.gameMode == GameMode.ACADEMY)
            {
                    // Academy losses also log the level's duration in milliseconds.
                    GAHelper.LogTiming ("Lose Level Academy " + GameManager.gameManager.thisLevelNumber, waitTime, "Time", "1");
                GAHelper.LogEvent("Lose Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Deducted", (GameManager.gameManager.totalCreditsDeducted).ToString());
                GAHelper.LogEvent("Lose Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "Credits Earned", (GameManager.gameManager.totalCreditsEarned).ToString());
                if (RALVENIXAdHelper.GA_ReviveUsed)
                {
                    RALVENIXAdHelper.GA_ReviveUsed = false;
                    GAHelper.LogEvent("Lose Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", (RALVENIXGameConstants.revive_Coins).ToString());
                }
                else
                {
                    GAHelper.LogEvent("Lose Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "Revive", "0");
                }
                GAHelper.LogEvent("Lose Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "closing coin balance", (ScoreManager.GetCoinBalance()).ToString());
            }

        }
        #endregion

        // The three ifs below cascade, so each later match overwrites the earlier one, e.g. a
        // count of 2 first lights one star and then two.
        print("Stars count : " + RALVENIXGameConstants.currentStarCount);
        // A count of 0 matches none of them, so the star images keep whatever sprites the scene
        // gave them.
        if (RALVENIXGameConstants.currentStarCount >= 1)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarOff;
            star[2].GetComponent<Image>().sprite = StarOff;
        }
        if (RALVENIXGameConstants.currentStarCount >= 2)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarON;
            star[2].GetComponent<Image>().sprite = StarOff;
        }
        if (RALVENIXGameConstants.currentStarCount >= 3)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarON;
            star[2].GetComponent<Image>().sprite = StarON;
        }

		// Update only ever hides these buttons, so after this they stay hidden for the life of
		// this screen.
		ComboButton.SetActive (false);
		NoAdsButton.SetActive (false);
        // Must come after the win/loss block, because it replaces the status text set there.
        if (RALVENIXGameConstants.gameOverByPedestrian)
        {
            LevelStatusText.text = "OUCH! YOU HIT A PEDESTRIAN!";
        }

        // Logs rich events at level 1 and every fifth level, e.g. 1, 5, 10, 15; any mode other
        // than missions and night uses the academy name.
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            if (GameManager.gameManager.thisLevelNumber % 5 == 0 || GameManager.gameManager.thisLevelNumber == 1)
            {
				GAHelper.LogRichEvent ("Challenges Mode Level End " + GameManager.gameManager.thisLevelNumber);
            }
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            if (GameManager.gameManager.thisLevelNumber % 5 == 0 || GameManager.gameManager.thisLevelNumber == 1)
            {
				GAHelper.LogRichEvent ("Night ModeLevel End " + GameManager.gameManager.thisLevelNumber);
            }
        }else
        {
            if (GameManager.gameManager.thisLevelNumber % 5 == 0 || GameManager.gameManager.thisLevelNumber == 1)
            {
				GAHelper.LogRichEvent ("Academy Level End " + GameManager.gameManager.thisLevelNumber);
            }
        }


        RALVENIXAdHelper.CheckForInterstitial();

		// Logged only on a loss; closing XP is the stored total plus this level's XP, and level
		// time is truncated to whole seconds by the int cast.
		if (!RALVENIXGameConstants.Level_win_lose) {
			GAHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"closing_coin_balance", ScoreManager.GetCoinBalance(),"closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned, "end_reason", RALVENIXGameConstants.Level_win_lose ? "win" : "lose", "coin_earned", GameManager.gameManager.totalCoinEarned, "stars", RALVENIXGameConstants.currentStarCount, "xp_earned", RALVENIXGameConstants.XPEarned, "coin_deducted", GameManager.gameManager.totalCreditsDeducted, "level_time", (int)(DateTime.Now - GameManager.gameManager.levelStartTime).TotalSeconds, "revive_video_watched",RALVENIXGameConstants.reviveVideoWatched);
		}

    }

	/// <summary>
	/// Checks night first, so when both unlocks are affordable and not yet shown, only the night
	/// one opens; gameMode is changed before loading so the added scene sees the chosen mode.
	/// </summary>
	void OpenChapterLockUnlockScreen()
	{
		// The "Shown" keys default to 0, so each offer can appear until something sets its key.
		if (ScoreManager.GetCoinBalance () >= RALVENIXGameConstants.UnlockNightMode_Coins && PlayerPrefs.GetInt ("UnlockNightModeShown", 0) == 0)
        {
			RALVENIXGameConstants.gameMode = GameMode.NIGHT;
            SceneManager.LoadScene("ChapterLockUnlock", LoadSceneMode.Additive);
        }
		else if (ScoreManager.GetCoinBalance () >= RALVENIXGameConstants.UnlockChallenges_Coins && PlayerPrefs.GetInt ("UnlockChallengeModeShown",0) == 0)
        {
			RALVENIXGameConstants.gameMode = GameMode.MISSIONS;
            SceneManager.LoadScene("ChapterLockUnlock", LoadSceneMode.Additive);
        }
	}

    /// <summary>
    /// Called by Invoke from Start; it only ever turns the button on.
    /// </summary>
    void ActivateGarageBtn()
    {
        garageButton.interactable = true;
    }


	/// <summary>
	/// Shows the rate panel at most once on each of days 1 to 3 after install, while fewer than
	/// four popups have been counted.
	/// </summary>
	void CheckForRateUsPopup(){
		if (RALVENIXGameConstants.RateUsPopupCount <= 3) {
			UnityEngine.Debug.Log ("ReturnDays " + DateMaster.instance.returnDays());
			// Day 1 needs three three-star results and days 2 and 3 need one; any other day value
			// shows nothing.
			switch (DateMaster.instance.returnDays()) {
			case 1:
				if (RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1) {
					RateUsPanel.SetActive(true);
					GAHelper.LogEvent("App Rater - Shown", "Tapped");
					// The day flag and counter are set together, so the same day never shows the
					// panel twice.
					RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;
					RALVENIXGameConstants.RateUsPopupCount += 1;
				}
				break;
			case 2:
				if (RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 1 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2) {
					RateUsPanel.SetActive(true);
					GAHelper.LogEvent("App Rater - Shown", "Tapped");
					RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;
					RALVENIXGameConstants.RateUsPopupCount += 1;
				}
				break;
			case 3:
				if (RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 1 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3) {
					RateUsPanel.SetActive(true);
					GAHelper.LogEvent("App Rater - Shown", "Tapped");
					RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;
					RALVENIXGameConstants.RateUsPopupCount += 1;
				}
				break;
			}
		}
	}
    // Update is called once per frame
    void Update()
    {

        // Refreshed every frame so balance changes made by purchases, rewards or other scenes show
        // without a callback.
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

		// Mirrors the static flag both ways, so clearing it elsewhere hides the blip on the next
		// frame.
		if (RALVENIXGameConstants.CarUnlockBlip) {
			CarUnlockBlip.SetActive (true);
		} else {
			CarUnlockBlip.SetActive (false);
		}

		// The combo also covers no-ads, so buying it hides both buttons; no-ads alone hides only
		// its own.
		if (RALVENIXGameConstants.ComboPurchased) {
			ComboButton.SetActive (false);
			NoAdsButton.SetActive (false);
		}
		if (RALVENIXGameConstants.NoAdsPurchased) {
			NoAdsButton.SetActive (false);
		}

    }

    /// <summary>
    /// Sets the game state and store source before the additive load, so the store scene reads them
    /// when it starts.
    /// </summary>
    public void OpenStore()
    {
        GAHelper.LogEvent("Open Store", "Source", "End Screen");
		GAHelper.LogRichEvent ("Open Store");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "store", "source", "end_screen");
        RALVENIXGameConstants.gameState = GameStates.STORE;
		RALVENIXGameConstants.storeSource = "store";
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Resets the retry count, so the retry gate in Start begins again from zero on the next
    /// attempt.
    /// </summary>
    public void OpenLevelSelect()
    {
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "level_select", "source", "end_screen");
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
        RALVENIXGameConstants.numberOfRetries = 0;
        // Each mode has its own level-select scene; a mode outside these four loads nothing, but
        // state and retries are still set.
        if (RALVENIXGameConstants.gameMode == GameMode.ACADEMY)
        {
            SceneManager.LoadScene("LevelSelect");
        }else if(RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            SceneManager.LoadScene("LevelSelect_Night");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
			SceneManager.LoadScene ("LevelSelect_Missions");
        }
		else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
		{
			SceneManager.LoadScene ("LevelSelect_FreeDrive");
		}

    }

	/// <summary>
	/// Also clears retries before leaving for chapter select.
	/// </summary>
	public void OpenChapterSelect() {
		GAHelper.LogEvent ("Home", "Source", "Game Over");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "home", "source", "end_screen");
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		RALVENIXGameConstants.numberOfRetries = 0;
		SceneManager.LoadScene ("ChapterSelect");
	}

    /// <summary>
    /// Tags the replay as won or lost, logs it per mode, then restarts either free drive or the
    /// same level.
    /// </summary>
    public void Replay()
    {
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", "end_screen");

		if (RALVENIXGameConstants.Level_win_lose)
		{
			RALVENIXGameConstants.levelFromSource = "replay_win";
		}
		else { RALVENIXGameConstants.levelFromSource = "replay_lose"; }

        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            GAHelper.LogEvent("Replay Level Missions " + GameManager.gameManager.thisLevelNumber.ToString(), "Source", "End Screen");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            GAHelper.LogEvent("Replay Level Night " + GameManager.gameManager.thisLevelNumber.ToString(), "Source", "End Screen");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.ACADEMY)
        {
            GAHelper.LogEvent("Replay Level Academy " + GameManager.gameManager.thisLevelNumber.ToString(), "Source", "End Screen");
        }

		// Free drive restarts don't add a retry, so they never move the retry-based unlock.
		if (RALVENIXGameConstants.isPlayingFreeDrive) {
			GAHelper.LogEvent ("Replay Level Free Drive " + RALVENIXGameConstants.CurFreeDriveMode.ToString (), "Source", "End Screen");
			LevelDataManager.instance.RestartFreeDrive ();

		} else {
			Debug.Log ("USED RETRY");
			// Counted before the restart, so the next end screen compares the new count with
			// unlockOnRetries, e.g. two replays meet a limit of 2.
			RALVENIXGameConstants.numberOfRetries++;
            LevelDataManager.instance.RestartLevel(GameManager.gameManager.thisLevelNumber);
		}
		RALVENIXGameConstants.levelFromWhere = true;
    }

    /// <summary>
    /// Records the level about to start and clears retries before any load, so the next level's end
    /// screen starts its retry count at 0.
    /// </summary>
    public void OpenNextLevel()
    {
        RALVENIXGameConstants.startLevelNo = GameManager.gameManager.nextLevelNumber;
        RALVENIXGameConstants.numberOfRetries = 0;
        RALVENIXGameConstants.levelFromWhere = true;
		// A next-level number of 0 sends the player to chapter select instead of loading a level.
		if (GameManager.gameManager.nextLevelNumber == 0)
			SceneManager.LoadScene ("ChapterSelect");
        else
        {
            // No-ads buyers always load; others load only while within the grace plays or online,
            // e.g. with 5 grace plays, level 6 offline shows the popup and level 5 offline loads.
            if (RALVENIXGameConstants.NoAdsPurchased)
            {
                LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
            }
            else
            {
                Debug.Log("mylog ---> START LEVEL NUMBER : " + RALVENIXGameConstants.startLevelNo + "\tGrace play :" + RALVENIXGameConstants.Grace_plays);
                if (RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable)
                {
                    noInternetPopup.SetActive(true);
					GAHelper.LogFirebaseEvent ("graceplay_popup", "shown", "popup_shown");
                }
                else
                {
                    LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
                }
            }
			// The source tag is written after the load call, and also when the offline popup
			// stopped the load.
			if (RALVENIXGameConstants.Level_win_lose) {
				RALVENIXGameConstants.levelFromSource = "end_screen_win";
			} else {
				RALVENIXGameConstants.levelFromSource = "end_screen_lose";
			}
        }
    }


	/// <summary>
	/// Taken from the car popup; it follows the same path as the Next button.
	/// </summary>
	public void DriveNowUnlockedCar()
	{
		OpenNextLevel ();
	}

    public void OpenSettings()
    {
        GAHelper.LogEvent("Open Settings", "Source", "End Screen");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "setting", "source", "end_screen");
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }


	/// <summary>
	/// Shows the next cached promo image in rotation and stores the index to use next time.
	/// </summary>
	public void LoadYoYo()
	{
		if (RALVENIXYoYocaching.yoyoLoaded) {
			int yoYoCount = PlayerPrefs.GetInt ("currentyoyocount");
			// Wraps back to 0 past the last cached image, e.g. with 3 images a stored index of 3
			// reads image 0; a missing count reads as 0, which always wraps to 0.
			if (yoYoCount > PlayerPrefs.GetInt ("yoyoCount") - 1) {
				yoYoCount = 0;
			}
			// File.ReadAllBytes throws if the cached file for this index is missing.
			byte[] bytes = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/yoyoImg_" + yoYoCount.ToString () + ".yoyo");
			// LoadImage replaces this starting size with the decoded image's own size.
			Texture2D tex = new Texture2D (250, 250, TextureFormat.RGBA32, false);
			tex.LoadImage (bytes);
			yoyoRawImage.texture = tex;

			yoyoClickURL = PlayerPrefs.GetString ("yoyo_click_url" + yoYoCount.ToString ());
			string tickCampaign = PlayerPrefs.GetString ("yoyo_campaign" + yoYoCount.ToString ());
			// The stored value is one past the image shown, which Yoyo relies on when it subtracts
			// one.
			yoYoCount++;
			PlayerPrefs.SetInt ("currentyoyocount", yoYoCount);
			GAHelper.LogFirebaseEvent ("yoyo_endscreen", "action", "shown","chapter_name", RALVENIXGameConstants.gameMode,"current_level_played",RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString () : RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"campaign", tickCampaign);
		}
	}

	public void RateUs()
	{
		// Opens the rating page only when the device reports a network; otherwise shows the
		// no-internet popup.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL (RALVENIXGameConstants.RateUsLink);
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "rateus_tap", "source", "end_screen");
		}
		else
		{
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");

		}
	}

	/// <summary>
	/// Starts the no-ads purchase; the popup-shown event below is logged as soon as the purchase is
	/// started, before the callback runs.
	/// </summary>
	public void IAP_NoAds()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            GAHelper.LogEvent("Get IAP 1", "Tapped");
            GAHelper.LogRichEvent("Get IAP 1");
			GAHelper.LogFirebaseEvent ("iap_get", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","end_screen","iap_price", RALVENIXGameConstants.No_Ads_IAP,"product_id","com.ralnovan.dai.noads","iap_name","essential");

            // Everything in the callback runs whenever the purchase library reports back, after
            // this method has returned.
            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.dai.noads", (didSucceed, error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.dai.noads");
                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }
                //successful
				GAHelper.LogEvent ("Buy IAP 1", "Last unlocked level", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ());
				GAHelper.LogEvent ("Buy In-App Purchase", "Tapped");
				GAHelper.LogEvent ("Buy IAP 1", "Coin Balance", ((ScoreManager.GetCoinBalance ()).ToString ()).ToString ());
				GAHelper.LogEvent ("Buy IAP 1", "GamePlayCount", (RALVENIXGameConstants.GamePlayCounter).ToString ());
				GAHelper.LogEvent ("Buy IAP 1", "Session - " + (RALVENIXGameConstants.SessionCounter).ToString (), "Days - " + (DateMaster.instance.returnDays ()).ToString ());
				GAHelper.LogRichEvent("Buy IAP 1");

                // On success the button is hidden, the flag that Update and OpenNextLevel check is
                // set and the banner is removed.
                NoAdsButton.SetActive(false);
                RALVENIXGameConstants.NoAdsPurchased = true;
                RALVENIXAdHelper.DestroyBanner();

				GAHelper.LogFirebaseEvent ("iap_buy", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(), "gameplays", RALVENIXGameConstants.GamePlayCounter,"source","end_screen","iap_price", RALVENIXGameConstants.No_Ads_IAP,"product_id","com.ralnovan.dai.noads","iap_name","essential");

                // The purchase count is kept in a static field and sent as a user property after
                // each purchase.
                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());

            });

			GAHelper.LogFirebaseEvent ("end_level_popup_shown", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"popup_shown_screen","end_screen","popup_type","iap_no_ads");

        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

    /// <summary>
    /// Starts the combo purchase; on success it sets both purchase flags and unlocks every car.
    /// </summary>
    public void IAP_Combo()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

			GAHelper.LogFirebaseEvent ("iap_get", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","end_screen","iap_price", RALVENIXGameConstants.Combo_Pack_IAP,"product_id","com.ralnovan.dai.combo","iap_name","must_have");

            // The get-IAP events are logged inside the callback, so they appear after the purchase
            // result rather than on tap.
            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.dai.combo", (didSucceed, error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.dai.combo");

	
                GAHelper.LogEvent ("Get IAP 5", "Tapped");
                GAHelper.LogRichEvent("Get IAP 5");
                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }
                //successful
				RALVENIXAdHelper.DestroyBanner();
				// Setting NoAdsPurchased too makes Update hide both buttons and lets OpenNextLevel
				// skip the grace-play check.
				RALVENIXGameConstants.ComboPurchased = true;
				RALVENIXGameConstants.NoAdsPurchased = true;
                // Marks every dynamic car unlocked and clears its other unlock routes, then
                // unlocks each one by name through the static helper.
                for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
                {

                    CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                    CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
                    CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                    CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByVideo = false;

					RALVENIXGameConstants.UnlockCar (CarDynamicData.carDynamicData.DynamicCars [i]._CarName);
                }
				GAHelper.LogEvent ("Buy IAP 5", "Last unlocked level", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ());
				GAHelper.LogEvent ("Buy In-App Purchase", "Tapped");
				GAHelper.LogEvent ("Buy IAP 5", "Coin Balance", ((ScoreManager.GetCoinBalance ()).ToString ()).ToString ());
				GAHelper.LogEvent ("Buy IAP 5", "GamePlayCount", (RALVENIXGameConstants.GamePlayCounter).ToString ());
				GAHelper.LogEvent ("Buy IAP 5", "GamePlayCount", "Level End Screen");
				GAHelper.LogEvent ("Buy IAP 5", "Session - " + (RALVENIXGameConstants.SessionCounter).ToString (), "Days - " + (DateMaster.instance.returnDays ()).ToString ());
				GAHelper.LogRichEvent("Buy IAP 5");
                ComboButton.SetActive(false);

				GAHelper.LogFirebaseEvent ("iap_buy", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"gameplays",RALVENIXGameConstants.GamePlayCounter,"source","end_screen","iap_price", RALVENIXGameConstants.Combo_Pack_IAP,"product_id","com.ralnovan.dai.combo","iap_name","must_have");

                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());

            });


			GAHelper.LogFirebaseEvent ("end_level_popup_shown", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"popup_shown_screen","end_screen","popup_type","iap_combo");

        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

	/// <summary>
	/// Resources.Load returns null for a missing name, and reading its width then throws a
	/// NullReferenceException.
	/// </summary>
	private Sprite GetSpriteFromResources(string  name)
	{
		Texture2D spriteTexture = Resources.Load(name) as Texture2D;
		// The pivot is the sprite's centre, with 100 pixels per unit.
		Sprite result = Sprite.Create (spriteTexture, new Rect (0, 0, spriteTexture.width, spriteTexture.height), new Vector2 (0.5f, 0.5f), 100);

		return result;
	}

	/// <summary>
	/// Opens the feedback panel only when a network is reported.
	/// </summary>
	public void FeedbackButton()
    {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			GAHelper.LogEvent ("Open Feedback", "Tapped");
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "feedback_tap", "source", "end_screen");
			GAHelper.LogFirebaseEvent ("feedback", "source", "end_screen","action", "shown");
			FeedbackPanel.SetActive (true);
		} else {
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
    }

    /// <summary>
    /// The flags tell the garage it was opened from this screen; the single-mode load replaces the
    /// end screen.
    /// </summary>
    public void Garage()
    {
        GAHelper.LogEvent("Open Garage", "Source", "End Screen");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "garage", "source", "end_screen");
        RALVENIXGameConstants.GarageFromLevelEnd = true;
        RALVENIXGameConstants.garageSource = "end_screen";
		SceneManager.LoadScene ("Garage");
    }

	/// <summary>
	/// Logs the tap and opens the promo link for the image LoadYoYo showed, or the fixed fallback
	/// page.
	/// </summary>
	public void Yoyo()
	{

		if (Application.internetReachability != NetworkReachability.NotReachable) {

			// currentyoyocount holds one past the shown image, so subtracting one gives its index,
			// e.g. stored 1 means image 0.
			GAHelper.LogEvent ("Promo Clicked", "Image URL", PlayerPrefs.GetString ("yoyo_image_url" + (PlayerPrefs.GetInt ("currentyoyocount") - 1)));
			GAHelper.LogRichEvent ("YoYo");
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "yoyo", "source", "end_screen");

			// With no stored count the index becomes -1 and the campaign lookup returns an empty
			// string.
			int yoyocount = PlayerPrefs.GetInt ("currentyoyocount", 0);
			yoyocount--;
			string tickCampaign = PlayerPrefs.GetString ("yoyo_campaign" + yoyocount.ToString());

			GAHelper.LogFirebaseEvent ("yoyo_endscreen", "action", "tap","chapter_name", RALVENIXGameConstants.gameMode,"current_level_played", RALVENIXGameConstants.lastPlayedLevel,"session",RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"campaign", tickCampaign);

			Debug.Log ("mylog ---> yoyoClickURL : " + (yoyoClickURL == null || yoyoClickURL == string.Empty ? "null" : yoyoClickURL));
			string ubdUrl = "https://play.google.com/store/apps/details?id=com.ralnovan.ultimatebusdriver&referrer=utm_source%3Dyoyo%26utm_campaign%3DUBD_in_DAI";
			if (yoyoClickURL == null || yoyoClickURL == string.Empty || yoyoClickURL == string.Empty) {
				Application.OpenURL (ubdUrl);
			} else {
				Application.OpenURL (yoyoClickURL); 
			}

		} else  {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
	}

	/// <summary>
	/// Marks free drive unlocked, takes its cost from the stored balance and starts loading a free
	/// drive level.
	/// </summary>
	public void DriveNowFreeDrive() {
		FreeDrivePopUp.SetActive (false);

			Prime31.P31Prefs.setBool ("IsFreeDriveUnlocked", true);
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		// The new balance is written without a check here, e.g. 5000 with a cost of 2000 stores
		// 3000.
		Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFreeDrive_Coins);
		// PlayerPrefs.Save flushes the writes to disk before the scene change.
		PlayerPrefs.Save ();

		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("FD Popup", "Drive Now", "Challenges Mode " + GameManager.gameManager.thisLevelNumber.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("FD Popup", "Drive Now", "Night Mode " + GameManager.gameManager.thisLevelNumber.ToString ());
		} else {
			GAHelper.LogEvent ("FD Popup", "Drive Now", "Academy " + GameManager.gameManager.thisLevelNumber.ToString ());
		}

		// The loading scene is added first, and the coroutine later replaces it.
		Application.LoadLevelAdditive ("Loading");
		// Started by name, so only a string-based StopCoroutine can stop it.
		StartCoroutine ("StartSceneCo", "Level_free");
	}

	/// <summary>
	/// Waits a tenth of a second, then loads a base road scene in single mode, replacing everything
	/// including this screen, and adds the level scene on top.
	/// </summary>
	IEnumerator StartSceneCo(string levelno) 
	{
		// Random.Range(0, 2) with int bounds yields 0 or 1, so this path loads the day or the dusk scene.
		int temRandomLevel = UnityEngine.Random.Range (0, 2);

		// The short wait gives the additive loading scene a frame or more to appear before the
		// single-mode load replaces it.
		yield return new WaitForSeconds (0.1f);
		if(temRandomLevel==0){
		SceneManager.LoadScene ("roadsigns");
		}else{
		SceneManager.LoadScene ("roadsigns_dusk");// DUSK scene
		}
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}
	/// <summary>
	/// Same load order as StartSceneCo, but always with the night base scene.
	/// </summary>
	IEnumerator StartSceneCoNight(string levelno) 
	{

		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene ("roadsigns_night");
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}
	IEnumerator StartSceneCoChallenge(string levelno) 
	{
		// Int bounds give 0, 1 or 2, so day, night and dusk each come up about a third of the
		// time.
		int temRandomLevel = UnityEngine.Random.Range (0, 3);

		yield return new WaitForSeconds (0.1f);
		if(temRandomLevel==0){
			SceneManager.LoadScene ("roadsigns");
		}else if(temRandomLevel==1){
			SceneManager.LoadScene ("roadsigns_night");// Night scene
		}else{
			SceneManager.LoadScene ("roadsigns_dusk");// DUSK scene
		}
		SceneManager.LoadScene (levelno, LoadSceneMode.Additive);
	}

	/// <summary>
	/// Closes the free drive popup and logs the choice with the current mode and level.
	/// </summary>
	public void LaterFreeDrive() {
		FreeDrivePopUp.SetActive (false);

		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			GAHelper.LogEvent ("FD Popup", "Later", "Challenges Mode " + GameManager.gameManager.thisLevelNumber.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			GAHelper.LogEvent ("FD Popup", "Later", "Night Mode " + GameManager.gameManager.thisLevelNumber.ToString ());
		} else {
			GAHelper.LogEvent ("FD Popup", "Later", "Academy " + GameManager.gameManager.thisLevelNumber.ToString ());
		}
	}

	/// <summary>
	/// Unlocks challenges, switches to missions mode, takes the unlock cost from the stored balance
	/// and opens the missions level select.
	/// </summary>
	public void DriveNow_ChallengeUnlockePopup()
	{
		Prime31.P31Prefs.setBool ("IsChallengesUnlocked", true);
		RALVENIXGameConstants.gameMode = GameMode.MISSIONS;
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = true;

		// Same unchecked deduction as free drive, saved to disk before the scene changes.
		Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockChallenges_Coins);
		PlayerPrefs.Save ();

		SceneManager.LoadScene ("LevelSelect_missions");
	}


	/// <summary>
	/// Only hides the popup; no flag or coin changes.
	/// </summary>
	public void Later_ChallegneUnlockedPopup()
	{
		ChallengeUnlockedPopUp.SetActive (false);
	}

	/// <summary>
	/// Closes the rate panel without setting RateUsDone.
	/// </summary>
	public void RateUsLater () {
		RateUsPanel.SetActive (false);
		GAHelper.LogEvent("App Rater - Cancel", "Tapped");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "rateus_later", "source", "end_screen");
	}

	/// <summary>
	/// The panel closes either way; RateUsDone is set only when a network is reported and the page
	/// is opened.
	/// </summary>
	public void RateUsNow () {
		RateUsPanel.SetActive (false);
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			GAHelper.LogEvent ("App Rater - Rate", "D - " + (DateMaster.instance.returnDays ()).ToString (), (RALVENIXGameConstants.LastUnlockedLevel).ToString ());
			GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "rateus_now", "source", "end_screen");
			
			RALVENIXGameConstants.RateUsDone = true;
			Application.OpenURL (RALVENIXGameConstants.RateUsLink);
		} else  {
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}

	/// <summary>
	/// Asks for a rewarded video to double this level's coins; with no network or no video ready it
	/// logs why and shows a popup.
	/// </summary>
	public void DoubleYourCoins()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (IronSource.Agent.isRewardedVideoAvailable()) {
				// The flag is raised before the video is shown; this method itself never calls
				// RewardDoubleCoins.
				RALVENIXGameConstants.isDoubleCoin = true;
				RALVENIXAdHelper.ShowRewardedVideo();
			}else{
				GAHelper.LogEvent ("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, "No Video Available");
				EventManager.PopupEvent(true, "NO VIDEO AVAILABLE", "PLEASE TRY AGAIN LATER.");
				GAHelper.LogFirebaseEvent ("rewarded", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"popup","no_ads");
			}
		} else  {
			GAHelper.LogEvent ("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, "No Internet");
			EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
			GAHelper.LogFirebaseEvent ("rewarded", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),"current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel,"popup","no_internet");
		}
	}

	/// <summary>
	/// Grants the double-coin reward and bumps a per-level video counter kept in PlayerPrefs.
	/// </summary>
	public void RewardDoubleCoins()
	{
		// The key uses the "Level_1_" prefix with this level's number in every mode.
		doubleCoinVideoCount = PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_" + GameManager.gameManager.thisLevelNumber);
		doubleCoinVideoCount++;
		PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_DOUBLECOINVIDEOCOUNT + "Level_1_" + GameManager.gameManager.thisLevelNumber, doubleCoinVideoCount);
		GAHelper.LogEvent ("Double Coins", "Chapter :" + RALVENIXGameConstants.GetCurrentChapterName() + " : " + GameManager.gameManager.thisLevelNumber, totalCoinsEarned.ToString());
		// Adds the earned amount once more to the stored balance, e.g. 100 earned raises the
		// balance by 100.
		Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + totalCoinsEarned);

		// Doubled after the balance write, so the label shows the combined 200 while the balance
		// grew by only 100 here.
		totalCoinsEarned = 2 * totalCoinsEarned;

		TotalCoinText.text = totalCoinsEarned.ToString ();

		coinBalance.text = ScoreManager.GetCoinBalance().ToString();

		// Hiding the button stops a second claim from this screen.
		doubleCoinButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the banner, marks the reward screen open and, if a daily rewards interface exists,
	/// shows its canvas; the flag is set either way.
	/// </summary>
	public void DailyRewardButton()
	{
		GAHelper.LogEvent ("Select Daily Reward", "Source", "Game Over");
		RALVENIXAdHelper.ToggleBanner (false);
		RALVENIXGameConstants.isRewardedScreenOpen = true;
		if (GameObject.FindObjectOfType<NiobiumStudios.DailyRewardsInterface> () == null) {
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
		} else {
			GameObject.FindObjectOfType<NiobiumStudios.DailyRewardsInterface> ().canvas.gameObject.SetActive (true);
			RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
		}
	}
}

/*
 * Runs a popup scene that tells the player a game mode is locked and lets them unlock it with
 * coins or with rewarded videos. Start reads the current mode from RALVENIXGameConstants,
 * InitializeText fills the texts and the cost fields, and ShowPanel then picks the "have coins" or
 * "less coins" panel by comparing the coin balance with that cost. Button handlers work from
 * there: UnlockChapter spends coins and sets the mode's unlock flag, UnlockModeByVideoAd counts
 * one watched video and unlocks once the required number is reached, and Back, BuyCoins and
 * DriveNow leave the popup. Each handler repeats the same branch on MISSIONS, NIGHT and FREEDRIVE,
 * and a mode outside these three gets none of the mode-specific work. Analytics events are logged
 * along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChapterLockUnlock : MonoBehaviour {
    /// <summary>
    /// Awake sets this to the first instance that wakes. A later instance leaves it unchanged.
    /// </summary>
    public static ChapterLockUnlock instance;

    [Header("Less Coins")]
    public GameObject LessCoinsAlertPanel;
    /// <summary>
    /// ShowPanel activates this panel when the coin balance is below coinstounlock.
    /// </summary>
    public GameObject LessCoinsLockPanel;
    public Text LessCoinsLockText;
    public Text LessCoinsTitleText;
    public Text CoinsCountOnLessCoinsPanel;
    /// <summary>
    /// InitializeText writes the remaining-video count here, and UnlockModeByVideoAd refreshes it
    /// after each video that does not yet unlock the mode.
    /// </summary>
    public Text VideosCountOnLessCoinsPanel;

    [Header("Have Coins")]
    public GameObject HaveCoinsLockPanel;
    public Text HaveCoinsLockText;
    public Text HaveCoinsTitleText;
    public Text CoinsCountOnHaveCoinsPanel;
    public Text VideosCountOnHaveCoinsPanel;

    [Header("Unlock")]
    public GameObject UnlockPanel;
    public Text UnlockText;

    public Image chapterUnlockImage;
    /// <summary>
    /// InitializeText picks index 0 for MISSIONS, 1 for NIGHT and 2 for FREEDRIVE, so the array
    /// needs three entries for every mode to work.
    /// </summary>
    public Sprite[] chapterUnlockImages;

    /// <summary>
    /// These defaults survive only when gameMode is none of the three handled modes. Otherwise
    /// InitializeText overwrites them from the mode's constants.
    /// </summary>
    private int coinstounlock = 8000;
    private int xpLevelToUnlock = 10;
    /// <summary>
    /// This holds the number of videos still needed, not the total. It is recomputed as required
    /// minus watched and clamped at zero.
    /// </summary>
    private int videosToUnlock = 10;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // InitializeText has to run before ShowPanel, because ShowPanel compares the balance with
        // the coinstounlock value set here. Without it, the comparison would use the default of
        // 8000.
        InitializeText();
        ShowPanel();
        GAHelper.LogFirebaseEvent("chapter_locked_popup",
           "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
           "action", "shown");
    }

    /// <summary>
    /// Sets the mode name, image, coin cost, XP level and remaining videos for the current mode,
    /// then writes matching text to both lock panels and the unlock panel.
    /// </summary>
    void InitializeText()
    {
        string modeName = string.Empty;
        int level = 0;
        string chapterName = string.Empty;

        // Each branch pairs a sprite index with that mode's coin, XP and video constants. The
        // local level and chapterName are assigned but not read later in this method.
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            modeName = "Challenges";
            chapterName = "Night Driving";
            level = RALVENIXGameConstants.unlockLevelForChallengeMode;
            chapterUnlockImage.sprite = chapterUnlockImages[0];
            coinstounlock = RALVENIXGameConstants.UnlockChallenges_Coins;
            xpLevelToUnlock = RALVENIXGameConstants.reachXPForChallengeMode;
            // For example, 3 required and 1 watched leaves 2. The result goes negative if more
            // videos were watched than required, which the clamp below handles.
            videosToUnlock = RALVENIXGameConstants.UnlockChallengesMode_Video - RALVENIXGameConstants.UnlockChallengesMode_VideoWatched;
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            modeName = "Night";
            chapterName = "Academy";
            level = RALVENIXGameConstants.unlockLevelForNightMode;
            chapterUnlockImage.sprite = chapterUnlockImages[1];
            coinstounlock = RALVENIXGameConstants.UnlockNightMode_Coins;
            xpLevelToUnlock = RALVENIXGameConstants.reachXPForNightMode;
            videosToUnlock = RALVENIXGameConstants.UnlockNightMode_Video - RALVENIXGameConstants.UnlockNightMode_VideoWatched;
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            modeName = "Open World";
            chapterName = "Challenges";
            level = RALVENIXGameConstants.unlockLevelForFreeDriveMode;
            chapterUnlockImage.sprite = chapterUnlockImages[2];
            coinstounlock = RALVENIXGameConstants.UnlockFreeDrive_Coins;
            xpLevelToUnlock = RALVENIXGameConstants.reachXPForFreeDriveMode;
            videosToUnlock = RALVENIXGameConstants.UnlockFreeDrive_Video - RALVENIXGameConstants.UnlockFreeDrive_VideoWatched;
        }

        LessCoinsTitleText.text = $"{modeName} Mode Locked!";
        HaveCoinsTitleText.text = $"{modeName} Mode Locked!";

        CoinsCountOnLessCoinsPanel.text = $"{coinstounlock}";
        CoinsCountOnHaveCoinsPanel.text = $"{coinstounlock}";

        // Clamping keeps the label from showing a negative count. For example, 3 required and 5
        // watched gives -2, which becomes 0.
        if (videosToUnlock <= 0)
        {
            videosToUnlock = 0;
        }
        // Only counts above 1 take the plural: 2 gives "2 videos", while 1 and 0 give "1 video"
        // and "0 video".
        VideosCountOnLessCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
        VideosCountOnHaveCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");

        // Both lock panels get the same XP-level line, followed by a line break and "OR".
        LessCoinsLockText.text = "Unlock with XP Level " + xpLevelToUnlock + "\nOR";
        HaveCoinsLockText.text = "Unlock with XP Level " + xpLevelToUnlock + "\nOR";

        // The unlock text is set now even though UnlockPanel is only activated later, by
        // UnlockChapter or UnlockModeByVideoAd.
        UnlockText.text = $"You have unlocked the {modeName} mode";
    }

    /// <summary>
    /// Activates exactly one of the two lock panels, based on whether the player can afford the
    /// mode right now.
    /// </summary>
    void ShowPanel()
    {
        // The comparison uses >=, so an exact balance counts as enough. For example, a balance of
        // 8000 against a cost of 8000 shows the have-coins panel.
        if (ScoreManager.GetCoinBalance() >= coinstounlock)
        {
            HaveCoinsLockPanel.SetActive(true);
            // The per-mode "Shown" PlayerPrefs flag is written only on the have-coins path. A
            // player without enough coins never sets it.
            if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
            {
                PlayerPrefs.SetInt("UnlockChallengeModeShown", 1);
            }
            else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
            {
                PlayerPrefs.SetInt("UnlockNightModeShown", 1);
            }
            else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
            {
                PlayerPrefs.SetInt("UnlockFreeDriveModeShown", 1);
            }
        }
        else
        {
            // Logs that the player's balance fell short of the cost for this mode before showing
            // the less-coins panel.
            GAHelper.LogEvent("Not have Enough Coins", RALVENIXGameConstants.gameMode.ToString());
            LessCoinsLockPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the popup without unlocking anything. It logs a mode-specific "later" event and a
    /// Firebase close event, then returns to ChapterSelect.
    /// </summary>
    public void Back()
    {
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            // The label of this event combines the current chapter name and the last unlocked
            // level, in the form "Chapter<name>:<level>".
            GAHelper.LogEvent("Challenge Popup Later", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            GAHelper.LogEvent("Night Popup Later", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            // Free drive logs only a "Tapped" label, unlike the other two modes, which include
            // chapter and level.
            GAHelper.LogEvent("Free Drive Popup Later", "Tapped");
        }

        GAHelper.LogFirebaseEvent("chapter_locked_popup",
            "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
            "action", "close");

        // UnloadSceneAsync only starts removing this popup scene. LoadScene, in its default single
        // mode, then replaces all loaded scenes with ChapterSelect.
        SceneManager.UnloadSceneAsync("ChapterLockUnlock");
        // Clears GarageFromFreeDrive before ChapterSelect loads.
        RALVENIXGameConstants.GarageFromFreeDrive = false;
        SceneManager.LoadScene("ChapterSelect");
    }

    /// <summary>
    /// Leaves for the level-select scene of the current mode. It changes no coins or unlock flags,
    /// so it only navigates.
    /// </summary>
    public void DriveNow()
    {
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            GAHelper.LogEvent("Select Challenge Mode", "Tapped");
            GAHelper.LogEvent("Challenges Popup Drive", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);

            // Sets the game state to LEVEL_SELECT and clears GA_LastUnlockedLevelOFMission before
            // the scene change.
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;
            
            // LoadScene takes effect on the next frame, so the Firebase event below still runs in
            // this call.
            SceneManager.LoadScene("LevelSelect_Missions");
            GAHelper.LogFirebaseEvent("select_chapter",
                "chapter_name", "challenges",
                "chapter_state", "unlocked",
                "source", "chapter_unlock_popup");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            GAHelper.LogEvent("Select Night Mode", "Tapped");
            GAHelper.LogEvent("Night Popup Drive", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);

            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;

            // This is the same sequence as the MISSIONS branch, with the night level-select scene
            // and the "night" chapter name.
            SceneManager.LoadScene("LevelSelect_Night");
            GAHelper.LogFirebaseEvent("select_chapter",
                "chapter_name", "night",
                "chapter_state", "unlocked",
                "source", "chapter_unlock_popup");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            GAHelper.LogEvent("Select Free Drive Mode", "Tapped");
            GAHelper.LogEvent("Free Drive Popup Drive", "last Unlocked Level",
                $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);

            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.GA_LastUnlockedLevelOFMission = false;

            // This is the same sequence again, with the free-drive level-select scene and the
            // "open_world" chapter name.
            SceneManager.LoadScene("LevelSelect_FreeDrive");
            GAHelper.LogFirebaseEvent("select_chapter",
                "chapter_name", "open_world",
                "chapter_state", "unlocked",
                "source", "chapter_unlock_popup");
        }
    }

    /// <summary>
    /// Sends the player to the store and closes this popup. Unlike Back, it loads no scene of its
    /// own.
    /// </summary>
    public void BuyCoins()
    {
        // The store opens only when ChapterSelect._inst is set. Otherwise just the analytics and
        // the unload below run.
        if (ChapterSelect._inst)
        {
            ChapterSelect._inst.OpenStore();
        }

        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            GAHelper.LogEvent("Challenge Popup Buy Coins", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            GAHelper.LogEvent("Night Popup Buy Coins", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            GAHelper.LogEvent("Free Drive Popup Buy Coins", "last Unlocked Level",
    $"Chapter{RALVENIXGameConstants.GetCurrentChapterName()}:{RALVENIXGameConstants.GetLastUnlockedLevel()}", 1);
        }

        // The Firebase event uses the same name and "type" as LaterButtonClicked and differs only
        // in action_in_coins, here "buy_coins".
        GAHelper.LogFirebaseEvent("not_have_enough_coins",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "type", "coins",
                    "action_in_coins", "buy_coins");

        // Only this popup scene is unloaded, so the scene that owns the store stays loaded.
        SceneManager.UnloadSceneAsync("ChapterLockUnlock");
    }

    /// <summary>
    /// Spends coinstounlock coins to unlock the current mode. It switches to the unlock panel,
    /// writes the new balance and the mode's unlock flag, and logs analytics.
    /// </summary>
    public void UnlockChapter()
    {
        // Shows the success panel and hides every other panel before touching any stored values.
        UnlockPanel.SetActive(true);
        HaveCoinsLockPanel.SetActive(false);
        LessCoinsLockPanel.SetActive(false);
        LessCoinsAlertPanel.SetActive(false);
        
        // The new balance is the stored balance minus the cost. For example, 9500 - 8000 = 1500.
        // The value is read through PlayerPrefs and written through Prime31.P31Prefs, and this
        // method does not check whether the result goes below zero.
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - coinstounlock);
        // Save flushes PlayerPrefs to disk straight away instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();

        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            // Setting the challenges flag to 1 marks the mode as unlocked in stored preferences.
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
            GAHelper.LogEvent("Unlocked Challenges", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + coinstounlock, 1);
            GAHelper.LogEvent("Unlocked Challenges", "Source", "Chapter Select", 1);
            // The Firebase events report the mode's coin constant, while the GA event above
            // reports coinstounlock. InitializeText copied that same constant into coinstounlock.
            // current_level_played is the lowercased free-drive mode name when isPlayingFreeDrive
            // is set, and lastPlayedLevel otherwise.
            GAHelper.LogFirebaseEvent("chapter_unlock",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower(): RALVENIXGameConstants.lastPlayedLevel,
                "source", "home_screen",
                "action", "coins",
                "coins", RALVENIXGameConstants.UnlockChallenges_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockChallenges_Coins),
                "chapter_unlocked", "challenges"
            );
            GAHelper.LogFirebaseEvent("spend_virtual_currency",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                "item_name", "unlock_chapter",
                "virtual_currency_name", "coins",
                "coins", RALVENIXGameConstants.UnlockChallenges_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockChallenges_Coins)
                );
            // Marks the user as having unlocked challenges in analytics user properties.
            GAHelper.SetUserProperty("challenges_unlock", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            // The night branch mirrors the challenges branch, using the night-mode flag, coin
            // constant and user property.
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);
            GAHelper.LogEvent("Unlocked Night Mode", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + coinstounlock, 1);
            GAHelper.LogEvent("Unlocked Night Mode", "Source", "Chapter Select", 1);
            GAHelper.LogFirebaseEvent("chapter_unlock",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                "source", "home_screen",
                "action", "coins",
                "coins", RALVENIXGameConstants.UnlockNightMode_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockNightMode_Coins),
                "chapter_unlocked", "night");
            GAHelper.LogFirebaseEvent("spend_virtual_currency",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                "item_name", "unlock_chapter",
                "virtual_currency_name", "coins",
                "coins", RALVENIXGameConstants.UnlockNightMode_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockNightMode_Coins)
                );
            GAHelper.SetUserProperty("night_driving_unlock", 1);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            // The free-drive branch mirrors the same steps, using the free-drive flag, coin
            // constant and the "open_world" user property.
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 1);
            GAHelper.LogEvent("Unlocked Free Drive", RALVENIXGameConstants.GetCurrentChapterName() + " : " + RALVENIXGameConstants.GetLastUnlockedLevel(), "Coins: " + coinstounlock, 1);
            GAHelper.LogEvent("Unlocked Free Drive", "Source", "Chapter Select", 1);
            GAHelper.LogFirebaseEvent("chapter_unlock",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                "source", "home_screen",
                "action", "coins",
                "coins", RALVENIXGameConstants.UnlockFreeDrive_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockFreeDrive_Coins),
                "chapter_unlocked", "open_world");
            GAHelper.LogFirebaseEvent("spend_virtual_currency",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                "item_name", "unlock_chapter",
                "virtual_currency_name", "coins",
                "coins", RALVENIXGameConstants.UnlockFreeDrive_Coins,
                "coin_source", RALVENIXGameConstants.IsCoinsBought(RALVENIXGameConstants.UnlockFreeDrive_Coins)
                );
            GAHelper.SetUserProperty("open_world", 1);

        }

    }

    /// <summary>
    /// Raises isWatchVideoForModeUnlock before requesting a rewarded video, so the flag is already
    /// set when the ad flow starts.
    /// </summary>
    public void WatchVideoToUnlockMode()
    {
        RALVENIXGameConstants.isWatchVideoForModeUnlock = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }
    /// <summary>
    /// Counts one more watched video for the current mode. It unlocks the mode once the watched
    /// count reaches the required count, and otherwise refreshes the remaining-video labels. Unlike
    /// UnlockChapter, it spends no coins.
    /// </summary>
    public void UnlockModeByVideoAd()
    {
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            // The counter goes up before the comparison. For example, with 3 required and 2
            // already watched, this call makes it 3 and unlocks the mode.
            RALVENIXGameConstants.UnlockChallengesMode_VideoWatched++;

            //firebase analytics
            GAHelper.LogFirebaseEvent("chapter_locked_popup_screen",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "type", "video",
                "video_watched_count", RALVENIXGameConstants.UnlockChallengesMode_VideoWatched);

            // The check uses >=, so further calls after the requirement is met take the unlock
            // branch again and repeat its flag write and analytics.
            if (RALVENIXGameConstants.UnlockChallengesMode_VideoWatched >= RALVENIXGameConstants.UnlockChallengesMode_Video)
            {
                UnlockPanel.SetActive(true);
                HaveCoinsLockPanel.SetActive(false);
                LessCoinsLockPanel.SetActive(false);
                LessCoinsAlertPanel.SetActive(false);

                //UI/Analytics
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISCHALLENGESUNLOCKED, 1);
                // videosToUnlock here still holds the remaining count from the last refresh, not
                // the total. With 3 required, unlocking on the third video logs "Videos: 1".
                GAHelper.LogEvent("Unlocked Challenges", RALVENIXGameConstants.GetCurrentChapterName(), "Videos: " + videosToUnlock, 1);
                GAHelper.LogEvent("Unlocked Challenges", "Source", "Chapter Select", 1);
                GAHelper.LogFirebaseEvent("chapter_unlock",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                    "source", "home_screen",
                    "action", "videos",
                    "video_watched_cumulative", RALVENIXGameConstants.UnlockChallengesMode_Video,
                    "chapter_unlocked", "challenges");
                GAHelper.SetUserProperty("challenges_unlock", 1);
            }
            else
            {
                // Recomputes the remaining count from the updated counter, clamps it at zero and
                // rewrites both panels with the same pluralisation as InitializeText.
                videosToUnlock = RALVENIXGameConstants.UnlockChallengesMode_Video - RALVENIXGameConstants.UnlockChallengesMode_VideoWatched;
                if (videosToUnlock <= 0)
                {
                    videosToUnlock = 0;
                }
                VideosCountOnLessCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
                VideosCountOnHaveCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
            }
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            // The night branch follows the same count, check and unlock-or-refresh steps, using
            // the night-mode counters and flag.
            RALVENIXGameConstants.UnlockNightMode_VideoWatched++;
            //firebase analytics
            GAHelper.LogFirebaseEvent("chapter_locked_popup_screen",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "type", "video",
                "video_watched_count", RALVENIXGameConstants.UnlockNightMode_VideoWatched);

            if (RALVENIXGameConstants.UnlockNightMode_VideoWatched >= RALVENIXGameConstants.UnlockNightMode_Video)
            {
                UnlockPanel.SetActive(true);
                HaveCoinsLockPanel.SetActive(false);
                LessCoinsLockPanel.SetActive(false);
                LessCoinsAlertPanel.SetActive(false);

                //UI/Analytics
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISNIGHTMODEUNLOCKED, 1);
                GAHelper.LogEvent("Unlocked Night Mode", RALVENIXGameConstants.GetCurrentChapterName(), "Videos: " + videosToUnlock, 1);
                GAHelper.LogEvent("Unlocked Night Mode", "Source", "Chapter Select", 1);
                GAHelper.LogFirebaseEvent("chapter_unlock",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                    "source", "home_screen",
                    "action", "videos",
                    "video_watched_cumulative", RALVENIXGameConstants.UnlockNightMode_Video,
                    "chapter_unlocked", "night");

                GAHelper.SetUserProperty("night_driving_unlock", 1);
            }
            else
            {
                videosToUnlock = RALVENIXGameConstants.UnlockNightMode_Video - RALVENIXGameConstants.UnlockNightMode_VideoWatched;
                if (videosToUnlock <= 0)
                {
                    videosToUnlock = 0;
                }
                VideosCountOnLessCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
                VideosCountOnHaveCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
            }
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            // The free-drive branch follows the same steps, using the free-drive counters, flag
            // and the "open_world" user property.
            RALVENIXGameConstants.UnlockFreeDrive_VideoWatched++;
            //firebase analytics
            GAHelper.LogFirebaseEvent("chapter_locked_popup_screen",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "type", "video",
                "video_watched_count", RALVENIXGameConstants.UnlockFreeDrive_VideoWatched);

            if (RALVENIXGameConstants.UnlockFreeDrive_VideoWatched >= RALVENIXGameConstants.UnlockFreeDrive_Video)
            {
                UnlockPanel.SetActive(true);
                HaveCoinsLockPanel.SetActive(false);
                LessCoinsLockPanel.SetActive(false);
                LessCoinsAlertPanel.SetActive(false);

                //UI/Analytics
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_ISFREEDRIVEUNLOCKED, 1);
                GAHelper.LogEvent("Unlocked Free Drive", RALVENIXGameConstants.GetCurrentChapterName(), "Videos: " + videosToUnlock, 1);
                GAHelper.LogEvent("Unlocked Free Drive", "Source", "Chapter Select", 1);
                GAHelper.LogFirebaseEvent("chapter_unlock",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
                    "source", "home_screen",
                    "action", "videos",
                    "video_watched_cumulative", RALVENIXGameConstants.UnlockFreeDrive_Video,
                    "chapter_unlocked", "open_world"
                    );
                GAHelper.SetUserProperty("open_world", 1);
            }
            else
            {
                videosToUnlock = RALVENIXGameConstants.UnlockFreeDrive_Video - RALVENIXGameConstants.UnlockFreeDrive_VideoWatched;
                if (videosToUnlock <= 0)
                {
                    videosToUnlock = 0;
                }
                VideosCountOnLessCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
                VideosCountOnHaveCoinsPanel.text = $"{videosToUnlock}" + (videosToUnlock > 1 ? " videos" : " video");
            }
        }
    }
    /// <summary>
    /// Swaps the less-coins lock panel for the alert panel and logs a coins-type popup event.
    /// </summary>
    public void ShowLessCoinsAlertPanel()
    {
        LessCoinsLockPanel.SetActive(false);
        LessCoinsAlertPanel.SetActive(true);

        //firebase analytics
        GAHelper.LogFirebaseEvent("chapter_locked_popup_screen",
            "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
            "type", "coins");
    }

    /// <summary>
    /// Reverses ShowLessCoinsAlertPanel by restoring the lock panel and hiding the alert, then logs
    /// the "later" choice.
    /// </summary>
    public void LaterButtonClicked()
    {
        LessCoinsLockPanel.SetActive(true);
        LessCoinsAlertPanel.SetActive(false);

        //firebase analytics
        GAHelper.LogFirebaseEvent("not_have_enough_coins",
            "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
            "type", "coins",
            "action_in_coins", "later");            


    }

}

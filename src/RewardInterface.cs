/*
 * Runs the daily free-gift screen: it waits until RewardSystem has initialised, then deals
 * shuffled coin values into the gift boxes and shows either the openable boxes or a countdown to
 * the next reward. Opening a box credits the coins, restarts the cooldown through
 * RewardSystem.ResetTimer and shows a won panel with a counting-up balance. A rewarded video can
 * either reset the cooldown or pay the same win again. RewardSystem owns the timing state, and
 * this class reads it through the availability properties on each refresh.
 */
using Prime31;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class RewardInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the most recently awoken interface is the one
    /// RewardSystem and other callers reach.
    /// </summary>
    public static RewardInterface instance;
    public GameObject Title;
    public GameObject TimeRemainingPanel;
    public Text TimerText;
    public Button CollectNowButton;
    public Button DoubleItButton;
    public GameObject BoxesPanel;
    public ParticleSystem CoinAnimation;

    public GameObject RewardScreenPanel;
    public GameObject CoinsWonPanel;
    public Image BoxWon;
    public Text CoinsWon;
    public Text CoinsWonCaptionText;
    public Text TotalCoinsDisplay;
    /// <summary>
    /// Running total shown in CoinsWon; RewardBoxOpened zeroes it, so a doubled win reads as the
    /// sum of both payouts.
    /// </summary>
    public int TotalRewardCoinsEarned;

    //Reward
    public int[] RewardCoins = { 100, 125, 150, 175, 200 };

    /// <summary>
    /// Chosen once in Awake from the RAM check; it selects the particle path or the timed path in
    /// TotalCoinUpdateAnimation.
    /// </summary>
    private bool isNeedToPlayCoinAnimation;

    RewardBox[] Rboxes;

    public GameObject[] giftGlows;    //For turning on/off the animations/glows of the boxes

    int _coinsWon;
    int _totalcoinsearned;
    /// <summary>
    /// Each read draws a fresh integer from Random.Range with integer bounds, where the upper bound
    /// is exclusive.
    /// </summary>
    int CoinIncrementStep { get { return UnityEngine.Random.Range(Mathf.Min(RewardCoins) / 100, Mathf.Max(RewardCoins) / 10000); } }

    bool _isrewardavailable_byinterval { get { return RewardSystem.instance.isRewardAvailable; } }
    bool _isrewardavailable_byvideo { get { return RewardSystem.instance.isRewardAvailablebyVideo; } }

    /// <summary>
    /// True when either a video unlock or the elapsed interval grants a reward. ShowRewardScreen
    /// uses it to choose between the boxes and the countdown.
    /// </summary>
    public bool IsRewardAvailable { get { return (_isrewardavailable_byvideo || _isrewardavailable_byinterval); } }
    public bool isRewardsUnlockablebyVideo
    {
        get
        {
            // On the first read with no stored key, it writes true before reading, so a fresh
            // install reports true.
            if (PlayerPrefs.HasKey("isRewardsUnlockablebyVideo") == false)
            {
                P31Prefs.setBool("isRewardsUnlockablebyVideo", true);
            }

            return P31Prefs.getBool("isRewardsUnlockablebyVideo");
        }
        set
        {
            P31Prefs.setBool("isRewardsUnlockablebyVideo", value);
            // Saves at once so the flag survives the app being killed before the next automatic
            // save.
            PlayerPrefs.Save();
        }
    }


    void Awake()
    {
        instance = this;
        Rboxes = BoxesPanel.GetComponentsInChildren<RewardBox>();
        // On devices below the RAM threshold the coin particles stay off, and the balance counter
        // falls back to a timer of the particle duration.
        if (RALVENIXGameConstants.IsRAMMoreThan2GB)
        {
            isNeedToPlayCoinAnimation = true;            
            CoinAnimation.playOnAwake = true;
        }
        else
        {
            isNeedToPlayCoinAnimation = false;
            CoinAnimation.playOnAwake = false;
        }

    }

    // Use this for initialization
    void Start()
    {
        RALVENIXGameConstants.RewardsOpen = true;
        // This keeps a reference to the shared array, not a copy, which matters because
        // ShuffleRewards reorders it in place.
        RewardCoins = RALVENIXGameConstants.Rewards;

        // ShowRewardScreen reads availability from RewardSystem, so it must wait until the time
        // fetch has set isInitialized.
        if (!RewardSystem.instance.isInitialized)
        {
            StartCoroutine(CheckIfRewardSystemInitialised());
        }
        else
        {
            ShowRewardScreen();
        }
    }

    IEnumerator CheckIfRewardSystemInitialised()
    {
        yield return new WaitUntil(() =>
        {
            return RewardSystem.instance.isInitialized;
        });

        ShowRewardScreen();
    }

    private void InitialiseRewardBoxes()
    {
        ShuffleBoxes();
        ShuffleRewards();
        // Coins go to boxes by array index. Positions were already swapped by ShuffleBoxes, so a
        // box's value is not tied to its place on screen. Boxes beyond the reward count keep their
        // previous coins.
        for (int i = 0; i < Rboxes.Length; i++)
        {
            if (i < RewardCoins.Length)
                Rboxes[i].coins = RewardCoins[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the countdown is visible, the remaining time is recomputed every frame. Once it
        // reaches zero, ShowRewardScreen re-evaluates availability and swaps the countdown for the
        // boxes.
        if (TimeRemainingPanel.activeInHierarchy)
        {
            var remainingTime = RewardSystem.instance.GetRemainingTime();
            if (remainingTime <= TimeSpan.Zero)
            {
                ShowRewardScreen();
            }
            // Only the hours component is shown, for example 1h 2m 3s left shows "01:02:03".
            TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
        }
    }

    void ShuffleRewards()
    {
        // Forward Fisher-Yates shuffle: each slot takes a random element from itself onward. This
        // shuffles the array in place, so the order of RALVENIXGameConstants.Rewards as assigned
        // in Start is changed too.
        for (int i = 0; i < RewardCoins.Length; i++)
        {
            int tempCoin = RewardCoins[i];
            int randomIndex = UnityEngine.Random.Range(i, RewardCoins.Length);
            RewardCoins[i] = RewardCoins[randomIndex];
            RewardCoins[randomIndex] = tempCoin;
        }
    }

    void ShuffleBoxes()
    {
        for (int i = 0; i < Rboxes.Length; i++)
        {
            // The index is set to the array slot before any swap, and only the screen positions
            // move, so each box keeps the index that RewardBoxOpened later uses to look up its
            // sprite.
            Rboxes[i].index = i;

            Vector3 temp = Rboxes[i].GetComponent<RectTransform>().position;
            int randomIndex = UnityEngine.Random.Range(i, Rboxes.Length);
            Rboxes[i].GetComponent<RectTransform>().position = Rboxes[randomIndex].GetComponent<RectTransform>().position;
            Rboxes[randomIndex].GetComponent<RectTransform>().position = temp;
        }
        // Boxes and glows start disabled, and ShowRewardScreen re-enables them after checking
        // availability.
        RewardBoxesEnable(false);

        RewardGlowEnable(false);

    }

    void RewardBoxesEnable(bool enable)
    {
        for (int i = 0; i < Rboxes.Length; i++)
        {
            Rboxes[i].BoxButton.interactable = enable;
        }
    }

    void RewardGlowEnable(bool enable)
    {
        for (int i = 0; i < giftGlows.Length; i++)
        {
            if (giftGlows[i] != null)
            {
                giftGlows[i].SetActive(enable);
            }
        }
    }

    public void CloseCoinsWonPanel()
    {
        ShowRewardScreen();
    }

    public void ShowRewardScreen(bool byvideo = false)
    {
        Debug.Log("Showing Reward screen");        
        // Refreshes the interval-based flag from the stored claim time unless a video unlock
        // already grants the reward.
        if (!_isrewardavailable_byvideo) { RewardSystem.instance.CheckifRewardsAvailable(); }


        RewardScreenPanel.SetActive(false);
        CoinsWonPanel.SetActive(false);
        DoubleItButton.gameObject.SetActive(true);
        // Reshuffles both positions and coin values on every call, including returns from the won
        // panel.
        InitialiseRewardBoxes();
        TimeRemainingPanel.SetActive(!IsRewardAvailable);
        // The collect-by-video button appears only while the cooldown is running and video unlock
        // is still allowed.
        CollectNowButton.gameObject.SetActive(!IsRewardAvailable && isRewardsUnlockablebyVideo);
        RewardBoxesEnable(IsRewardAvailable);
        Title.SetActive(IsRewardAvailable);
        RewardScreenPanel.SetActive(true);
        RewardGlowEnable(IsRewardAvailable);
        // Analytics are logged only for video resets made from these two scenes.
        if (byvideo && SceneManager.GetActiveScene().name == "InterimScreen")
        {
                GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played", (RALVENIXGameConstants.isPlayingFreeDrive) ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel, "video_type", "resettimer_video_source",
                      "source", "interim_screen");
        }
        else if (byvideo && SceneManager.GetActiveScene().name == "GameOver")
        {
                GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played", (RALVENIXGameConstants.isPlayingFreeDrive) ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel, "video_type", "resettimer_video_source",
                      "source", "end_screen");
        }
        

    }

    public void RewardBoxOpened(int coins, int boxNo)
    {
        // Resets the total so the won panel starts from this box's coins alone.
        TotalRewardCoinsEarned = 0;
        RewardScreenPanel.SetActive(false);
        BoxWon.sprite = Rboxes[boxNo].boxOpenedSprite;
        _coinsWon = coins;
        DoubleItButton.gameObject.SetActive(true);
        UpdateCoinsWonPanel(coins);
        // Stores the current time as the last claim and clears both availability flags, which
        // starts the next cooldown.
        RewardSystem.instance.ResetTimer();
        GAHelper.LogFirebaseEvent("freegift_coins_collect", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
         "current_level_played", (RALVENIXGameConstants.isPlayingFreeDrive) ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel, "screen", RewardButton.instance.isGameOver ? "end_screen" : "level_select_screen", "coins", coins);
    }

    public void UpdateCoinsWonPanel(int Woncoins)
    {
        if (isNeedToPlayCoinAnimation)
        {
            CoinAnimation.Play();
        }
        else
        {
            CoinAnimation.Stop();
        }
            
        // The coroutine is started by its string name so this stop-by-name can end a count already
        // running before a new one begins.
        StopCoroutine("TotalCoinUpdateAnimation");
        StartCoroutine("TotalCoinUpdateAnimation", Woncoins);
        CoinsWonPanel.SetActive(true);
        // Shows the balance before crediting, and the coroutine then counts it up.
        TotalCoinsDisplay.text = ScoreManager.GetCoinBalance().ToString();
        RALVENIXGameConstants.rewardSystemCoinsEarned += Woncoins;
        TotalRewardCoinsEarned += Woncoins;
        CoinsWon.text = TotalRewardCoinsEarned.ToString();
        ScoreManager.UpdateCoinBalance(Woncoins);

        RALVENIXGameConstants.CoinsEarned += Woncoins;
        _totalcoinsearned += Woncoins;
    }

    IEnumerator TotalCoinUpdateAnimation(int coins)
    {
        float timeToPlayCoinAnimation = CoinAnimation.main.duration;
        int prevCoinBalance = ScoreManager.GetCoinBalance();
        int targetcoinbalance = prevCoinBalance + coins;
        // Counts until the won amount is used up. The display also jumps to the target early once
        // the particles stop emitting, or once the particle duration has passed in unscaled time
        // on the non-particle path.
        while (coins > 0)
        {
            coins -= CoinIncrementStep;
            prevCoinBalance += CoinIncrementStep;
            TotalCoinsDisplay.text = prevCoinBalance.ToString();

            if (isNeedToPlayCoinAnimation)
            {
                if (!CoinAnimation.isEmitting)
                {
                    TotalCoinsDisplay.text = targetcoinbalance.ToString();
                    CoinAnimation.Stop();
                    yield return null;
                }
            }
            else
            {
                timeToPlayCoinAnimation -= Time.unscaledDeltaTime;
                if (timeToPlayCoinAnimation < 0)
                {
                    TotalCoinsDisplay.text = targetcoinbalance.ToString();                    
                    yield return null;
                }                     
            }
                       
            yield return null;
        }

        // Leaves the exact final balance shown whatever the counting steps were.
        TotalCoinsDisplay.text = targetcoinbalance.ToString();
        CoinAnimation.Stop();
    }

    public void WatchVideoToResetRewardTimer()
    {
        Debug.Log("watch video to reset reward");
        // The flag records why the rewarded video was requested.
        RALVENIXGameConstants.isWatchVideoForRewardScreen = true;        
        RALVENIXAdHelper.ShowRewardedVideo();   
    }

    void OnApplicationFocus(bool focus)
    {
    }

    public void WatchVideoToDoubleCoins()
    {
        Debug.Log("watch video to double coins");
        RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = true;        
        CoinAnimation.Stop();
        RALVENIXAdHelper.ShowRewardedVideo();        
    }

    public void GiveDoubleCoins()
    {

        Debug.Log("--give double coins---");
        // Pays the same amount as the box just opened, so a 150-coin win pays another 150 and
        // shows a TOTAL WON of 300.
        int _coins = _coinsWon;
        
        string _sourcescreen = string.Empty;
        Debug.Log("--give double coins---");
        if (SceneManager.GetActiveScene().name == "ChapterLevelSelect")
        {
            _sourcescreen = "home";
        }
        else if (SceneManager.GetActiveScene().name == "InterimScreen")
        {
            _sourcescreen = "interim";
        }
        else if (SceneManager.GetActiveScene().name == "GameOver")
        {
            _sourcescreen = "endscreen";
        }
        Debug.Log("--give double coins---");
        GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
        "current_level_played",  (RALVENIXGameConstants.isPlayingFreeDrive) ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel, "screen", RewardButton.instance.isGameOver ? "end_screen" : "level_select_screen", "video_type", "doubleit_video_source"
        , "doubleit_coins", _coins);

        Debug.Log("--give double coins---");
        CoinsWonCaptionText.text = "TOTAL WON";
        Debug.Log("--give double coins---");
        // Credits after a one-second delay, and the panel then closes itself five seconds after
        // this call.
        StartCoroutine("UpdateCoinsWonPanelDelay", _coins);
        Debug.Log("--give double coins---");
        // Hidden so the same win cannot be doubled twice from this panel.
        DoubleItButton.gameObject.SetActive(false);
        Debug.Log("--give double coins---");
        Invoke("CloseCoinsWonPanel", 5.0f);
        Debug.Log("--give double coins---");

    }
    
    IEnumerator UpdateCoinsWonPanelDelay(int _coinsToGive)
    {
        yield return new WaitForSeconds(1f);

        UpdateCoinsWonPanel(_coinsToGive);
    }

    public void CloseRewardInterface()
    {
        // Clears the open flag that Start set, then unloads the additive Rewards scene that holds
        // this interface.
        RALVENIXGameConstants.RewardsOpen = false;
        SceneManager.UnloadSceneAsync("Rewards");
    }

    public void Goback()
    {
        // Back from the won panel returns to the boxes screen, and from there it closes the
        // interface.
        if (CoinsWonPanel.activeInHierarchy)
        {
            CloseCoinsWonPanel();
        }
        else
            CloseRewardInterface();

    }
}

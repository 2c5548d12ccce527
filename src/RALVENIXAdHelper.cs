using UnityEngine;
#if UNITY_IOS
#endif
using UnityEngine.SceneManagement;


public class RALVENIXAdHelper : MonoBehaviour
{
	public static RALVENIXAdHelper instance = null;

	public static float interstitialTimer;
    
    public static string advertisingID;
    private bool limitTracking;

    public static bool isBannerCreated=false;


    public static bool GA_ReviveUsed=false;

    public RALVENIXAdHelper()
	{
	}

    void OnEnable()
    {
        Debug.Log("mylog ---> RALVENIXAdHelper - OnEnable called");
        ///////////////////////////////---------ironsource----------/////////////////////
        //Add LevelPlay Rewarded Video Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;

        // Add Banner Events
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        //Add Interstitial Events
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        //////////////////////////////////--------------------------///////////////////////////
    }

    // Remove event handlers
    void OnDisable()
    {
        Debug.Log("mylog ---> RALVENIXAdHelper - OnDisable called");
        //////////////////-------iron source----------/////////////////////////
        //Remove LevelPlay Rewarded Video Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= VideoEndEvent;

        // Remove Banner Events
        IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;

        //Remove Interstitial Events
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
        ///////////////////////////////////--------------------///////////////////////
    }

    void Awake()
	{
        if (instance != null)
        {
            // instance already exists, destroy our duplicate
            Destroy(gameObject);
            return;
        }
        instance = this;
		DontDestroyOnLoad(gameObject);

        if (Application.platform == RuntimePlatform.Android)
        {
            Ad_ID();
        }


        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            advertisingID = "macbook";//For Mac testing
        }

    }
    private void OnDestroy()
    { }
    void Start()
    {
        
        InitIronSource();
    }

    public void InitIronSource()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Invoke("InitIronSource", 1f);
            return;
        }

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (RALVENIXGameConstants.IronSourceConsentSetStatus == 1)
            {
                IronSource.Agent.setConsent(true);
                RALVENIXGameConstants.IronSourceConsentSetStatus = 2;
            }
        }

        Debug.LogError("RALVENIXAdHelper ---> IronSource Consent Set Status : " + RALVENIXGameConstants.IronSourceConsentSetStatus);


        if (RALVENIXGameConstants.IronSourceConsentSetStatus == 2)
        {
            //Advertising ID Actual Code
            GAHelper.LogEvent("Advertising ID", "ID", advertisingID, 1);
            PlayerPrefs.SetString("adid", advertisingID);

            RALVENIXGameConstants.advertising_ID = advertisingID;




            //IronSource Initialization
            IronSource.Agent.setConsent(true);
            string appKey = RALVENIXGameConstants.SUPERSONIC_APPLICATION_KEY;
            IronSource.Agent.setUserId(advertisingID);
            IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);


            if (!RALVENIXGameConstants.ComboPurchased && !RALVENIXGameConstants.NoAdsPurchased)
            {
                //Banner Code
                Debug.LogError("RALVENIXAdHelper ---> Load Banner called");

                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
                isBannerCreated = true;
            }

            CancelInvoke("InitIronSource");
        }//If (RALVENIXGameConstants.IronSourceConsentSetStatus == 2)
    }



    void Ad_ID()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
        AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
        advertisingID = adInfo.Call<string>("getId");
        limitTracking = adInfo.Call<bool>("isLimitAdTrackingEnabled");
    }

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "Intro")
            {
            }
        }
    }

	void OnLevelWasLoaded(int level)
	{
        if (RALVENIXGameConstants.ComboPurchased || RALVENIXGameConstants.Deal1Purchased || RALVENIXGameConstants.SUV_DealPurchased || RALVENIXGameConstants.PoliceCars_DealPurchased || RALVENIXGameConstants.NoAdsPurchased)
        { }
        else
        {
            if (SceneManager.GetActiveScene().name.Contains("LevelSelect"))
            {
            }
        }//else

        if (SceneManager.GetActiveScene().name == "MainScene"
            || SceneManager.GetActiveScene().name == "Intro"
           || SceneManager.GetActiveScene().name == "ChapterSelect"
           || SceneManager.GetActiveScene().name == "Garage"
           || SceneManager.GetActiveScene().name == "LevelSelect_FreeDrive")
        {
            ToggleBanner(false);
        }
        else
        {
            ToggleBanner(true);
        }
        if (SceneManager.GetActiveScene().name == "GameOver")
        {
        }
    }

	public static void CheckForInterstitial()
	{
        if (RALVENIXGameConstants.ComboPurchased || RALVENIXGameConstants.Deal1Purchased || RALVENIXGameConstants.SUV_DealPurchased || RALVENIXGameConstants.PoliceCars_DealPurchased || RALVENIXGameConstants.NoAdsPurchased)
        {
		}
        else
        {
            Debug.Log("mylog ---> RALVENIXAdHelper  - CheckForInterstitial " + RALVENIXGameConstants.isInterstitialRequested + "  " + RALVENIXGameConstants.isInterstitialLoaded);

		    if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
		    {
			    if (Application.internetReachability != NetworkReachability.NotReachable)
			    {
				    RALVENIXGameConstants.isInterstitialRequested = true;
			    }
			    else
			    {
				    return;
			    }
                Debug.Log("mylog ---> RALVENIXAdHelper - request interstitial");

                IronSource.Agent.loadInterstitial();
            }
		    else if (RALVENIXGameConstants.isInterstitialLoaded)
            {
                if (PlayerPrefs.GetInt("new_user_for_interstitial_timer_ftue", 0) == 1 && RALVENIXGameConstants.gameMode == GameType.Normal && GameManager.gameManager.thisLevelNumber <= 3)
                {
                    if (interstitialTimer >= RALVENIXGameConstants.InterstitialTimer_ftue)
                    {
                        if (!GameOver.showingApprater)
                        {
                            Debug.Log("mylog ---> RALVENIXAdHelper - Show interstitial");

                            IronSource.Agent.showInterstitial();

                            RALVENIXGameConstants.interstitial_impression++;
                            GAHelper.SetUserProperty("interstitial_impression", RALVENIXGameConstants.interstitial_impression.ToString());
                        }
                    }
                    else
                    {
                        //Impression happened before time limit
                    }
                }
                else 
                {
                    if (interstitialTimer >= RALVENIXGameConstants.InterstitialTimer)
                    {
                        if (!GameOver.showingApprater)
                        {
                            Debug.Log("mylog ---> RALVENIXAdHelper - Show interstitial");

                            IronSource.Agent.showInterstitial();

                            RALVENIXGameConstants.interstitial_impression++;
                            GAHelper.SetUserProperty("interstitial_impression", RALVENIXGameConstants.interstitial_impression.ToString());
                        }
                    }
                    else
                    {
                        //Impression happened before time limit
                    }
                }

            }
        }
        if (GameOver.showingApprater)
		{
			GameOver.showingApprater = false;
        }
    }


	public static void ShowRewardedVideo()
    {
        Debug.Log("mylog ---> call - ShowRewardedVideo()");
        if (Application.internetReachability !=NetworkReachability.NotReachable)
		{
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                Debug.Log("mylog ---> ShowRewardedVideo() - isRewardedVideoAvailable - true");

                if (GameManager.gameManager != null)
                {
                    GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
                }

                if (RALVENIXGameConstants.isDoubleCoin)
                {
                    IronSource.Agent.showRewardedVideo("DoubleCoin");
                }
                else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
                {
                    IronSource.Agent.showRewardedVideo("Collect_Now");
                }
                else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
                {
                    IronSource.Agent.showRewardedVideo("Gift_Double_IT");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarUnlock)
                {
                    IronSource.Agent.showRewardedVideo("Car_Unlock");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarColorUnlock)
                {
                    IronSource.Agent.showRewardedVideo("Color_Unlock");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock)
                {
                    IronSource.Agent.showRewardedVideo("Color_Picker_Unlock");
                }
                else if (RALVENIXGameConstants.isWatchVideoForModeUnlock)
                {
                    IronSource.Agent.showRewardedVideo("mode_unlock");
                }
                else
                {
                    IronSource.Agent.showRewardedVideo();
                }

                RALVENIXGameConstants.watched_video++;
                GAHelper.SetUserProperty("watched_video", RALVENIXGameConstants.watched_video.ToString());
            }
            else
            {
                Debug.Log("mylog ---> ShowRewardedVideo() - isRewardedVideoAvailable - false");
                EventManager.PopupEvent.Invoke(true, "NO VIDEO AVAILABLE", "PLEASE TRY AGAIN LATER.");
                if (RALVENIXGameConstants.isDoubleCoin)
                {
                    GAHelper.LogFirebaseEvent("rewarded", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel),
                        "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
                {
                    GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel), "video_type", "resettimer_video_source", "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
                {
                    GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel), "video_type", "doubleit_video_source", "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarUnlock)
                {
                    GAHelper.LogFirebaseEvent("car_unlock_by_watchvideo", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel),
                        "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarColorUnlock)
                {
                    GAHelper.LogFirebaseEvent("color_unlock_by_video", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel),
                        "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock)
                {
                    GAHelper.LogFirebaseEvent("color_unlock_by_video", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel), "color", "infinite",
                        "popup", "no_ads");
                }
                else if (RALVENIXGameConstants.isWatchVideoForModeUnlock)
                {
                    GAHelper.LogFirebaseEvent("chapter_locked_popup_screen", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_ads");
                }
                else
                {
                    GAHelper.LogFirebaseEvent("rewarded_no_ads_cummulative", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        (RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel),
                        "popup", "no_ads");
                }
                RALVENIXGameConstants.ClearRewardFlags ();
			}
		}//If (Application.internetReachability != NetworkReachability.NotReachable)
		else
        {
            EventManager.PopupEvent.Invoke(true, "NO INTERNET CONNECTION", 
                "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
			if (RALVENIXGameConstants.isDoubleCoin)
            {
                GAHelper.LogFirebaseEvent("rewarded", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
            {
                GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "video_type", "resettimer_video_source", "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
            {
                GAHelper.LogFirebaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "video_type", "doubleit_video_source", "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForCarUnlock)
            {
                GAHelper.LogFirebaseEvent("car_unlock_by_watchvideo", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForCarColorUnlock)
            {
                GAHelper.LogFirebaseEvent("color_unlock_by_video", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock)
            {
                GAHelper.LogFirebaseEvent("color_unlock_by_video", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "color", "infinite",
                    "popup", "no_internet");
            }
            else if (RALVENIXGameConstants.isWatchVideoForModeUnlock)
            {
                GAHelper.LogFirebaseEvent("chapter_locked_popup_screen", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(), "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_internet");
            }
            else
            {
                GAHelper.LogFirebaseEvent("rewarded_no_ads_cummulative", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    (RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel), "popup", "no_internet");
            }
            RALVENIXGameConstants.ClearRewardFlags ();
        }

    }

	void FixedUpdate()
	{
        interstitialTimer += Time.deltaTime;
    }

	void onAdLoadedEvent(string adUnitId, float height)
    {
		Debug.Log("onAdLoadedEvent. height: " + height);

		if (SceneManager.GetActiveScene().name == "MainScene" || SceneManager.GetActiveScene().name == "Intro"
            || SceneManager.GetActiveScene().name == "GamePlay"
            || SceneManager.GetActiveScene().name == "ChapterSelect"
           || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "Deals"
           || SceneManager.GetActiveScene().name == "DealsCarsView"
           || SceneManager.GetActiveScene().name == "Store" || SceneManager.GetActiveScene().name == "LevelSelect_FreeDrive")
        {
        }
        else if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
        }
        else if (SceneManager.GetActiveScene().name == "GameOver")
        {
        }

        if (FeedbackScript.feedbackScript != null && FeedbackScript.feedbackScript.gameObject != null)
        {
            if (FeedbackScript.feedbackScript.gameObject.activeInHierarchy)
            {
            }
        }
	}

	void onAdFailedEvent(string adUnitId, string errorMsg)
    {
		Debug.Log("onAdFailedEvent: " + errorMsg);
	}

	void onAdClickedEvent(string adUnitId)
    {
		Debug.Log("onAdClickedEvent: " + adUnitId);
	}

	void onAdExpandedEvent(string adUnitId)
    {
		Debug.Log("onAdExpandedEvent: " + adUnitId);
	}

	void onAdCollapsedEvent(string adUnitId)
    {
		Debug.Log("onAdCollapsedEvent: " + adUnitId);
	}

	void onInterstitialLoadedEvent(string adUnitId)
    {
		Debug.Log("mylog ---> RALVENIXAdHelper  - onInterstitialLoadedEvent: " + adUnitId);
        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
    }

    void onInterstitialFailedEvent(string adUnitId, string errorMsg)
    {
        Debug.Log("mylog ---> RALVENIXAdHelper  - onInterstitialFailedEvent: " + errorMsg);
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
    }

	void onInterstitialShownEvent(string adUnitId)
    {
		Debug.Log("mylog ---> onInterstitialShownEvent: " + adUnitId);
	}

	void onInterstitialClickedEvent(string adUnitId)
    {
		Debug.Log("mylog ---> onInterstitialClickedEvent: " + adUnitId);
	}

	void onInterstitialDismissedEvent(string adUnitId)
    {
		Debug.Log("mylog ---> RALVENIXAdHelper  - onInterstitialDismissedEvent: " + adUnitId);
        interstitialTimer = 0;
		RALVENIXGameConstants.isInterstitialLoaded = false;
		RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
    }

    void onInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("mylog ---> onInterstitialExpiredEvent: " + adUnitId);
		CheckForInterstitial();
    }

    void onRewardedVideoLoadedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
    }

    void onRewardedVideoFailedEvent(string errorMsg)
    {
        Debug.Log("onRewardedVideoFailedEvent: " + errorMsg);
    }

    void onRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoExpiredEvent: " + adUnitId);
    }

    void onRewardedVideoShownEvent(string adUnitId) {
        Debug.Log("onRewardedVideoShownEvent: " + adUnitId);
    }

    void onRewardedVideoFailedToPlayEvent(string errorMsg)
    {
        Debug.Log("onRewardedVideoFailedToPlayEvent: " + errorMsg);
    }

    void onRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoClosedEvent: " + adUnitId);
    }

    void onRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }

    #region RewardedVideo iron Source
    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("Init rewarded video Success ");
    }
    void RewardedVideoInitFailEvent(IronSourceError error)
    {
        Debug.Log("Init rewarded video error ");
    }

    /************* RewardedVideo AdInfo Delegates *************/
    void RewardedVideoAdOpenedEvent() {
        Debug.Log("mylog ---> RewardedVideoAdOpenedEvent");
    }
    // Indicates that the ad has closed, clientside callback

    void RewardedVideoAdClosedEvent() {
        Debug.Log("mylog ---> RewardedVideoAdClosedEvent");

        if (Pause.pause != null)
        {
            Pause.pause.Resume();
        }

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.GetComponent<AudioSource>().enabled = true;

        }

    }

    // Invoked when there is a change in the ad availability status.
    // clientside callback
    void VideoAvailabilityChangedEvent(bool available)
    {
        Debug.Log("mylog ---> VideoAvailabilityChangedEvent");

    }

	void VideoStartEvent()
    {
		Debug.Log("mylog ---> VideoStartEvent");
	}

	void VideoEndEvent()
    {
		Debug.Log("mylog ---> VideoEndEvent");
    }

	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
		Debug.Log("mylog ---> RewardedVideoAdRewardedEvent");

        interstitialTimer = 0;
        RALVENIXGameConstants.rewarded_impression++;
        GAHelper.SetUserProperty("rewarded_impression", RALVENIXGameConstants.rewarded_impression.ToString());

        if (RALVENIXGameConstants.isRewardFromStore)
        {
            RALVENIXGameConstants.isRewardFromStore = false;
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RewardVideo_Coins);
        }
        else if (RALVENIXGameConstants.isDoubleCoin)
        {
            RALVENIXGameConstants.isDoubleCoin = false;
            if (SceneManager.GetActiveScene().name == "GameOver")
                GameOver._inst.RewardDoubleCoins();
            else
                InterimScreen.instance.RewardDoubleCoins();
        }
        else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
        {
            RALVENIXGameConstants.isWatchVideoForRewardScreen = false;
            RewardInterface.instance.isRewardsUnlockablebyVideo=false;
            RewardSystem.instance.isRewardAvailablebyVideo = true;
            RewardInterface.instance.ShowRewardScreen(true);
        }
        else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
        {
            RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = false;
            RewardInterface.instance.GiveDoubleCoins();
        }
        else if (RALVENIXGameConstants.isWatchVideoForCarUnlock)
        {
            RALVENIXGameConstants.isWatchVideoForCarUnlock = false;
            //Unlock first non-unlocked car
            if (BaseGarage._inst)
            {
                BaseGarage._inst.UnlockCarbyAds();
            }

            RALVENIXGameConstants.CarUnlockVideosWatched++;
            GAHelper.SetUserProperty("car_unlock", RALVENIXGameConstants.CarUnlockVideosWatched.ToString());
        }
        else if (RALVENIXGameConstants.isWatchVideoForCarColorUnlock)
        {
            RALVENIXGameConstants.isWatchVideoForCarColorUnlock = false;
            //Unlock all car colors
            if (BaseGarage._inst)
            {
                BaseGarage._inst.UnlockCarColor();
                RALVENIXGameConstants.ColorUnlockVideosWatched++;
                GAHelper.SetUserProperty("color_unlock", RALVENIXGameConstants.ColorUnlockVideosWatched.ToString());
            }
        }
        else if (RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock)
        {
            RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock = false;
            //Unlock the car color picker
            if (BaseGarage._inst)
            {
                BaseGarage._inst.UnlockCarColorPicker();
                RALVENIXGameConstants.ColorUnlockVideosWatched++;
                GAHelper.SetUserProperty("color_unlock", RALVENIXGameConstants.ColorUnlockVideosWatched.ToString());
            }
        }
        else if (RALVENIXGameConstants.isWatchVideoForModeUnlock)
        {
            RALVENIXGameConstants.isWatchVideoForModeUnlock = false;
            if (ChapterLockUnlock.instance)
            {
                ChapterLockUnlock.instance.UnlockModeByVideoAd();
            }
        }
        else
        {
            if (Pause.pause != null)
            {
                Pause.pause.Resume();
            }
            GameManager.gameManager.currentDamage = GameManager.gameManager.maxDamage;
            UIManager.ui.onScreenUIPanel.SetActive(true);
            UIManager.ui.revivePanel.SetActive(false);
            UIManager.ui.UpdateDamage();
            RALVENIXGameConstants.reviveVideoWatched++;
            RALVENIXGameConstants.gameOverByPedestrian = false;

            GAHelper.LogFirebaseEvent("revive_popup_shown", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                (RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel), "action", "watch_a_video");

        }
    }

    #endregion -------------------------------------------------------------------



    #region Interstitial iron Source


    void InterstitialInitSuccessEvent()
    {
        Debug.Log("InterstitialInitSuccessEvent");
    }
    void InterstitialLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());

        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        try
        {
            CheckForInterstitial();
        }
        catch (System.Exception e)
        {
            Debug.LogError("InterstitialLoadFailedEvent : Issue in interstitial : " + e.Message);
        }

 
    }
    void InterstitialShowSuccessEvent()
    {
        Debug.Log("InterstitialShowSuccessEvent");
    }
    void InterstitialShowFailEvent(IronSourceError error)
    {
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        
        Debug.Log("Supersonic InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());

    }
    void ISAvailability(bool available)
    {
    }
    void InterstitialAdClickedEvent()
    {
        Debug.Log("InterstitialAdClickedEvent");
    }
    //Invoked when the interstitial ad closed and the user goes back to the application screen.
    void InterstitialAdClosedEvent()
    {
        Debug.Log("Supersonic InterstitialAdClosedEvent");
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        interstitialTimer = 0;
        CheckForInterstitial();
    }
    void InterstitialInitFailEvent(IronSourceError error)
    {
        Debug.Log("InterstitialInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    void InterstitialReadyEvent()
    {
        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
        Debug.Log("Supersonic  InterstitialReadyEvent");
    }
    void InterstitialAdOpenedEvent()
    {
        Debug.Log("InterstitialAdOpenedEvent");
    }


    #endregion

    #region Banner iron Source

    void BannerAdLoadedEvent()
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdLoadedEvent() called");
        if (SceneManager.GetActiveScene().name == "MainScene" || SceneManager.GetActiveScene().name == "Intro"
            || SceneManager.GetActiveScene().name == "GamePlay"
            || SceneManager.GetActiveScene().name == "ChapterSelect"
           || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "Deals"
           || SceneManager.GetActiveScene().name == "DealsCarsView"
           || SceneManager.GetActiveScene().name == "Store" || SceneManager.GetActiveScene().name == "LevelSelect_FreeDrive")
        {
            ToggleBanner(false);
        }
        else if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
            ToggleBanner(true);
        }
        else if (SceneManager.GetActiveScene().name == "GameOver")
        {
            ToggleBanner(true);
        }

        if (FeedbackScript.feedbackScript != null && FeedbackScript.feedbackScript.gameObject != null)
        {
            if (FeedbackScript.feedbackScript.gameObject.activeInHierarchy)
            {
                ToggleBanner(false);
            }
        }
    }
     void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdLoadFailedEvent() called, code: " + error.getCode() + ", description : " + error.getDescription());
    }
     void BannerAdClickedEvent()
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdClickedEvent() called");
    }
     void BannerAdScreenPresentedEvent()
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdScreenPresentedEvent() called");
    }
     void BannerAdScreenDismissedEvent()
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdScreenDismissedEvent() called");
    }
     void BannerAdLeftApplicationEvent()
    {
        Debug.LogError("RALVENIXAdHelper ---> BannerAdLeftApplicationEvent() called");
    }

    #endregion





    ///////////iron source////////////
    /// <summary>
    /// Do actual Show/Hide of Banner
    /// </summary>
    /// <param name="isShowBanner">If set to <c>true</c> is show banner.</param>
    public static void ToggleBanner(bool isShowBanner)
    {


        if (isShowBanner) {
            IronSource.Agent.displayBanner();
        } else
        {
            IronSource.Agent.hideBanner();
        }


        
    }

    /// <summary>
    /// Destroies the banner.
    /// </summary>
    public static void DestroyBanner()
    {
        Debug.LogError("RALVENIXAdHelper ---> DestroyBanner");

        IronSource.Agent.destroyBanner();
    }
}

/*
 * Decides when the free gift can be claimed by comparing the stored time of the last claim with a
 * current time taken from a world-clock service. InitializeDate fetches that time as JSON, falls
 * back to the device clock after repeated failures, and keeps the difference from the device clock
 * as an offset. A persistent singleton runs the fetch once from Start, reports the result through
 * the onInitialize delegate, and then rebuilds now from the device clock plus the offset every
 * second. Losing focus forces a fresh fetch on return. RewardInterface waits on isInitialized
 * before it reads availability or the remaining time.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using NiobiumStudios;

public class RewardSystem : MonoBehaviour
{
    [Header("Time Settings")]
    public string worldClockUrl = "https://s02.timefeed.example/feeds/utcnow";
    public string worldClockFMT = "yyyy-MM-dd'T'HH:mmzzz";
    public bool useWorldClockApi = true;
    public int maxRetries = 3;
    public WorldClock worldClock;
    public string errorMessage;
    public bool isErrorConnect;
    
    public System.DateTime now;
    
    int connectrionRetries = 0;

    #region Stuff
    public delegate void OnInitialize(bool error = false, string errorMessage = "");

    public static OnInitialize onInitialize;

    public bool isInitialized;
    private bool _rewardAvailable;
    public bool isRewardAvailable
    {
        get { return _rewardAvailable; }
        // Granting a reward also re-enables video unlocking on the interface, when one exists.
        set { if (value && RewardInterface.instance)RewardInterface.instance.isRewardsUnlockablebyVideo = true; _rewardAvailable = value; }
    }
    /// <summary>
    /// Stored in prefs and saved at once, so a video unlock survives a restart.
    /// </summary>
    public bool isRewardAvailablebyVideo { get { return Prime31.P31Prefs.getBool("isRewardAvailablebyVideo"); } set { Prime31.P31Prefs.setBool("isRewardAvailablebyVideo", value); PlayerPrefs.Save(); } }

    public static RewardSystem instance;
	#endregion

	#region Time

	public System.DateTime lastRewardTime;

    /// <summary>
    /// World time minus device time, for example a server time of 12:00 against a device time of
    /// 11:30 gives +30 minutes.
    /// </summary>
    public System.TimeSpan GlobalTimeOffset;

    private const string LAST_REWARD_TIME = "LastRewardTime";
    /// <summary>
    /// The round-trip "O" format, so ParseExact with the same format reads the stored claim time
    /// back exactly.
    /// </summary>
    private const string FMT = "O";

    public bool isActualTimeSet; 
    #endregion
   

    public IEnumerator InitializeDate()
    {       
        if (useWorldClockApi)
        {
            WWW www = new WWW(worldClockUrl);

            while (!www.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                // Each failure retries recursively until maxRetries. After that it falls back to
                // device time with zero offset, but still marks itself initialised so any waiters
                // can carry on. The count starts again after each fetch that ends.
                if (connectrionRetries < maxRetries)
                {
                    connectrionRetries++;
                    Debug.LogError("Error Loading World Clock. Retrying connection " + connectrionRetries);
                    www.Dispose();
                    yield return StartCoroutine(InitializeDate());
                    yield break;
                }
                else
                {
                    connectrionRetries = 0;
                    isErrorConnect = true;
                    Debug.LogError("Error Loading World Clock:" + www.error);
                    errorMessage = www.error;
                    GlobalTimeOffset = System.TimeSpan.Zero;
                    isInitialized = true;
                    now = System.DateTime.Now;
                }
            }
            else
            {
                connectrionRetries = 0;
                worldClock = JsonUtility.FromJson<WorldClock>(www.text);
                now = System.DateTime.Parse(worldClock.currentDateTime);
                // After this, UpdateNowTime rebuilds now as device time plus this offset, so
                // changing the device clock does not shift now.
                GlobalTimeOffset = now - System.DateTime.Now;
                if (GlobalTimeOffset.Minutes != 0 || GlobalTimeOffset.Hours != 0)
                {
                    Debug.Log("CHEATINGxxxx");
                }
                Debug.Log("System Date " + System.DateTime.Now + "Actual Date " + now);
                string actualDateTime = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                Debug.Log("World Clock Time: " + actualDateTime);               
                isInitialized = true;
            }
            www.Dispose();
        }
        else
        {
            
            GlobalTimeOffset = System.TimeSpan.Zero;
            now = System.DateTime.Now;
            isInitialized = true;
        }
    }   

    public void UpdateNowTime()
    {
        // The first tick after startup or after regaining focus starts a new fetch, and later
        // ticks apply the stored offset.
        if (!isActualTimeSet)
        {
            StartCoroutine(InitializeDate());
            isActualTimeSet = true;
        }            
        else
            now = System.DateTime.Now + GlobalTimeOffset;
    }

    private IEnumerator InitializeTimer()
    {
        yield return StartCoroutine(InitializeDate());
        if (isErrorConnect == true)
        {
            // On failure only the error is reported, and availability is left for RewardInterface
            // to check later.
            onInitialize(true, errorMessage);
        }            
        else
        {
            // Runs before the callback so that hours is already filled in when OnInitialized reads
            // it.
            CheckifRewardsAvailable();
            onInitialize(false, string.Empty);
        }         
    }    

    void OnEnable()
    {
        onInitialize += OnInitialized;
    }

    void OnDisable()
    {
        onInitialize -= OnInitialized;
    }

    void OnInitialized(bool error, string errorMessage)
    {

        if (error == false)
        {            
            // Reads the hours value filled in by CheckifRewardsAvailable in InitializeTimer just
            // before this callback.
            if (hours >= RALVENIXGameConstants.RewardInterval)
            {
                isRewardAvailable = true;
                Debug.Log("isRewardAvailable " + isRewardAvailable);
            }
        }
    }

    public void ResetTimer()
    {
        // The fetch runs as a coroutine and is not awaited, so the value saved below is the
        // current now, kept fresh by UpdateNowTime.
        StartCoroutine(InitializeDate());
        var nowDateString = now.ToString(FMT);
        PlayerPrefs.SetString(LAST_REWARD_TIME, nowDateString);
        PlayerPrefs.Save();
        isRewardAvailablebyVideo = false;
        isRewardAvailable = false;
        Debug.Log("isRewardAvailable " + isRewardAvailable);
    }

    public System.TimeSpan GetRemainingTime()
    {
        // With no stored claim the full interval is returned. Otherwise the result is the interval
        // minus the time elapsed, for example a 4-hour interval with a claim 1.5 hours ago leaves
        // 2.5 hours, and it turns negative once overdue.
        System.TimeSpan timePerCycle = System.TimeSpan.FromHours(RALVENIXGameConstants.RewardInterval);
        string dateString = PlayerPrefs.GetString(LAST_REWARD_TIME, string.Empty);

        if (!string.IsNullOrEmpty(dateString))
        {
            lastRewardTime = System.DateTime.ParseExact(dateString, FMT, CultureInfo.InvariantCulture);

            var elapsed = now - lastRewardTime;

            Debug.Log("Reaward time remaining " + (timePerCycle - elapsed));
            return timePerCycle - elapsed;
        }

        return timePerCycle;
    }

    

    void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            
            isActualTimeSet = false;
        }
        else
        {
            UpdateNowTime();
        }
    }

  

    public void CheckifRewardsAvailable()
    {
        string dateString = PlayerPrefs.GetString(LAST_REWARD_TIME, string.Empty);

        if (!string.IsNullOrEmpty(dateString))
        {            
            lastRewardTime = System.DateTime.ParseExact(dateString, FMT, CultureInfo.InvariantCulture);

            var elapsed = now - lastRewardTime;
            Debug.Log("Last claim was " + elapsed.TotalHours + " hours ago.");

            // The absolute value means a stored claim time that lies in the future also counts by
            // its size, for example 5 hours either way meets a 4-hour interval.
            hours = (float)System.Math.Abs(elapsed.TotalHours);

            Debug.Log("Last claim was " + hours + " hours ago."+ RALVENIXGameConstants.RewardInterval);            
            if (hours >= RALVENIXGameConstants.RewardInterval)
            {                
                Debug.Log("Rewards ready to be claimed");
                isRewardAvailable = true;
                Debug.Log("isRewardAvailable " + isRewardAvailable);
            }
            else
            {
                isRewardAvailable = false;
                Debug.Log("isRewardAvailable " + isRewardAvailable);                
            }
        }
        else
        {
            // No stored claim means the reward has never been taken, so it is available at once.
            isRewardAvailable = true;
        }
    }

    /// <summary>
    /// Shared between CheckifRewardsAvailable, which writes it, and OnInitialized, which reads it.
    /// </summary>
    float hours;

    void Awake()
    {
        // Only the first instance survives scene loads, and later copies destroy their own object.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(InitializeTimer());
        // Refreshes now every second, starting one second after Start.
        InvokeRepeating("UpdateNowTime", 1, 1);
    }
}

/*
 * Downloads a JSON config once at startup and overwrites tuning values in RALVENIXGameConstants
 * with the ones it contains. A single persistent instance starts the LoadDynamicData coroutine
 * from Start. The coroutine waits for Unity's cache, stops when the device reports no network,
 * fetches dynamicDataLink with WWW, and reads the response twice: with MiniJSON as Hashtables for
 * scalar settings and daily rewards, and with SimpleJSON for two arrays read by position. Scalar
 * settings are applied only when they parse, so missing or malformed keys keep the local value.
 * Until the coroutine finishes, other code reading these constants sees the local values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RALVENIXDynamic : MonoBehaviour {

    /// <summary>
    /// Holds the surviving copy; Awake destroys any later one, so one instance lives across scene
    /// loads.
    /// </summary>
    static RALVENIXDynamic instance;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    // Use this for initialization
    void Start () {
        // Runs as a coroutine, so the cache wait and the download are spread over frames instead
        // of blocking Start.
        StartCoroutine(LoadDynamicData ());
	
	}
	
	IEnumerator LoadDynamicData()
	{
        // This copy is taken before the download. A freedrive_start_coins value from the server
        // later changes freeDriveStartCoins but is not copied into FreeDriveCoinValue by this
        // coroutine.
        RALVENIXGameConstants.FreeDriveCoinValue = RALVENIXGameConstants.freeDriveStartCoins;
        // Yields one frame at a time until Caching.ready reports that Unity's cache is available.
        while (!Caching.ready)
			yield return null;

		// With no network the coroutine ends here without retrying, and every setting keeps its
		// local value.
		if (Application.internetReachability != NetworkReachability.NotReachable) {

			WWW req = new WWW (RALVENIXGameConstants.dynamicDataLink);

			// Yielding a WWW resumes the coroutine once the request has finished, whether it
			// succeeded or failed.
			yield return req;

			if (req.error == null) {

				//Deserialize the WWW object to be hastable for MiniJSON
				Hashtable jsonObj = MiniJSON.jsonDecode (req.text) as Hashtable;

				// The ?. covers response text that MiniJSON did not turn into a Hashtable. The as
				// cast gives null when result is missing or is not an object.
				Hashtable result = jsonObj?["result"] as Hashtable;

				// Without a result object nothing below runs: no scalar settings, no daily rewards
				// and no SimpleJSON arrays.
				if (result != null) {

					// Each temp starts from the current constant, but TryParse replaces that start
					// value with its own output, 0 on failure. A setting survives a bad key
					// because the constant is assigned only when TryParse returns true.
					int tempInterstitial = RALVENIXGameConstants.InterstitialTimer;
					int tempCointPack1 = RALVENIXGameConstants.CoinPack_1;
					int tempCointPack2 = RALVENIXGameConstants.CoinPack_2;
					int tempCointPack3 = RALVENIXGameConstants.CoinPack_3;
					int tempUnlockPack = RALVENIXGameConstants.colorsliderunlock_coins;
					int tempDefaultBalance = RALVENIXGameConstants.AdditionalGiveAwayCoins;
					int tempRewardVideoCoins = RALVENIXGameConstants.RewardVideo_Coins;
					int tempNightModeCoins = RALVENIXGameConstants.UnlockNightMode_Coins;
					int tempFreeDriveCoins = RALVENIXGameConstants.UnlockFreeDrive_Coins;
					int tempChallengesModeCoins = RALVENIXGameConstants.UnlockChallenges_Coins;
					int tempNightModeVideos = RALVENIXGameConstants.UnlockNightMode_Video;
					int tempChallengesModeVideos = RALVENIXGameConstants.UnlockChallengesMode_Video;
					int tempFreeDriveVideos = RALVENIXGameConstants.UnlockFreeDrive_Video;
					int tempReachXPForNightMode = RALVENIXGameConstants.reachXPForNightMode;
					int tempReachXPForChallengeMode = RALVENIXGameConstants.reachXPForChallengeMode;
					int tempReachXPForFreeDriveMode = RALVENIXGameConstants.reachXPForFreeDriveMode;
					float tempXPBonusMultiplier = RALVENIXGameConstants.XPBonusMultiplier;
					float tempRewardInterval = RALVENIXGameConstants.RewardInterval;
					int tempColorPickerVideos = RALVENIXGameConstants.ColorPickerUnlockVideosCount;
					int tempUnlockColors = RALVENIXGameConstants.isUnlockingCarUnlockColors;
					int tempRoadSignsReward = RALVENIXGameConstants.RoadSignsCoinsReward;
					int tempRoadSignsPenalty = RALVENIXGameConstants.RoadSignsCoinsPenalty;
					int tempTrafficSignalsReward = RALVENIXGameConstants.TrafficSignalsCoinsReward;
					int tempTrafficSignalsPenalty = RALVENIXGameConstants.TrafficSignalsCoinsPenalty;
					int tempBlinkersReward = RALVENIXGameConstants.BlinkersCoinsReward;
					int tempGBlinkersPenalty = RALVENIXGameConstants.BlinkersCoinsPenalty;
					int tempPutSeatBeltReward = RALVENIXGameConstants.PutSeatBeltCoinsReward;
					int tempPutSeatBeltPenalty = RALVENIXGameConstants.PutSeatBeltCoinsPenalty;
					int tempInGameBannerOn = RALVENIXGameConstants.IsInGameBannerOn;
					int tempReviveCoins = RALVENIXGameConstants.revive_Coins;
					int tempEngineStartReward = RALVENIXGameConstants.EngineStartReward;
					int tempGracePlays = RALVENIXGameConstants.Grace_plays;
					int tempLatestVersion = RALVENIXGameConstants.updatedVersion;

					// This key and each extras key below may be absent; a missing one keeps its
					// current value.
					if (result["interstitial_timer"] != null) {
						bool success = int.TryParse (result["interstitial_timer"].ToString().Trim(), out tempInterstitial);
						if (success) {
							RALVENIXGameConstants.InterstitialTimer = tempInterstitial;
						}
					}

					// When extras is absent or not an object, its whole block is skipped, but
					// prizes and the SimpleJSON arrays below are still read.
					Hashtable extras = result ["extras"] as Hashtable;

					if (extras != null) {

						if (extras ["interstitial_timer_ftue"] != null) {
							// Unlike the TryParse keys, int.Parse throws on a non-numeric value.
							// That exception ends the coroutine, so no later setting is applied
							// and Dispose is not reached.
							RALVENIXGameConstants.InterstitialTimer_ftue = int.Parse (extras ["interstitial_timer_ftue"].ToString());
						}

						if (extras ["remote_config_cache_seconds"] != null) {
							RALVENIXGameConstants.RemoteConfigCacheSeconds = int.Parse (extras ["remote_config_cache_seconds"].ToString());
						}

                        //F2P Prices, Unlock Levels, Start Coins (Free Drive mode)
                        bool success1 = int.TryParse(extras["coin_pack_1"]?.ToString().Trim(), out tempCointPack1);                       
                        // When the key is missing, ?. skips the rest of the chain and yields null.
                        // int.TryParse(null) returns false, so the constant stays as it was. Every
                        // TryParse key below follows this pattern.
                        if (success1)
                        {
                            RALVENIXGameConstants.CoinPack_1 = tempCointPack1;
                        }

                        bool success2 = int.TryParse(extras["coin_pack_2"]?.ToString().Trim(), out tempCointPack2);
                        if (success2)
                        {
                            RALVENIXGameConstants.CoinPack_2 = tempCointPack2;
                        }

                        bool success3 = int.TryParse(extras["coin_pack_3"]?.ToString().Trim(), out tempCointPack3);
                        if (success3)
                        {
                            RALVENIXGameConstants.CoinPack_3 = tempCointPack3;
                        }

                        bool success4 = int.TryParse(extras["colorsliderunlock_coins"]?.ToString().Trim(), out tempUnlockPack);
                        if (success4)
                        {
                            RALVENIXGameConstants.colorsliderunlock_coins = tempUnlockPack;
                        }

                        bool success5 = int.TryParse(extras["DefaultCoins_balance"]?.ToString().Trim(), out tempDefaultBalance);
                        if (success5)
                        {
                            // The server can only raise this value, never lower it. With a local
                            // 100, a server value of 50 leaves 100 and 150 sets 150.
                            if (RALVENIXGameConstants.AdditionalGiveAwayCoins < tempDefaultBalance)
                            {
                                RALVENIXGameConstants.AdditionalGiveAwayCoins = tempDefaultBalance;
                            }
                        }

                        // A server value of "12" sets RewardVideo_Coins to 12, while "abc" or
                        // "12.5" fails int.TryParse and leaves the value unchanged.
                        bool success6 = int.TryParse(extras["RewardVideo_coins"]?.ToString().Trim(), out tempRewardVideoCoins);
                        if (success6)
                        {
                            RALVENIXGameConstants.RewardVideo_Coins = tempRewardVideoCoins;
                        }

                        // No range check is applied, so a zero or negative server value is stored
                        // as given, for this key and the others below.
                        bool success7 = int.TryParse(extras["UnlockFreeDrive_coins"]?.ToString().Trim(), out tempFreeDriveCoins);
                        if (success7)
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Coins = tempFreeDriveCoins;
                        }

                        bool success8 = int.TryParse(extras["UnlockChallenges_coins"]?.ToString().Trim(), out tempChallengesModeCoins);
                        if (success8)
                        {
                            RALVENIXGameConstants.UnlockChallenges_Coins = tempChallengesModeCoins;
                        }

                        bool success9 = int.TryParse(extras["UnlockNight_coins"]?.ToString().Trim(), out tempNightModeCoins);
                        if (success9)
                        {
                            RALVENIXGameConstants.UnlockNightMode_Coins = tempNightModeCoins;
                        }

                        
                        // The video-count and XP thresholds for each mode are separate keys from
                        // the coin prices, so the server can change one without the others.
                        bool success10 = int.TryParse(extras["UnlockNight_Video"]?.ToString().Trim(), out tempNightModeVideos);
                        if (success10)
                        {
                            RALVENIXGameConstants.UnlockNightMode_Video = tempNightModeVideos;
                        }

                        bool success11 = int.TryParse(extras["UnlockChallenges_Video"]?.ToString().Trim(), out tempChallengesModeVideos);
                        if (success11)
                        {
                            RALVENIXGameConstants.UnlockChallengesMode_Video = tempChallengesModeVideos;
                        }

                        bool success12 = int.TryParse(extras["UnlockFreeDrive_Video"]?.ToString().Trim(), out tempFreeDriveVideos);
                        if (success12)
                        {
                            RALVENIXGameConstants.UnlockFreeDrive_Video = tempFreeDriveVideos;
                        }

                        bool success13 = int.TryParse(extras["UnlockNight_XP"]?.ToString().Trim(), out tempReachXPForNightMode);
                        if (success13)
                        {
                            RALVENIXGameConstants.reachXPForNightMode = tempReachXPForNightMode;
                        }

                        bool success14 = int.TryParse(extras["UnlockChallenges_XP"]?.ToString().Trim(), out tempReachXPForChallengeMode);
                        if (success14)
                        {
                            RALVENIXGameConstants.reachXPForChallengeMode = tempReachXPForChallengeMode;
                        }

                        bool success15 = int.TryParse(extras["UnlockFreeDrive_XP"]?.ToString().Trim(), out tempReachXPForFreeDriveMode);
                        if (success15)
                        {
                            RALVENIXGameConstants.reachXPForFreeDriveMode = tempReachXPForFreeDriveMode;
                        }

                        // Parsed with the invariant culture, so a value such as "1.5" reads the same
                        // whatever the device's locale.
                        bool success16 = float.TryParse(extras["XPBonusMultiplier"]?.ToString().Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tempXPBonusMultiplier);
                        if (success16)
                        {
                            RALVENIXGameConstants.XPBonusMultiplier = tempXPBonusMultiplier;
                        }

                        bool success17 = float.TryParse(extras["RewardInterval"]?.ToString().Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tempRewardInterval);
                        if (success17)
                        {
                            RALVENIXGameConstants.RewardInterval = tempRewardInterval;
                        }

                        bool success18 = int.TryParse(extras["ColorPickerUnlockVideosCount"]?.ToString().Trim(), out tempColorPickerVideos);
                        if (success18)
                        {
                            RALVENIXGameConstants.ColorPickerUnlockVideosCount = tempColorPickerVideos;
                        }

                        bool success19 = int.TryParse(extras["isUnlockingCarUnlockColors"]?.ToString().Trim(), out tempUnlockColors);
                        if (success19)
                        {
                            RALVENIXGameConstants.isUnlockingCarUnlockColors = tempUnlockColors;
                        }


                        // Reward and penalty for each driving check are separate keys, so either
                        // can change while the other keeps its local value.
                        bool success20 = int.TryParse(extras["RoadSignsReward_coins"]?.ToString().Trim(), out tempRoadSignsReward);
                        if (success20)
                        {
                            RALVENIXGameConstants.RoadSignsCoinsReward = tempRoadSignsReward;
                        }

                        bool success21 = int.TryParse(extras["RoadSignsPenalty_coins"]?.ToString().Trim(), out tempRoadSignsPenalty);
                        if (success21)
                        {
                            RALVENIXGameConstants.RoadSignsCoinsPenalty = tempRoadSignsPenalty;
                        }

                        bool success22 = int.TryParse(extras["TrafficSignalReward_coins"]?.ToString().Trim(), out tempTrafficSignalsReward);
                        if (success22)
                        {
                            RALVENIXGameConstants.TrafficSignalsCoinsReward = tempTrafficSignalsReward;
                        }

                        bool success23 = int.TryParse(extras["TrafficSignalPenalty_coins"]?.ToString().Trim(), out tempTrafficSignalsPenalty);
                        if (success23)
                        {
                            RALVENIXGameConstants.TrafficSignalsCoinsPenalty = tempTrafficSignalsPenalty;
                        }

                        bool success24 = int.TryParse(extras["BlinkersReward_coins"]?.ToString().Trim(), out tempBlinkersReward);
                        if (success24)
                        {
                            RALVENIXGameConstants.BlinkersCoinsReward = tempBlinkersReward;
                        }

                        bool success25 = int.TryParse(extras["BlinkersPenalty_coins"]?.ToString().Trim(), out tempGBlinkersPenalty);
                        if (success25)
                        {
                            RALVENIXGameConstants.BlinkersCoinsPenalty = tempGBlinkersPenalty;
                        }

                        bool success26 = int.TryParse(extras["SeatBeltReward_coins"]?.ToString().Trim(), out tempPutSeatBeltReward);
                        if (success26)
                        {
                            RALVENIXGameConstants.PutSeatBeltCoinsReward = tempPutSeatBeltReward;
                        }

                        bool success27 = int.TryParse(extras["SeatBeltPenalty_coins"]?.ToString().Trim(), out tempPutSeatBeltPenalty);
                        if (success27)
                        {
                            RALVENIXGameConstants.PutSeatBeltCoinsPenalty = tempPutSeatBeltPenalty;
                        }

                        bool success28 = int.TryParse(extras["EngineStartReward_coins"]?.ToString().Trim(), out tempEngineStartReward);
                        if (success28)
                        {
                            RALVENIXGameConstants.EngineStartReward = tempEngineStartReward;
                        }

                        bool success29 = int.TryParse(extras["InGameBanner"]?.ToString().Trim(), out tempInGameBannerOn);
                        if (success29)
                        {
                            RALVENIXGameConstants.IsInGameBannerOn = tempInGameBannerOn;
                        }

                        bool success30 = int.TryParse(extras["revive_coins"]?.ToString().Trim(), out tempReviveCoins);
                        if (success30)
                        {
                            RALVENIXGameConstants.revive_Coins = tempReviveCoins;
                        }


                        //F2P Dynamic links
                        string cityDrivingDynamicDataURL = extras["city_driving_dynamic_level_data_url"]?.ToString();
                        // A missing key gives null and keeps the current URL; any present value,
                        // even an empty one, replaces it.
                        if (cityDrivingDynamicDataURL != null)
                        {
                            UnityEngine.Debug.Log("cityDrivingDynamicDataURL " + cityDrivingDynamicDataURL);
                            RALVENIXGameConstants.CityDrivingDynamicLevelDataURL = cityDrivingDynamicDataURL;
                        }

                        // Follows the same missing-key rule as the city driving URL above.
                        string missiondrivingDynamicDataURL = extras["mission_dynamic_level_data_url"]?.ToString();
                        if (missiondrivingDynamicDataURL != null)
                        {
                            UnityEngine.Debug.Log("missionDrivingDynamicDataURL " + missiondrivingDynamicDataURL);
                            RALVENIXGameConstants.MissionDynamicLevelDataURL = missiondrivingDynamicDataURL;
                        }


                        string nightDynamicDataURL = extras["night_dynamic_level_data_url"]?.ToString();
                        if (nightDynamicDataURL != null)
                        {
                            UnityEngine.Debug.Log("nightDynamicDataURL " + nightDynamicDataURL);
                            RALVENIXGameConstants.NightDynamicLevelDataURL = nightDynamicDataURL;
                        }


                        // grace_plays and grace_message are read independently; either can update
                        // without the other.
                        bool success32 = int.TryParse(extras["grace_plays"]?.ToString().Trim(), out tempGracePlays);
                        if (success32)
                        {
                            RALVENIXGameConstants.Grace_plays = tempGracePlays;
                    
                        }
                        
                        // The version is stored as an integer, so a dotted value such as "1.2"
                        // fails to parse and updatedVersion keeps its value.
                        bool success33 = int.TryParse(extras["latest_version"]?.ToString().Trim(), out tempLatestVersion);
                        if (success33)
                        {
                            RALVENIXGameConstants.updatedVersion = tempLatestVersion;
                        }

                        // Same as the URLs: a missing key keeps the message, and any present value,
                        // including an empty string, replaces it.
                        string grace_message = extras["grace_message"]?.ToString();
                        if (grace_message != null)
                        {
                            RALVENIXGameConstants.Grace_plays_message = grace_message;
                        }


                        //Star and Challenge satus
                        int tempStarRespawnTime = RALVENIXGameConstants.starRespawnTime;
                        // The free drive star timers, unlock rules and start and end coins below
                        // follow the same success-only assignment.
                        bool success34 = int.TryParse(extras["free_drive_star_respawn_time"]?.ToString().Trim(), out tempStarRespawnTime);
                        if (success34)
                        {
                            RALVENIXGameConstants.starRespawnTime = tempStarRespawnTime;
                        }

                        int tempStarSelfDestructTime = RALVENIXGameConstants.starSelfDestructTime;
                        bool success35 = int.TryParse(extras["free_drive_star_self_destruct_time"]?.ToString().Trim(), out tempStarSelfDestructTime);
                        if (success35)
                        {
                            RALVENIXGameConstants.starSelfDestructTime = tempStarSelfDestructTime;
                        }

                        int tempUnlockOnRetries = RALVENIXGameConstants.unlockOnRetries;
                        bool success36 = int.TryParse(extras["unlock_on_retries"]?.ToString().Trim(), out tempUnlockOnRetries);
                        if (success36)
                        {
                            RALVENIXGameConstants.unlockOnRetries = tempUnlockOnRetries;
                        }


                        int tempUnlockNightMode = RALVENIXGameConstants.unlockLevelForNightMode;
                        bool success37 = int.TryParse(extras["unlock_level_for_night_mode"]?.ToString().Trim(), out tempUnlockNightMode);
                        if (success37)
                        {
                            RALVENIXGameConstants.unlockLevelForNightMode = tempUnlockNightMode;
                        }

                        int tempUnlockChallengeMode = RALVENIXGameConstants.unlockLevelForChallengeMode;
                        bool success38 = int.TryParse(extras["unlock_level_for_challenges_mode"]?.ToString().Trim(), out tempUnlockChallengeMode);
                        if (success38)
                        {
                            RALVENIXGameConstants.unlockLevelForChallengeMode = tempUnlockChallengeMode;
                        }

                        int tempUnlockFreeDrive = RALVENIXGameConstants.unlockLevelForFreeDriveMode;
                        bool success39 = int.TryParse(extras["unlock_level_for_freedrive_mode"]?.ToString().Trim(), out tempUnlockFreeDrive);
                        if (success39)
                        {
                            RALVENIXGameConstants.unlockLevelForFreeDriveMode = tempUnlockFreeDrive;
                        }


                        int tempStartCoins = RALVENIXGameConstants.freeDriveStartCoins;
                        bool success40 = int.TryParse(extras["freedrive_start_coins"]?.ToString().Trim(), out tempStartCoins);
                        if (success40)
                        {
                            RALVENIXGameConstants.freeDriveStartCoins = tempStartCoins;
                        }

                        int tempendCoins = RALVENIXGameConstants.freeDriveEndCoins;
                        bool success41 = int.TryParse(extras["freedrive_end_coins"]?.ToString().Trim(), out tempendCoins);
                        if (success41)
                        {
                            RALVENIXGameConstants.freeDriveEndCoins = tempendCoins;
                        }

                        Debug.Log("FREE DRIVE VALUE" + RALVENIXGameConstants.freeDriveStartCoins);

                    }


					// prizes is read even when extras was missing. Without a prizes object,
					// neither reward table is saved.
					Hashtable prizes = result ["prizes"] as Hashtable;
					if (prizes != null)
					{
						Hashtable dRewards = prizes ["dailyrewards"] as Hashtable;
						// Starts from the local reward table, so a day (or the table) the server
						// leaves out keeps its local value.
						string[] drewards = (string[])RALVENIXGameConstants.dailyRewards.Clone();
						// The loop length comes from the local table, so server days beyond it are
						// ignored. Index i reads the key "day" + (i + 1), so i = 0 reads "day1".
						for(int i = 0; i < RALVENIXGameConstants.dailyRewards.Length; i++)
						{
							// The ?. chain gives null for a missing table or day. A present value
							// is kept as the string its ToString returns.
							string tempdailyrewards = dRewards?["day" + (i + 1)]?.ToString();
							if (tempdailyrewards != null) 
							{
								drewards [i] = tempdailyrewards;
							}
						}
						// The merged table is written through PlayerPrefsX under "DailyRewards" on
						// each successful download that has a prizes object.
						PlayerPrefsX.SetStringArray("DailyRewards", drewards);


						// Alternate Daily Rewards
						Hashtable dRewardsAlternate = prizes ["dailyrewards_alternate"] as Hashtable;
						// The alternate table is merged the same way, starting from its own local
						// copy and saved under its own key.
						string[] drewardsAlternate = (string[])RALVENIXGameConstants.dailyRewards_alternate.Clone();
						for (int i = 0; i < RALVENIXGameConstants.dailyRewards_alternate.Length; i++)
						{
							string tempdailyrewardsAlternate = dRewardsAlternate?["day" + (i + 1)]?.ToString();
							if (tempdailyrewardsAlternate != null)
							{
								drewardsAlternate[i] = tempdailyrewardsAlternate;
							}
						}
						PlayerPrefsX.SetStringArray("DailyRewardsAlternate", drewardsAlternate);
					}

					// The same response text is parsed again, this time with SimpleJSON, to read
					// two arrays by position.
					SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(req.text);

					SimpleJSON.JSONNode currentOffers = data["result"]["extras"]["interim_screen_upsell_order"];
					// Every slot of the local array is written from the server element at the same
					// index, with no fallback to the local value as the keys above have. Server
					// elements past the local length are ignored.
					for (int i = 0; i < RALVENIXGameConstants.interimScreenUpsellOrder.Length; i++)
					{
						RALVENIXGameConstants.interimScreenUpsellOrder[i] = currentOffers[i];

					}
					// Assigned after the loop, so GetInterimScreenUpsellOrder receives the order
					// with every slot already written.
					RALVENIXGameConstants.GetInterimScreenUpsellOrder = RALVENIXGameConstants.interimScreenUpsellOrder;

					SimpleJSON.JSONNode currentRewards = data["result"]["extras"]["free_gift_coins"];
					// free_gift_coins fills Rewards the same way: by position, up to the local
					// length.
					for (int i = 0; i < RALVENIXGameConstants.Rewards.Length; i++)
					{
						RALVENIXGameConstants.Rewards[i] = currentRewards[i];
					}
				}
			} else {
				// A failed request is only logged; all settings keep their local values.
				Debug.Log (req.error);
			}
			// Runs on both the success and error paths once a request was made, unless an
			// exception ended the coroutine earlier.
			req.Dispose ();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}

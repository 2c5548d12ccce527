/*
 * Drives a store screen in a Unity scene: it shows coin amounts, prices and purchase state, and
 * turns button taps into in-app purchase calls, a rewarded video, scene loads and analytics
 * events. Each buy handler first checks for a network connection. If the product list has not been
 * retrieved yet, the handler records which button was pressed, starts FetchIAPProducts and
 * returns; that coroutine waits for the query, refreshes prices and calls the same handler again.
 * Successful purchase callbacks update static flags and counters on RALVENIXGameConstants, the
 * stored coin balance and the labels, and Update re-applies the owned state to the buttons every
 * frame. OnEnable and OnDisable keep RALVENIXGameConstants.isStoreLoaded in step with this
 * component, and BackButton reads that flag to choose between unloading the store scene and
 * loading a level-select scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Random = UnityEngine.Random;

/// <summary>
/// Keeps no purchase state of its own beyond the pending-tap flags; ownership, prices and balances
/// are read from and written to static members of other classes.
/// </summary>
public class Store : MonoBehaviour {
    // UI Text
    public Text coinPack_1, coinPack_2, coinPack_3;

    /// <summary>
    /// Price labels. The no-ads and combo labels switch to "Purchased" once the product is owned;
    /// the three coin-pack labels are set by UpdateCoinPackPrices.
    /// </summary>
    public Text LocalizedNoAds,
        LocalizedCoinPack1,
        LocalizedCoinPack2,
        LocalizedCoinPack3,
        localizedCombo;

    // GameObjects
    public GameObject CarUnlockBlip;

    /// <summary>
    /// Shows the coin balance; it is refreshed in Start, after each coin purchase and on every
    /// frame in Update.
    /// </summary>
    public Text TotalCoins;
    /// <summary>
    /// Receives a randomly chosen car image in Start.
    /// </summary>
    public Image CarOnGarageBtn;

    /// <summary>
    /// Disabled once their product is owned; a combo purchase disables both.
    /// </summary>
    public Button ComboButton , NoAdsButton;

    /// <summary>
    /// Marks the store as loaded each time the component becomes active and logs a screen view;
    /// BackButton branches on this flag.
    /// </summary>
    private void OnEnable() {
        RALVENIXGameConstants.isStoreLoaded = true;
        GAHelper.LogFirebaseEvent("screen", "shown", "store");
    }

    /// <summary>
    /// Clears the flag so that later checks no longer see the store as open.
    /// </summary>
    void OnDisable() {
        RALVENIXGameConstants.isStoreLoaded = false;
    }

    void Start() {
        // The key acts as a one-time marker: the first store open logs the first-time event and
        // sets the key, and later opens skip this block.
        if (!PlayerPrefs.HasKey("ftue_open_store"))
        {
            PlayerPrefs.SetInt("ftue_open_store", 1);
            GAHelper.LogFirebaseEvent("ftue_open_store", "tap", "tap");
        }
        // Increments a static view counter and pushes its new value as a user property; for
        // example, a third view sends "3".
        RALVENIXGameConstants.iap_viewed++;
        GAHelper.SetUserProperty("IAP_viewed", RALVENIXGameConstants.iap_viewed.ToString());
        // Hides the banner ad while the store is shown; Update repeats this every frame.
        RALVENIXAdHelper.ToggleBanner(false);

        print("is store loaded: " + RALVENIXGameConstants.isStoreLoaded);
        // Random.Range with integer bounds excludes the upper bound, so the resource name is one
        // of "1" to "4".
        CarOnGarageBtn.sprite = GetSpriteFromResources(Random.Range(1, 5).ToString());
        TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

        // The "#,##0" format adds group separators and no decimals; for example, 12500 shows as
        // 12,500 under a culture that groups with commas.
        coinPack_1.text = RALVENIXGameConstants.CoinPack_1.ToString("#,##0");
        coinPack_2.text = RALVENIXGameConstants.CoinPack_2.ToString("#,##0");
        coinPack_3.text = RALVENIXGameConstants.CoinPack_3.ToString("#,##0");

        // The owned-state checks below overwrite this value right away.
        LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;

        UpdateCoinPackPrices();

        // The no-ads check runs first and the combo check second, so owning the combo also marks
        // no-ads as purchased even when NoAdsPurchased is false.
        if (RALVENIXGameConstants.NoAdsPurchased) {
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else {
            LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
            NoAdsButton.interactable = true;
        }

        if (RALVENIXGameConstants.ComboPurchased) {
            localizedCombo.text = "Purchased";
            ComboButton.interactable = false;
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else {
            // Only the combo button is re-enabled here; the no-ads button keeps whatever the
            // earlier check set.
            localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
            ComboButton.interactable = true;
        }
    }

    /// <summary>
    /// Copies the price strings held in RALVENIXGameConstants into the coin-pack labels. Start
    /// calls it, and FetchIAPProducts calls it again after the product query, so the labels pick up
    /// values available after retrieval.
    /// </summary>
    void UpdateCoinPackPrices() {
        LocalizedCoinPack1.text = RALVENIXGameConstants.Coin_Pack_1_IAP;
        LocalizedCoinPack2.text = RALVENIXGameConstants.Coin_Pack_2_IAP;
        LocalizedCoinPack3.text = RALVENIXGameConstants.Coin_Pack_3_IAP;
    }

    /// <summary>
    /// Logs the request, flags the reward as coming from the store, then asks the ad helper to show
    /// a rewarded video; no coins are granted in this method.
    /// </summary>
    public void WatchVideoBtn() {
        GAHelper.LogEvent("Get IAP 1", "VideoWatched", RALVENIXGameConstants.NoOFAdsWatchedForCoins.ToString());
        GAHelper.LogEvent("Get IAP 1", RALVENIXGameConstants.GetCurrentChapterName() + "-" +
                                     RALVENIXGameConstants.GetLastUnlockedLevel(),
            RALVENIXGameConstants.RewardVideo_Coins.ToString());
        GAHelper.LogRichEvent("Get IAP 1");
        // Set before the video is requested, so it is already true when the ad call runs.
        RALVENIXGameConstants.isRewardFromStore = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }


    /// <summary>
    /// Buys the non-consumable no-ads product. Without a connection it only shows a popup. If
    /// products are not yet retrieved, it sets iap1Pressed and lets FetchIAPProducts call this
    /// method again once the query completes.
    /// </summary>
    public void BuyNoAds() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (!G2WIAPHelper.productsRetrieved) {
                iap1Pressed = true;
                // Because of the early return, nothing is logged or purchased on this first tap;
                // the repeated call does that work.
                StartCoroutine(FetchIAPProducts());
                return;
            }

            GAHelper.LogEvent("Get IAP 1", "Tapped");
            GAHelper.LogRichEvent("Get IAP 1");
            // Purchase-intent event. current_level_played is the free-drive mode in lower case
            // while in free drive, otherwise the last played level. position_no marks the slot: 5
            // for no-ads, 4, 3 and 2 for the coin packs, 1 for the combo.
            GAHelper.LogFirebaseEvent("iap_get",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "essential",
                "session", RALVENIXGameConstants.SessionCounter,
                "days_since_install", DateMaster.instance.returnDays().ToString(),
                "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                "iap_price",
                RALVENIXGameConstants.No_Ads_IAP, "position_no", 5, "product_id",
                "com.ralnovan.dai.noads");

            // The callback runs when the store answers. On failure it only logs the error, so no
            // flag, label or counter changes.
            IAP.purchaseNonconsumableProduct("com.ralnovan.dai.noads", delegate(bool didSucceed, string error) {
                Debug.Log("Purchasing: com.ralnovan.dai.noads");
                if (!didSucceed) {
                    Debug.Log("Purchase Error: " + error);
                    return;
                }

                GAHelper.LogEvent("Buy IAP 1", "Last unlocked level",
                    RALVENIXGameConstants.GetCurrentChapterName() + "-" +
                    RALVENIXGameConstants.GetLastUnlockedLevel());
                GAHelper.LogEvent("Buy IAP 1", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                GAHelper.LogEvent("Buy IAP 1", "GamePlayCount",
                    RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("Buy IAP 1", "Session - " + RALVENIXGameConstants.SessionCounter,
                    "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogRichEvent("Buy IAP 1");

                // Updates the button at once; Update also applies this state on the next frame
                // from NoAdsPurchased.
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;
                RALVENIXGameConstants.NoAdsPurchased = true;
                // Removes the banner now that no-ads is owned.
                RALVENIXAdHelper.DestroyBanner();
                GAHelper.LogFirebaseEvent("iap_buy",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "essential",
                    "session", RALVENIXGameConstants.SessionCounter,
                    "days_since_install", DateMaster.instance.returnDays().ToString(),
                    "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                    "iap_price",
                    RALVENIXGameConstants.No_Ads_IAP, "position_no", 5, "product_id",
                    "com.ralnovan.dai.noads");
                // Counts successful purchases across all products and republishes the total as a
                // user property.
                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());
            });
            return;
        }

        // Reached only when the device reports no network reachability; nothing is queued to retry
        // later.
        EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
    }

    /// <summary>
    /// Buys the first coin pack as a consumable product, so it can be bought again. It follows the
    /// same connection check and deferral as BuyNoAds, using iap2Pressed.
    /// </summary>
    public void BuyCoinPack_1() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (!G2WIAPHelper.productsRetrieved) {
                iap2Pressed = true;
                StartCoroutine(FetchIAPProducts());
                return;
            }

            GAHelper.LogEvent("Get IAP 2", "Tapped");
            GAHelper.LogRichEvent("Get IAP 2");
            GAHelper.LogFirebaseEvent("iap_get",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "budget",
                "session", RALVENIXGameConstants.SessionCounter,
                "days_since_install", DateMaster.instance.returnDays().ToString(),
                "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                "iap_price",
                RALVENIXGameConstants.Coin_Pack_1_IAP, "position_no", 4, "product_id",
                "com.ralnovan.dai.pack1");
            // On failure the callback logs and returns before any coins are added.
            IAP.purchaseConsumableProduct("com.ralnovan.dai.pack1", delegate(bool didSucceed, string error) {
                Debug.Log("Purchasing: com.ralnovan.dai.pack1");

                if (!didSucceed) {
                    Debug.Log("Purchase Error: " + error);
                    return;
                }


                GAHelper.LogEvent("Buy IAP 2", "Last unlocked level",
                    RALVENIXGameConstants.GetCurrentChapterName() + "-" +
                    RALVENIXGameConstants.GetLastUnlockedLevel());
                GAHelper.LogEvent("Buy In-App Purchase", "Tapped");
                GAHelper.LogEvent("Buy IAP 2", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                GAHelper.LogEvent("Buy IAP 2", "GamePlayCount",
                    RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("Buy IAP 2", "Session - " + RALVENIXGameConstants.SessionCounter,
                    "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogRichEvent("Buy IAP 2");

                Debug.Log("Purchase Succeed");
                // Adds the pack by reading the current balance and writing the sum; for example,
                // 500 coins plus a 1,000-coin pack stores 1,500. PlayerPrefs.Save then flushes
                // PlayerPrefs to disk.
                P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,
                    ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_1);
                PlayerPrefs.Save();
                // Reads the balance back through ScoreManager after the write.
                TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
                // Running total of coins bought, kept separate from the spendable balance.
                RALVENIXGameConstants.CoinsBought += RALVENIXGameConstants.CoinPack_1;
                GAHelper.LogFirebaseEvent("iap_buy",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "budget",
                    "session", RALVENIXGameConstants.SessionCounter,
                    "days_since_install", DateMaster.instance.returnDays().ToString(),
                    "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                    "iap_price",
                    RALVENIXGameConstants.Coin_Pack_1_IAP, "position_no", 4, "product_id",
                    "com.ralnovan.dai.pack1");
                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());
            });
            return;
        }

        EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
    }

    /// <summary>
    /// Second coin pack. Same flow as BuyCoinPack_1, with iap3Pressed, the CoinPack_2 amount and
    /// position 3.
    /// </summary>
    public void BuyCoinPack_2() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (!G2WIAPHelper.productsRetrieved) {
                iap3Pressed = true;
                StartCoroutine(FetchIAPProducts());
                return;
            }

            GAHelper.LogEvent("Get IAP 3", "Tapped");
            GAHelper.LogRichEvent("Get IAP 3");
            GAHelper.LogFirebaseEvent("iap_get",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "bargain",
                "session", RALVENIXGameConstants.SessionCounter,
                "days_since_install", DateMaster.instance.returnDays().ToString(),
                "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                "iap_price",
                RALVENIXGameConstants.Coin_Pack_2_IAP, "position_no", 3, "product_id",
                "com.ralnovan.dai.pack2");
            IAP.purchaseConsumableProduct("com.ralnovan.dai.pack2", delegate(bool didSucceed, string error) {
                Debug.Log("Purchasing: com.ralnovan.dai.pack2");

                if (!didSucceed) {
                    Debug.Log("Purchase Error: " + error);
                    return;
                }

                Debug.Log("Purchase Succeed");
                GAHelper.LogEvent("Buy IAP 3", "Last unlocked level",
                    RALVENIXGameConstants.GetCurrentChapterName() + "-" +
                    RALVENIXGameConstants.GetLastUnlockedLevel());
                GAHelper.LogEvent("Buy In-App Purchase", "Tapped");
                GAHelper.LogEvent("Buy IAP 3", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                GAHelper.LogEvent("Buy IAP 3", "GamePlayCount",
                    RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("Buy IAP 3", "Session - " + RALVENIXGameConstants.SessionCounter,
                    "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogRichEvent("Buy IAP 3");

                // Same read-then-write increment as the first pack, using CoinPack_2.
                P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,
                    ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_2);
                PlayerPrefs.Save();
                TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
                RALVENIXGameConstants.CoinsBought += RALVENIXGameConstants.CoinPack_2;
                GAHelper.LogFirebaseEvent("iap_buy",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "bargain",
                    "session", RALVENIXGameConstants.SessionCounter,
                    "days_since_install", DateMaster.instance.returnDays().ToString(),
                    "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                    "iap_price",
                    RALVENIXGameConstants.Coin_Pack_2_IAP, "position_no", 3, "product_id",
                    "com.ralnovan.dai.pack2");
                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());
            });
            return;
        }

        EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
    }

    /// <summary>
    /// Third coin pack. Same flow, with iap4Pressed, CoinPack_3 and position 2.
    /// </summary>
    public void BuyCoinPack_3() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (!G2WIAPHelper.productsRetrieved) {
                iap4Pressed = true;
                StartCoroutine(FetchIAPProducts());
                return;
            }

            GAHelper.LogEvent("Get IAP 4", "Tapped");
            GAHelper.LogRichEvent("Get IAP 4");
            GAHelper.LogFirebaseEvent("iap_get",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "hot_deal",
                "session", RALVENIXGameConstants.SessionCounter,
                "days_since_install", DateMaster.instance.returnDays().ToString(),
                "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                "iap_price",
                RALVENIXGameConstants.Coin_Pack_3_IAP, "position_no", 2, "product_id",
                "com.ralnovan.dai.pack3");
            IAP.purchaseConsumableProduct("com.ralnovan.dai.pack3", delegate(bool didSucceed, string error) {
                Debug.Log("Purchasing: com.ralnovan.dai.pack3");

                if (!didSucceed) {
                    Debug.Log("Purchase Error: " + error);
                    return;
                }

                GAHelper.LogEvent("Buy IAP 4", "Last unlocked level",
                    RALVENIXGameConstants.GetCurrentChapterName() + "-" +
                    RALVENIXGameConstants.GetLastUnlockedLevel());
                GAHelper.LogEvent("Buy In-App Purchase", "Tapped");
                GAHelper.LogEvent("Buy IAP 4", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                GAHelper.LogEvent("Buy IAP 4", "GamePlayCount",
                    RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("Buy IAP 4", "Session - " + RALVENIXGameConstants.SessionCounter,
                    "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogRichEvent("Buy IAP 4");

                // Same read-then-write increment, using CoinPack_3.
                P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,
                    ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_3);
                PlayerPrefs.Save();
                TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
                RALVENIXGameConstants.CoinsBought += RALVENIXGameConstants.CoinPack_3;
                GAHelper.LogFirebaseEvent("iap_buy",
                    "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                    "current_level_played",
                    RALVENIXGameConstants.isPlayingFreeDrive
                        ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                        : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "hot_deal",
                    "session", RALVENIXGameConstants.SessionCounter,
                    "days_since_install", DateMaster.instance.returnDays().ToString(),
                    "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                    "iap_price",
                    RALVENIXGameConstants.Coin_Pack_3_IAP, "position_no", 2, "product_id",
                    "com.ralnovan.dai.pack3");
                RALVENIXGameConstants.bought_iap++;
                GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());
            });
            return;
        }

        EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
    }

    /// <summary>
    /// Buys the non-consumable combo, which unlocks every car, removes the banner and marks no-ads
    /// as owned; deferral uses iap5Pressed.
    /// </summary>
    public void IAP_Combo() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (!G2WIAPHelper.productsRetrieved) {
                iap5Pressed = true;
                StartCoroutine(FetchIAPProducts());
                return;
            }

            // Unlike the other handlers, this one logs its tap events inside the purchase
            // callback, not here.
            GAHelper.LogFirebaseEvent("iap_get",
                "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                "current_level_played",
                RALVENIXGameConstants.isPlayingFreeDrive
                    ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                    : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "must_have",
                "session", RALVENIXGameConstants.SessionCounter,
                "days_since_install", DateMaster.instance.returnDays().ToString(),
                "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                "iap_price",
                RALVENIXGameConstants.Combo_Pack_IAP, "position_no", 1, "product_id",
                "com.ralnovan.dai.combo");

            IAP.purchaseNonconsumableProduct("com.ralnovan.dai.combo", (didSucceed, error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.dai.combo");
                // Logged after the store answers, on success and failure alike.
                GAHelper.LogEvent("Get IAP 5", "Tapped");
                GAHelper.LogRichEvent("Get IAP 5");
                if (!didSucceed)
                {
                    Debug.Log("Purchase Error: " + error);
                }
                else
                {
                    RALVENIXAdHelper.DestroyBanner();
                    RALVENIXGameConstants.ComboPurchased = true;
                    // Walks every entry of DynamicCars, marking it unlocked, clearing both
                    // unlock-method flags and registering the unlock by car name.
                    for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
                    {
                        CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                        CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
                        CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                        RALVENIXGameConstants.UnlockCar(CarDynamicData.carDynamicData.DynamicCars[i]._CarName);
                        // The garage refresh starts only when a BaseGarage instance exists, and it
                        // is started from inside the loop, once per car.
                        if (BaseGarage._inst != null)
                        {
                            StartCoroutine(BaseGarage._inst.ReInit());
                        }
                    }

                    GAHelper.LogEvent("Buy IAP 5", "Last unlocked level",
                        RALVENIXGameConstants.GetCurrentChapterName() + "-" + RALVENIXGameConstants.GetLastUnlockedLevel());
                    GAHelper.LogEvent("Buy In-App Purchase", "Tapped");
                    GAHelper.LogEvent("Buy IAP 5", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                    GAHelper.LogEvent("Buy IAP 5", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                    GAHelper.LogEvent("Buy IAP 5", "GamePlayCount", "Store");
                    GAHelper.LogEvent("Buy IAP 5", "Session - " + RALVENIXGameConstants.SessionCounter,
                        "Days - " + DateMaster.instance.returnDays());
                    GAHelper.LogRichEvent("Buy IAP 5");

                    // Sets both buttons to the owned state. NoAdsPurchased is also set, so the
                    // no-ads check in Start and Update keeps the no-ads button disabled on its
                    // own.
                    localizedCombo.text = "Purchased";
                    ComboButton.interactable = false;
                    LocalizedNoAds.text = "Purchased";
                    NoAdsButton.interactable = false;
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    GAHelper.LogFirebaseEvent("iap_buy",
                        "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
                        "current_level_played",
                        RALVENIXGameConstants.isPlayingFreeDrive
                            ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower()
                            : RALVENIXGameConstants.lastPlayedLevel, "iap_name", "must_have",
                        "session", RALVENIXGameConstants.SessionCounter,
                        "days_since_install", DateMaster.instance.returnDays().ToString(),
                        "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", RALVENIXGameConstants.storeSource,
                        "iap_price",
                        RALVENIXGameConstants.Combo_Pack_IAP, "position_no", 1, "product_id",
                        "com.ralnovan.dai.combo");
                    RALVENIXGameConstants.bought_iap++;
                    GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());
                }

            });
            return;
        }

        EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
    }

    /// <summary>
    /// Runs every frame. It mirrors the static car-unlock flag onto the blip object, re-applies the
    /// owned states to both buttons, refreshes the coin label and hides the banner, so changes made
    /// elsewhere show without reopening the store.
    /// </summary>
    void Update() {
        if (RALVENIXGameConstants.CarUnlockBlip) {
            CarUnlockBlip.SetActive(true);
        }
        else {
            CarUnlockBlip.SetActive(false);
        }

        // Here the no-ads block runs after the combo block, so the no-ads label and button follow
        // NoAdsPurchased alone; IAP_Combo sets that flag as well.
        if (RALVENIXGameConstants.ComboPurchased) {
            localizedCombo.text = "Purchased";
            ComboButton.interactable = false;
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else {
            localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
            ComboButton.interactable = true;
        }

        if (RALVENIXGameConstants.NoAdsPurchased) {
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else {
            LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
            NoAdsButton.interactable = true;
        }

        TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
        RALVENIXAdHelper.ToggleBanner(false);
    }

    /// <summary>
    /// Loads a texture by resource name and wraps the whole texture in a sprite with a centered
    /// pivot and 100 pixels per unit. If no texture exists under that name, tex is null and reading
    /// its width throws.
    /// </summary>
    Sprite GetSpriteFromResources(string name) {
        Texture2D tex = Resources.Load(name) as Texture2D;
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
            new Vector2(0.5f, 0.5f), 100.0f);
        return sprite;
    }

    /// <summary>
    /// Records the garage source before loading. LoadScene in single mode replaces every loaded
    /// scene, including this store.
    /// </summary>
    public void GarageBtn() {
        RALVENIXGameConstants.garageSource = "store";
        GAHelper.LogEvent("Open Garage", "Source", "Store");
        SceneManager.LoadScene("Garage");
        GAHelper.LogFirebaseEvent("screen_button_tap","button_name", "garage", "source", "store_screen");
    }

    /// <summary>
    /// Loads Settings additively on top of the store, leaving the store in place.
    /// </summary>
    public void SettingsBtn()
    {
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
        GAHelper.LogFirebaseEvent("screen_button_tap", "button_name", "settings", "source", "store_screen");
    }

    /// <summary>
    /// Does nothing while the daily reward is open. When isStoreLoaded is set, the store is treated
    /// as an additive scene and unloaded; otherwise a level-select scene is chosen by game mode.
    /// </summary>
    public void BackButton() {
        if (!RALVENIXGameConstants.DailyRewardOpen)
        {
            if (RALVENIXGameConstants.isStoreLoaded)
            {
                // The banner stays hidden when the active scene is one of these four and is shown
                // for any other active scene.
                if (SceneManager.GetActiveScene().name == "ChapterSelect" ||
                    SceneManager.GetActiveScene().name == "Garage" ||
                    SceneManager.GetActiveScene().name == "roadsigns" ||
                    SceneManager.GetActiveScene().name == "roadsigns_dusk")
                    RALVENIXAdHelper.ToggleBanner(false);
                else
                    RALVENIXAdHelper.ToggleBanner(true);

                // Cleared here before unloading; OnDisable clears it again when the component goes
                // inactive.
                RALVENIXGameConstants.isStoreLoaded = false;
                Debug.Log("STORE UNLOAD2");
                // gameMode is reset only when ChapterSelect is the active scene under the store.
                if (SceneManager.GetActiveScene().name == "ChapterSelect")
                    RALVENIXGameConstants.gameMode = GameMode.NONE;

                SceneManager.UnloadScene("Store");

                // Reloads ChapterSelect in single mode, replacing it with a fresh copy.
                if (SceneManager.GetActiveScene().name == "ChapterSelect")
                    SceneManager.LoadScene("ChapterSelect");
            }
            else
            {
                // Only three modes map to a scene; for any other gameMode the state changes but no
                // scene loads.
                RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                if (RALVENIXGameConstants.gameMode == GameMode.CONSTRUCTION)
                {
                    SceneManager.LoadScene("LevelSelect");
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                {
                    SceneManager.LoadScene("LevelSelect_Night");
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                {
                    SceneManager.LoadScene("LevelSelect_Missions");
                }
            }
        }
    }

    /// <summary>
    /// Opens the deals scene additively over the store.
    /// </summary>
    public void OpenDeals() {
        SceneManager.LoadScene("Deals", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Hides the banner and sets the open flags; while DailyRewardOpen stays true, BackButton
    /// ignores taps. If a DailyRewardsInterface exists, its canvas is shown.
    /// ShowingDailyRewardsFromFreeGift is set to true in both cases.
    /// </summary>
    public void DailyRewardButton()
    {
        GAHelper.LogEvent("Select Daily Reward", "Source", "Store");
        RALVENIXAdHelper.ToggleBanner(false);
        RALVENIXGameConstants.isRewardedScreenOpen = true;
        RALVENIXGameConstants.DailyRewardOpen = true;
        if (FindObjectOfType<NiobiumStudios.DailyRewardsInterface>() == null)
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
        else
        {
            FindObjectOfType<NiobiumStudios.DailyRewardsInterface>().canvas.gameObject.SetActive(true);
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
        }
    }

    /// <summary>
    /// One flag per buy handler. Each is set when a tap arrives before products are retrieved and
    /// is cleared by FetchIAPProducts when it replays that purchase.
    /// </summary>
    bool iap1Pressed, iap2Pressed, iap3Pressed, iap4Pressed, iap5Pressed;

/// <summary>
/// Requests the product query, waits until G2WIAPHelper reports products retrieved, refreshes
/// prices, then replays one pending purchase. Only the first set flag in the order below is cleared
/// and replayed; any other set flags stay set for a later run. A repeated tap during the wait
/// starts another coroutine and another query.
/// </summary>
private IEnumerator FetchIAPProducts()
{
    G2WIAPHelper.instance.QueryProducts();
    // WaitUntil checks the condition once per frame; if retrieval never completes, the coroutine
    // keeps waiting while this object stays active.
    yield return new WaitUntil(() => G2WIAPHelper.productsRetrieved); 
    UpdateCoinPackPrices();
    // The replayed call now passes the productsRetrieved check and goes on to logging and the
    // purchase.
    if(iap1Pressed)
    {
        iap1Pressed = false;
        BuyNoAds();
    }
    else if(iap2Pressed)
    {
        iap2Pressed = false;
        BuyCoinPack_1();
    }
    else if(iap3Pressed)
    {
        iap3Pressed = false;
        BuyCoinPack_2();
    }
    else if(iap4Pressed)
    {
        iap4Pressed = false;
        BuyCoinPack_3();
    }
    else if(iap5Pressed)
    {
        iap5Pressed = false;
        IAP_Combo();
    }
}

}

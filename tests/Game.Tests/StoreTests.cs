/*
 * Drives the Store screen over another screen and checks the balance, pack and price texts it
 * shows. It also checks what purchases and a rewarded video do to coins, flags and cars, and which
 * scenes its buttons load or unload. The constructor clears IAP and IronSource records, sets a
 * price per product id and collects popup titles from EventManager.PopupEvent. Open loads the
 * screen below, builds the ad, IAP, date and car-data helpers, then loads Store additively with a
 * hook that builds Store and Deals. Purchases grant anything only when IAP.testPaid is set.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// Holds popup titles raised during this test, filled by the PopupEvent subscription in the
	/// constructor.
	/// </summary>
	readonly List<string> popups = new List<string> ();

	public StoreTests ()
	{
		// These static lists and maps would otherwise keep requests, prices and shows from earlier
		// tests.
		IAP.purchaseRequests.Clear ();
		IAP.prices.Clear ();
		IronSource.rewardedVideoShows.Clear ();
		// Prices are keyed by product id. The Store copies them into its localized texts, and the
		// purchase asserts compare request ids against these keys.
		IAP.prices ["com.ralnovan.dai.noads"] = "$1.49";
		IAP.prices ["com.ralnovan.dai.pack1"] = "$0.49";
		IAP.prices ["com.ralnovan.dai.pack2"] = "$1.99";
		IAP.prices ["com.ralnovan.dai.pack3"] = "$3.99";
		IAP.prices ["com.ralnovan.dai.combo"] = "$7.99";
		EventManager.PopupEvent += (show, title, message) => popups.Add (title);
	}

	// The persistent services, the screen the store is opened over, then the store scene added on top.
	static Store Open (string over = "ChapterSelect")
	{
		Load (over);
		Build<RALVENIXAdHelper> ();
		Build<G2WIAPHelper> ();
		Build<DateMaster> ();
		Build<CarDynamicData> ();
		// The helpers are built and stepped before Store loads, so they already exist when the
		// Store scene starts up.
		StandIn.Step ();
		Store store = null;
		// Registered before LoadScene so the components exist as each scene loads. Deals is
		// handled too, because OpenDeals loads it later; store stays null if Store never loads.
		SceneManager.sceneLoaded += (s, m) => {
			if (s.name == "Store") store = Build<Store> ();
			if (s.name == "Deals") Build<Deals> ();
		};
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
		StandIn.Frames (2);
		return store;
	}

	/// <summary>
	/// Reads the scene's loaded flag, so a closed store is seen even if the Store object is still
	/// referenced.
	/// </summary>
	static bool StoreOpen { get { return SceneManager.GetSceneByName ("Store").isLoaded; } }

	[Fact]
	public void TheStoreShowsTheBalancePackSizesAndPrices ()
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 1234);
		Store s = Open ();
		Assert.Equal ("1234", s.TotalCoins.text);
		// Pack sizes show thousands separators, while TotalCoins shows plain digits.
		Assert.Equal (new[] { "2,000", "6,000", "15,000" }, new[] { s.coinPack_1.text, s.coinPack_2.text, s.coinPack_3.text });
		Assert.Equal (new[] { "$0.49", "$1.99", "$3.99" }, new[] { s.LocalizedCoinPack1.text, s.LocalizedCoinPack2.text, s.LocalizedCoinPack3.text });
		Assert.Equal (("$1.49", "$7.99"), (s.LocalizedNoAds.text, s.localizedCombo.text));
		Assert.True (s.NoAdsButton.interactable && s.ComboButton.interactable);
		Assert.True (RALVENIXGameConstants.isStoreLoaded);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// No Ads is owned in both rows. The second row also owns the combo, which then shows Purchased
	/// and is no longer interactable.
	/// </summary>
	[Theory]
	[InlineData (true, false)]
	[InlineData (true, true)]
	public void OwnedNoAdsAndComboShowAsPurchased (bool noAds, bool combo)
	{
		RALVENIXGameConstants.NoAdsPurchased = noAds;
		RALVENIXGameConstants.ComboPurchased = combo;
		Store s = Open ();
		Assert.Equal ("Purchased", s.LocalizedNoAds.text);
		Assert.False (s.NoAdsButton.interactable);
		Assert.Equal (combo ? "Purchased" : "$7.99", s.localizedCombo.text);
		Assert.Equal (!combo, s.ComboButton.interactable);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Without testPaid, each button sends exactly one request with its product id. Coins stay at
	/// 500, both flags stay off, prices still show, and one car stays the only unlocked one.
	/// </summary>
	[Theory]
	[InlineData ("BuyNoAds", "com.ralnovan.dai.noads")]
	[InlineData ("BuyCoinPack_1", "com.ralnovan.dai.pack1")]
	[InlineData ("BuyCoinPack_2", "com.ralnovan.dai.pack2")]
	[InlineData ("BuyCoinPack_3", "com.ralnovan.dai.pack3")]
	[InlineData ("IAP_Combo", "com.ralnovan.dai.combo")]
	public void BuyingWhileBillingIsUnpaidGrantsNothing (string button, string product)
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 500);
		Store s = Open ();
		Call (s, button);
		StandIn.Step ();
		Assert.Equal (new[] { product }, IAP.purchaseRequests);
		Assert.Equal (500, ScoreManager.GetCoinBalance ());
		Assert.False (RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased);
		Assert.Equal (("$1.49", "$7.99", "500"), (s.LocalizedNoAds.text, s.localizedCombo.text, s.TotalCoins.text));
		Assert.Single (CarDynamicData.carDynamicData.DynamicCars, c => c._IsCarUnlocked);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PaidPurchasesGrantTheCoinsNoAdsAndEveryCar ()
	{
		// With testPaid set, purchases succeed: the three packs add 2000, 6000 and 15000 to 500,
		// giving 23500 on screen.
		IAP.testPaid = true;
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 500);
		Store s = Open ();
		s.BuyCoinPack_1 ();
		s.BuyCoinPack_2 ();
		s.BuyCoinPack_3 ();
		Assert.Equal (500 + 2000 + 6000 + 15000, ScoreManager.GetCoinBalance ());
		Assert.Equal ("23500", s.TotalCoins.text);
		s.BuyNoAds ();
		Assert.True (RALVENIXGameConstants.NoAdsPurchased);
		Assert.Equal ("Purchased", s.LocalizedNoAds.text);
		// The combo's grant needs a step. It then unlocks every DynamicCars car and stores its
		// "CarIsUnlock_" key.
		s.IAP_Combo ();
		StandIn.Step ();
		Assert.True (RALVENIXGameConstants.ComboPurchased);
		Assert.Equal ("Purchased", s.localizedCombo.text);
		Assert.False (s.ComboButton.interactable || s.NoAdsButton.interactable);
		Assert.All (CarDynamicData.carDynamicData.DynamicCars, c => Assert.True (c._IsCarUnlocked && P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ABuyPressedBeforeThePricesArrivedFetchesThemThenBuys ()
	{
		Store s = Open ();
		// Products are marked as not retrieved and the price changed, so a buy first fetches
		// prices and shows $2.49, and only then sends the request.
		G2WIAPHelper.productsRetrieved = false;
		IAP.prices ["com.ralnovan.dai.pack2"] = "$2.49";
		s.BuyCoinPack_2 ();
		StandIn.Step ();
		Assert.Equal ("$2.49", s.LocalizedCoinPack2.text);
		Assert.Equal (new[] { "com.ralnovan.dai.pack2" }, IAP.purchaseRequests);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BuyingOfflineShowsTheNoInternetPopup ()
	{
		Store s = Open ();
		// Offline, the combo press raises one NO INTERNET CONNECTION popup and sends no request.
		StandIn.Reachability = NetworkReachability.NotReachable;
		s.IAP_Combo ();
		Assert.Equal (new[] { "NO INTERNET CONNECTION" }, popups);
		Assert.Empty (IAP.purchaseRequests);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ARewardedVideoGivesFreeCoins ()
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 500);
		Store s = Open ();
		// The video adds RewardVideo_Coins, so 500 becomes 600 on screen, and isRewardFromStore is
		// cleared again once the reward is paid.
		s.WatchVideoBtn ();
		StandIn.Step ();
		Assert.Single (IronSource.rewardedVideoShows);
		Assert.Equal (500 + RALVENIXGameConstants.RewardVideo_Coins, ScoreManager.GetCoinBalance ());
		Assert.Equal ("600", s.TotalCoins.text);
		Assert.False (RALVENIXGameConstants.isRewardFromStore);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheDailyRewardButtonShowsTheDailyRewardsAndHoldsBack ()
	{
		Store s = Open ();
		Canvas canvas = DailyRewardsCanvas ();
		// The button activates the daily rewards canvas and sets both flags. BackButton while that
		// canvas is up leaves the Store loaded.
		s.DailyRewardButton ();
		Assert.True (canvas.gameObject.activeSelf);
		Assert.True (RALVENIXGameConstants.DailyRewardOpen && RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift);
		s.BackButton ();
		StandIn.Step ();
		Assert.True (StoreOpen);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Garage replaces the Store and becomes the active scene. Settings and Deals load over it, and
	/// ChapterSelect stays active.
	/// </summary>
	[Theory]
	[InlineData ("GarageBtn", "Garage", false)]
	[InlineData ("SettingsBtn", "Settings", true)]
	[InlineData ("OpenDeals", "Deals", true)]
	public void TheStoreOpensTheGarageSettingsAndDeals (string button, string scene, bool overTheStore)
	{
		Store s = Open ();
		Call (s, button);
		StandIn.Step ();
		Assert.True (SceneManager.GetSceneByName (scene).isLoaded);
		Assert.Equal (overTheStore, StoreOpen);
		Assert.Equal (overTheStore ? "ChapterSelect" : "Garage", ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheDealsOpenedOverTheStoreCloseBackToIt ()
	{
		Store s = Open ();
		s.OpenDeals ();
		StandIn.Step ();
		// BackFromDeals unloads Deals and leaves the Store loaded underneath.
		Object.FindObjectOfType<Deals> ().BackFromDeals ();
		StandIn.Frames (2);
		Assert.False (SceneManager.GetSceneByName ("Deals").isLoaded);
		Assert.True (StoreOpen);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("ChapterSelect", GameMode.NONE)]
	[InlineData ("Garage", GameMode.NIGHT)]
	public void BackClosesTheStoreOverTheScreenItWasOpenedFrom (string over, GameMode mode)
	{
		// The mode is NIGHT before opening. Closing over ChapterSelect resets it to NONE, while
		// closing over Garage keeps NIGHT; both clear isStoreLoaded.
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		Store s = Open (over);
		s.BackButton ();
		StandIn.Step ();
		Assert.False (StoreOpen);
		Assert.Equal (over, ActiveScene);
		Assert.Equal (mode, RALVENIXGameConstants.gameMode);
		Assert.False (RALVENIXGameConstants.isStoreLoaded);
		Assert.Empty (StandIn.Exceptions);
	}
}

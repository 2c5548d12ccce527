/*
 * Tests how CarDynamicData loads the car catalogue and how CarProperties starts up. Catalogue
 * rewrites the shipped JSON text. Serve hosts it on a local server behind a root document that
 * points to it. LoadCatalogue builds the loader with an online flag and gives it three frames. The
 * tests compare the loader's two car arrays with the PlayerPrefs and P31Prefs entries it saves and
 * with the prices taken from the fake billing. They also check the effect of the version number
 * and of ComboPurchased.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Prime31;
using UnityEngine;
using Xunit;

public class CarCatalogueTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the fake billing price table is emptied before
	/// every test.
	/// </summary>
	public CarCatalogueTests () { IAP.prices.Clear (); }

	/// <summary>
	/// Catalogue's edits take effect only if this text holds exactly "Version": 1, and "CoinValue":
	/// 2000,. Replace changes every car priced 2000, so Catalogue(2, 2500) yields "Version": 2, and
	/// "CoinValue": 2500, for each of them.
	/// </summary>
	static readonly string Shipped = File.ReadAllText (Path.Combine (Resources.Folder, "car_data_da_india"));

	// The shipped catalogue with a new version number and one car's coin price changed.
	static string Catalogue (int version, int santroCoins)
	{
		return Shipped.Replace ("\"Version\": 1,", "\"Version\": " + version + ",").Replace ("\"CoinValue\": 2000,", "\"CoinValue\": " + santroCoins + ",");
	}

	// Serves the dynamic-data root and the car catalogue it points to from 127.0.0.1.
	static LocalServer Serve (string catalogue)
	{
		LocalServer s = new LocalServer ();
		RALVENIXGameConstants.dynamicDataLink = s.Url + "dynamic";
		// The root's result.extras.car_dynamic_data_url holds the catalogue address. The online
		// test checks that the loader followed it by the stored URL ending in /cars.
		s.Put ("dynamic", "{\"result\":{\"extras\":{\"car_dynamic_data_url\":\"" + s.Url + "cars\"}}}");
		s.Put ("cars", catalogue);
		return s;
	}

	static CarDynamicData LoadCatalogue (bool online)
	{
		CarDynamicData d = Build<CarDynamicData> ();
		d.isOnline = online;
		// The tests assert right after these three frames, so loading must finish within them.
		StandIn.Frames (3);
		return d;
	}

	[Fact]
	public void CatalogueLoadsOfflineFromTheShippedFileInGarageOrder ()
	{
		// Offline with isOnline true, the catalogue must still load: 17 cars numbered 0 to 16 in
		// garage order, so sorting leaves the order unchanged, and version 1 is recorded.
		StandIn.Reachability = NetworkReachability.NotReachable;
		CarDynamicData d = LoadCatalogue (true);
		Assert.Equal (17, d.DynamicCars.Length);
		Assert.Equal (Enumerable.Range (0, 17), d.DynamicCars.Select (c => c._CarNumbInGarage));
		Assert.Equal (d.DynamicCars.Select (c => c._CarName), d.SortedDynamicCars.Select (c => c._CarName));
		Assert.Equal ("Suzuki_Maruti_800_1986", d.DynamicCars [0]._CarName);
		Assert.True (d.DynamicCars [0]._IsCarUnlocked);
		Assert.Equal (2000, d.DynamicCars [2]._CoinValue);
		Color32 gold = d.DynamicCars.First (c => c._CarName == "FordEcosport")._PalleteColor_3;
		Assert.Equal ((255, 215, 0, 255), (gold.r, gold.g, gold.b, gold.a));
		Assert.Equal (1f, RALVENIXGameConstants.dynamicVersionDynamicCars);
		// Both name lists are sorted before comparing, so the saved CarName array's order is not
		// under test.
		Assert.Equal (d.DynamicCars.Select (c => c._CarName).OrderBy (n => n), PlayerPrefsX.GetStringArray ("CarName").OrderBy (n => n));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void CatalogueLoadsOnlineFromTheLinkAndQueriesThePrices ()
	{
		// Prices the fake billing returns by product id. One car's IAP value and the first coin
		// pack price must come from here.
		IAP.prices ["com.ralnovan.dai.hm_hbk_007"] = "$1.49";
		IAP.prices ["com.ralnovan.dai.pack1"] = "$0.49";
		using (LocalServer l = Serve (Catalogue (2, 2500))) {
			CarDynamicData d = LoadCatalogue (true);
			Assert.True (RALVENIXGameConstants.isCarsDynamicDataLoaded);
			Assert.EndsWith ("/cars", RALVENIXGameConstants.CarsDynamicDataURL);
			// Index 2 of the sorted array is the Santro, whose coin price Catalogue changes, here
			// to 2500 with version 2.
			_DynamicCarProperties santro = d.SortedDynamicCars [2];
			Assert.Equal ("Hyundai_Santro_Xing", santro._CarName);
			Assert.Equal (2500, santro._CoinValue);
			Assert.Equal ("$1.49", santro._IAPValue);
			Assert.Equal ("$0.49", RALVENIXGameConstants.Coin_Pack_1_IAP);
			// Billing answers unpaid: nothing owned is restored.
			Assert.False (RALVENIXGameConstants.ComboPurchased);
			Assert.False (RALVENIXGameConstants.NoAdsPurchased);
			Assert.Single (d.DynamicCars, c => c._IsCarUnlocked);
			Assert.Empty (StandIn.Exceptions);
		}
	}

	[Theory]
	[InlineData (1, 2000)]
	[InlineData (2, 2500)]
	public void OnlyAHigherVersionRewritesTheStoredCatalogue (int version, int santroCoins)
	{
		// The first load runs offline and stores version 1, then the served catalogue carries the
		// given version and a price of 2500. Version 1 is not higher, so the stored 2000 must
		// stay. Version 2 is higher, so 2500 must be saved and shown.
		CarDynamicData d = LoadCatalogue (false);
		using (LocalServer l = Serve (Catalogue (version, 2500))) {
			d.isOnline = true;
			d.LoadGarageData ();
			StandIn.Frames (3);
			Assert.True (RALVENIXGameConstants.isCarsDynamicDataLoaded);
			// The saved CoinValue array is read at the Santro's index in the saved CarName array,
			// so the two pref arrays must stay parallel.
			Assert.Equal (santroCoins, PlayerPrefsX.GetIntArray ("CoinValue") [Array.IndexOf (PlayerPrefsX.GetStringArray ("CarName"), "Hyundai_Santro_Xing")]);
			Assert.Equal (santroCoins, d.SortedDynamicCars [2]._CoinValue);
		}
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheComboUnlocksEveryCar ()
	{
		// ComboPurchased set before loading must remove every unlock route and save an unlock pref
		// for each car.
		RALVENIXGameConstants.ComboPurchased = true;
		CarDynamicData d = LoadCatalogue (false);
		Assert.All (d.SortedDynamicCars, c => Assert.True (c._IsCarUnlocked && !c._UnlockByCoin && !c._UnlockByIAP && !c._UnlockByVideo));
		Assert.All (d.DynamicCars, c => Assert.True (P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.Empty (StandIn.Exceptions);
	}

	static CarProperties Properties (params string[] names)
	{
		// The object is inactive while Cars is filled, and is activated and stepped afterwards so
		// the component's start-up runs with these cars.
		GameObject go = new GameObject ("CarProperties");
		go.SetActive (false);
		CarProperties p = go.AddComponent<CarProperties> ();
		// Every car starts purchasable by coin and IAP, so the test can see start-up clear both
		// for a car already unlocked.
		p.Cars = names.Select (n => new _CarProperties { _CarName = n, _UnlockByCoin = true, _UnlockByIAP = true }).ToArray ();
		go.SetActive (true);
		StandIn.Step ();
		return p;
	}

	[Fact]
	public void CarPropertiesRestoresPricesAndSavedUnlocksAtStart ()
	{
		// SuzukiMaruti is saved as unlocked before start. No prices are given here, so start-up
		// must fill in 1000, 12000 and 15000.
		RALVENIXGameConstants.UnlockCar ("SuzukiMaruti");
		CarProperties p = Properties ("SuzukiMaruti", "TataSafari", "Toyota_Fortuner_2012");
		Assert.Equal (new[] { 1000, 12000, 15000 }, p.Cars.Select (c => c.CoinValue));
		Assert.True (p.Cars [0]._IsCarUnlocked && !p.Cars [0]._UnlockByCoin && !p.Cars [0]._UnlockByIAP);
		// Billing answers unpaid: no owned product unlocks the others.
		Assert.False (p.Cars [1]._IsCarUnlocked || p.Cars [2]._IsCarUnlocked);
		Assert.False (P31Prefs.getBool ("CarIsUnlock_TataSafari"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void CarPropertiesUnlocksEveryCarAfterTheCombo ()
	{
		RALVENIXGameConstants.ComboPurchased = true;
		CarProperties p = Properties ("SuzukiMaruti", "Ferrari_Enzo");
		Assert.All (p.Cars, c => Assert.True (c._IsCarUnlocked && P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.Empty (StandIn.Exceptions);
	}
}

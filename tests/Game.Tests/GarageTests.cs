/*
 * Tests the garage screen, where the player browses cars, unlocks locked cars with coins, IAP or
 * rewarded videos, paints them and leaves for other scenes. Garage() starts the persistent
 * services with one step and then builds the screen; Screen() alone is used to rebuild it after
 * the garage scene loads again. Browsing goes through _Next and _Previous, and each test checks
 * the visible car's name and the button states that follow it. Purchases and videos go through
 * test doubles that record every request in static lists. Those lists are cleared per test, and
 * state passes between scenes only through static flags and stored prefs.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
	public GarageTests ()
	{
		// These request lists are static and outlive a test, so each test starts them empty to
		// count only its own calls.
		IAP.purchaseRequests.Clear ();
		IronSource.rewardedVideoShows.Clear ();
	}

	// The persistent services of the first scene, then the garage scene: the turntable camera and the garage screen.
	static BaseGarage Garage ()
	{
		Build<CarDynamicData> ();
		Build<DateMaster> ();
		Build<RALVENIXAdHelper> ();
		// The services must start before the garage wakes, because the garage reads the car
		// catalogue from them.
		StandIn.Step ();
		return Screen ();
	}

	static BaseGarage Screen ()
	{
		Camera cam = Build<Camera> ();
		cam.tag = "MainCamera";
		// The garage turns its car through the main camera's turntable base, so the camera is set
		// up first.
		cam.gameObject.AddComponent<MouseOrbitImproved> ().garageBaseObject = new GameObject ("GarageBase").transform;
		Placeholders.ArrayLengths ["BaseGarage.healthBars"] = Placeholders.ArrayLengths ["BaseGarage.speedBars"] = 6;
		BaseGarage g = Build<BaseGarage> ();
		foreach (Selectable b in new Selectable[] { g.SelectCurrentCar, g.ColorButton_1, g.ColorButton_2, g.ColorButton_3, g.ColorButton_4 })
			b.gameObject.AddComponent<Image> ();
		// Health and speed bars get Images because the garage sets bar sprites on them.
		foreach (GameObject bar in g.healthBars.Concat (g.speedBars))
			bar.AddComponent<Image> ();
		// The select button's label is a child Text. Tests read it with
		// GetComponentInChildren(true), so it is found even when inactive.
		new GameObject ("Text").AddComponent<Text> ().transform.SetParent (g.SelectCurrentCar.transform, false);
		foreach (GameObject hidden in new[] { g.CarLockedPopUp, g.ColorSliderParent, g.NotEnoughCoinsSlider })
			hidden.SetActive (false);
		g.ColorSlider.maxValue = 5;
		// Three frames let the garage spawn its car and fill its texts before any assertion.
		StandIn.Frames (3);
		return g;
	}

	static string Shown (BaseGarage g) { return g.CurrentVisibleCar.GetComponent<Cars> ().carName; }
	static Cars ShownCar (BaseGarage g) { return g.CurrentVisibleCar.GetComponent<Cars> (); }

	// Browses on to the car at this garage number.
	static BaseGarage GarageAt (int index)
	{
		BaseGarage g = Garage ();
		for (int i = 0; i < index; i++)
			g._Next ();
		StandIn.Step ();
		return g;
	}

	[Theory]
	[InlineData (false, "SuzukiMaruti")]
	[InlineData (true, "SuzukiMarutiSX4")]
	public void GarageOpensOnTheCurrentCarOrThePopupsChoice (bool fromPopup, string car)
	{
		RALVENIXGameConstants.UnlockCar ("SuzukiMaruti");
		PlayerPrefs.SetString ("CurrentCar", "SuzukiMaruti");
		// With the blip set, the garage opens on the popup's car, number 5, and shows it as car
		// "6". Without the blip it opens on the current car, SuzukiMaruti, which is "2".
		RALVENIXGameConstants.CarUnlockBlip = fromPopup;
		RALVENIXGameConstants.CarUnlockPopUpNumber = 5;
		BaseGarage g = Garage ();
		Assert.Equal (car, Shown (g));
		Assert.Equal (fromPopup ? "6" : "2", g.CarNumber.text);
		// The current car's select button reads DRIVING; any other unlocked car reads DRIVE.
		Assert.Equal (fromPopup ? "DRIVE" : "DRIVING", g.SelectCurrentCar.GetComponentInChildren<Text> (true).text);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void NextAndPreviousBrowseTheCars ()
	{
		// Two steps on is Hyundai_Santro_Xing, the garage's third car at 150 kph.
		BaseGarage g = GarageAt (2);
		Assert.Equal ("Hyundai_Santro_Xing", Shown (g));
		Assert.Equal ("3", g.CarNumber.text);
		Assert.Equal ("150kph", g.CarSpeed.text);
		g._Previous ();
		StandIn.Step ();
		Assert.Equal ("SuzukiMaruti", Shown (g));
		// Browsing replaces the car, so only one car exists at a time.
		Assert.Single (Object.FindObjectsOfType<Cars> ());
		for (int i = 1; i < 16; i++)
			g._Next ();
		Assert.Equal ("Ferrari_Enzo", Shown (g));
		Assert.False (g.NextButton.interactable);
		Assert.True (g.PreviousButton.interactable);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ALockedCarShowsItsCoinIAPVideoOrLevelUnlock ()
	{
		Build<CarDynamicData> ();
		StandIn.Step ();
		// Car 2 is switched to a level unlock before the garage builds, so its buttons differ from
		// the car before it.
		CarDynamicData.carDynamicData.DynamicCars [2]._UnlockByLevel = true;
		CarDynamicData.carDynamicData.DynamicCars [2]._UnlockByLevelText = "CLEAR LEVEL 10";
		BaseGarage g = GarageAt (1);
		Assert.False (g.SelectCurrentCar.gameObject.activeSelf);
		// For a plain locked car, the coins, IAP and video buttons all show and the level-unlock
		// panel stays hidden.
		Assert.True (g.CarUnlockButtonsLayout.activeSelf && g.CoinsButton.gameObject.activeSelf && g.IAPButton.gameObject.activeSelf && g.UnlockByVideoButton.gameObject.activeSelf);
		Assert.False (g.unlockByLevel.activeSelf);
		Assert.Equal (("1000", "$0.99", "3 VIDEOS"), (g.CoinButtonText.text, g.IAPButtonText.text, g.UnlockByVideoText.text));
		g._Next ();
		Assert.True (g.unlockByLevel.activeSelf);
		Assert.Equal ("CLEAR LEVEL 10", g.unlockByLevelText.text);
		for (int i = 2; i < 14; i++)
			g._Next ();
		Assert.Equal ("Bmw_M6_GT3", Shown (g));
		// Further on, Bmw_M6_GT3 has no video option and costs 25000 coins.
		Assert.False (g.UnlockByVideoButton.gameObject.activeSelf);
		Assert.Equal ("25000", g.CoinButtonText.text);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void NextAndPreviousOntoALockedCarShowItsOwnStoredPrice ()
	{
		BaseGarage g = GarageAt (2);
		// Each locked car's IAP label is read from its own stored _IAP price. The two neighbours
		// get different prices so the label has to follow the car shown.
		PlayerPrefs.SetString (g.LocalGarageOrder [1]._CarName + "_IAP", "$1.49");
		PlayerPrefs.SetString (g.LocalGarageOrder [3]._CarName + "_IAP", "$2.49");
		g._Previous ();
		// The label is checked before any step: stepping sets it at once.
		Assert.Equal ("$1.49", g.IAPButtonText.text);
		StandIn.Step ();
		g._Next ();
		g._Next ();
		Assert.Equal ("$2.49", g.IAPButtonText.text);
	}

	[Theory]
	[InlineData (1500, true)]
	[InlineData (500, false)]
	public void BuyingWithCoinsUnlocksTheCarWhenTheBalanceCoversIt (int balance, bool bought)
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, balance);
		BaseGarage g = GarageAt (1);
		// The car costs 1000. From 1500 the balance drops to 500 and the car unlocks. From 500
		// nothing is taken, the balance stays 500, and the locked popup opens.
		g.CoinPurchaseButton ();
		StandIn.Run (0.5f);
		Assert.Equal (500, ScoreManager.GetCoinBalance ());
		Assert.Equal ("500", g.coinBalance.text);
		Assert.Equal (bought, P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
		Assert.Equal (bought, g.SelectCurrentCar.gameObject.activeSelf);
		Assert.Equal (!bought, g.CarLockedPopUp.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BuyingWithMoneyUnlocksNothingWhileBillingIsUnpaid ()
	{
		BaseGarage g = GarageAt (1);
		// The purchase request is recorded, but while the test billing is unpaid the car stays
		// locked and does not become the current car.
		g.IAPPurchaseButton ();
		StandIn.Run (0.5f);
		Assert.Equal (new[] { "com.ralnovan.dai.hm_hbk_006" }, IAP.purchaseRequests);
		Assert.False (P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
		Assert.NotEqual ("SuzukiMaruti", PlayerPrefs.GetString ("CurrentCar"));
		Assert.False (g.SelectCurrentCar.gameObject.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void WatchingVideosCountsDownToTheUnlock ()
	{
		BaseGarage g = GarageAt (1);
		g.WatchVideoToUnlockCar ();
		StandIn.Run (0.5f);
		// Each watched video lowers the count: 3, 2, then "1 VIDEO" in the singular. The third
		// video unlocks the car.
		Assert.Equal ("2 VIDEOS", g.UnlockByVideoText.text);
		g.WatchVideoToUnlockCar ();
		StandIn.Run (0.5f);
		Assert.Equal ("1 VIDEO", g.UnlockByVideoText.text);
		Assert.False (P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
		g.WatchVideoToUnlockCar ();
		StandIn.Run (0.5f);
		Assert.True (P31Prefs.getBool ("CarIsUnlock_SuzukiMaruti"));
		Assert.True (g.SelectCurrentCar.gameObject.activeSelf);
		// All three videos are shown under the Car_Unlock placement.
		Assert.Equal (Enumerable.Repeat ("Car_Unlock", 3), IronSource.rewardedVideoShows);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PaletteColoursAndTheColourUnlockedByVideo ()
	{
		BaseGarage g = Garage ();
		// Palette buttons take their colours from the first sorted catalogue car's data.
		Assert.Equal (CarDynamicData.carDynamicData.SortedDynamicCars [0]._PalleteColor_2, g.ColorButton_2.GetComponent<Image> ().color);
		Assert.True (g.VideoBlip_2.gameObject.activeSelf);
		// Colour 2 is behind a video: choosing it plays one Color_Unlock video, stores the unlock
		// under the car's catalogue name and hides the blip.
		g.ColorButton_MultipleColor_func (2);
		StandIn.Run (0.5f);
		Assert.Equal (new[] { "Color_Unlock" }, IronSource.rewardedVideoShows);
		Assert.True (P31Prefs.getBool ("Suzuki_Maruti_800_1986" + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
		Assert.Equal (2, ShownCar (g).currentColor);
		Assert.False (g.VideoBlip_2.gameObject.activeSelf);
		// Colour 0 is free: it is stored as the current colour and no second video is played.
		g.ColorButton_MultipleColor_func (0);
		Assert.Equal (0, PlayerPrefs.GetInt ("CurrentColorOf_Suzuki_Maruti_800_1986"));
		Assert.Single (IronSource.rewardedVideoShows);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void TheColourPickerIsBoughtWithCoinsOrVideos (bool byVideo)
	{
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 2000);
		BaseGarage g = Garage ();
		if (byVideo)
			for (int i = 0; i < RALVENIXGameConstants.ColorPickerUnlockVideosCount; i++) {
				Assert.False (g.ColorSliderParent.activeSelf);
				g.ColorButton_MultipleColor_func (4);
				StandIn.Run (0.5f);
			}
		else
			g.ColorSliderPurchaseButton ();
		Assert.True (RALVENIXGameConstants.IsColorPickerPurchased);
		Assert.True (g.ColorSliderParent.activeSelf);
		Assert.False (g.ColorButtonParent.activeSelf);
		// Coins buy the picker for 500, taking 2000 to 1500; the video route leaves the balance
		// alone.
		Assert.Equal (byVideo ? 2000 : 1500, ScoreManager.GetCoinBalance ());
		Assert.Equal (byVideo ? 5 : 0, IronSource.rewardedVideoShows.Count);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheSliderColourIsStoredPerCar ()
	{
		RALVENIXGameConstants.IsColorPickerPurchased = true;
		BaseGarage g = Garage ();
		g.ColorButton_MultipleColor_func (4);
		g.ColorSlider.value = 2.5f;
		// Slider 2.5 maps to red 0.5, green 0, blue 0.5. The slider value and the red and blue
		// codes are each stored under the car's name.
		g.ColorSliderValueChange ();
		Assert.Equal (2.5f, PlayerPrefs.GetFloat ("Suzuki_Maruti_800_1986ColoSliderVal"));
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("ColorCodeOf5thMat_red_Suzuki_Maruti_800_1986"));
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("ColorCodeOf5thMat_blue_Suzuki_Maruti_800_1986"));
		Assert.Equal (4, ShownCar (g).currentColor);
		Color c = ShownCar (g).myMaterials [4].color;
		Assert.Equal ((0.5f, 0f, 0.5f), (c.r, c.g, c.b));
		g._Next ();
		// The next car has no stored slider value and shows 0; going back restores 2.5 from its
		// prefs.
		Assert.Equal (0f, g.ColorSlider.value);
		g._Previous ();
		Assert.Equal (2.5f, g.ColorSlider.value);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false, GameMode.BASIC, "ChapterSelect")]
	[InlineData (true, GameMode.NIGHT, "LevelSelect_Night")]
	[InlineData (true, GameMode.MISSIONS, "LevelSelect_Missions")]
	public void SelectCarStoresTheCarAndGoesBackWhereThePlayerCameFrom (bool fromLevelSelect, GameMode mode, string scene)
	{
		RALVENIXGameConstants.UnlockCar ("SuzukiMaruti");
		RALVENIXGameConstants.GarageFromLevelSelect = fromLevelSelect;
		RALVENIXGameConstants.gameMode = mode;
		BaseGarage g = GarageAt (1);
		// Selecting stores the car as current. From level select the mode picks the level-select
		// scene; otherwise the scene is ChapterSelect. The flag is cleared after use.
		g.SelectCar ();
		StandIn.Step ();
		Assert.Equal ("SuzukiMaruti", PlayerPrefs.GetString ("CurrentCar"));
		Assert.Equal (scene, ActiveScene);
		Assert.False (RALVENIXGameConstants.GarageFromLevelSelect);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false, "ChapterSelect")]
	[InlineData (true, "LevelSelect")]
	public void BackGoesWhereThePlayerCameFrom (bool fromLevelEnd, string scene)
	{
		RALVENIXGameConstants.GarageFromLevelEnd = fromLevelEnd;
		RALVENIXGameConstants.gameMode = GameMode.BASIC;
		BaseGarage g = Garage ();
		// Back returns to LevelSelect when the garage was opened from a level end and to
		// ChapterSelect otherwise, and it sets the matching game state.
		g.BackToChapterSelectButton ();
		StandIn.Step ();
		Assert.Equal (scene, ActiveScene);
		Assert.Equal (fromLevelEnd ? GameStates.LEVEL_SELECT : GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
		Assert.False (RALVENIXGameConstants.GarageFromLevelEnd);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void TheStoreOpensOverTheGarage ()
	{
		BaseGarage g = Garage ();
		// The store loads additively, so the garage object must survive, as Unity's bool check on
		// g asserts.
		g.OpenStore ();
		StandIn.Step ();
		Assert.True (SceneManager.GetSceneByName ("Store").isLoaded);
		Assert.Equal (GameStates.STORE, RALVENIXGameConstants.gameState);
		Assert.True (g);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DealsOpenAndTheGarageReopensOnTheSameCar ()
	{
		// The garage remembers car index 3 when opening the deals. On the garage's next load,
		// Screen() must open on that car, and the flag is cleared.
		BaseGarage g = GarageAt (3);
		g.OpenDeals ();
		StandIn.Step ();
		Assert.Equal ("Deals", ActiveScene);
		Load ("Garage");
		g = Screen ();
		Assert.Equal ("HindustanAmbassador", Shown (g));
		Assert.False (BaseGarage.DealsFromGarage);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void TheComboUnlocksEveryCarOnlyWhenPaid (bool paid)
	{
		IAP.testPaid = paid;
		BaseGarage g = GarageAt (1);
		// The combo request is recorded in every case. Only when paid are all catalogue cars
		// unlocked and the combo button hidden.
		g.IAP_Combo ();
		StandIn.Run (0.5f);
		Assert.Equal (new[] { "com.ralnovan.dai.combo" }, IAP.purchaseRequests);
		Assert.Equal (paid, RALVENIXGameConstants.ComboPurchased);
		Assert.Equal (paid, CarDynamicData.carDynamicData.DynamicCars.All (c => P31Prefs.getBool ("CarIsUnlock_" + c._CarName)));
		Assert.Equal (paid, g.SelectCurrentCar.gameObject.activeSelf);
		Assert.Equal (!paid, g.ComboButton.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BackInTheGarageEachPlaceShowsItsCar ()
	{
		BaseGarage.DealsFromGarage = true;
		BaseGarage.CarNumberFromGarageToDeals = 5;
		BaseGarage g = Garage ();
		// PreInit uses the stored car number 5 when coming back from the deals, which shows
		// SuzukiMarutiSX4.
		g.PreInit ();
		StandIn.Step ();
		Assert.Equal ("SuzukiMarutiSX4", Shown (g));
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void APlayerWithProgressBeforeTheStartGetsTheColoursOfTheCarsTheyOwn (bool progress)
	{
		if (progress)
			ScoreManager.UpdateCoinBalance (100);
		RALVENIXGameConstants.UnlockCar ("SuzukiMaruti");
		Garage ();
		Assert.Equal (progress, P31Prefs.getBool ("SuzukiMaruti" + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "1"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void WithoutAFramingAssetTheCameraFramesTheCarByDefault ()
	{
		Garage ();
		StandIn.Run (10);
		// After ten seconds the camera settles at local z of about -11.95, checked to one decimal
		// place.
		Assert.Equal (-11.95f, Camera.main.transform.localPosition.z, 1);
	}
}

/*
 * Covers the smaller garage-side screens and objects: the deals car view and its colour tools, the
 * deals back button, the garage carousel, garage wall colours, random and parked car spawners,
 * purchase buttons and the drag turntable. Most tests build the scene's objects in code, run a few
 * frames and then assert on the visible cars, the active scene, static flags and stored prefs.
 * Every test also asserts that no exception was raised in the run. Static values such as
 * Deals.CarViewin3D or BaseGarage.DealsFromGarage are set before the objects wake, because those
 * objects read them at startup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GarageExtrasTests : GameTest
{
	/// <summary>
	/// Loads a car prefab by name from the CarsPrefab resources folder.
	/// </summary>
	static GameObject Prefab (string car) { return (GameObject)Resources.Load ("CarsPrefab/" + car); }
	/// <summary>
	/// Names of every Cars component now in the scene, which shows how many cars a screen keeps
	/// alive.
	/// </summary>
	static string[] CarsShown () { return Object.FindObjectsOfType<Cars> ().Select (c => c.carName).ToArray (); }

	// An object as the scene holds it: T on it with the inspector values set before it wakes.
	static T Make<T> (Action<T> inspector) where T : Component
	{
		// While the object is inactive, adding T does not wake it. The inspector callback can
		// therefore set fields that the wake-up code then reads on SetActive(true).
		GameObject go = new GameObject (typeof (T).Name);
		go.SetActive (false);
		T c = go.AddComponent<T> ();
		inspector (c);
		go.SetActive (true);
		return c;
	}

	static MouseOrbitImproved Turntable ()
	{
		Camera cam = Build<Camera> ();
		// The tag is what makes Camera.main return this camera; the car view and garage look up
		// the turntable through it.
		cam.tag = "MainCamera";
		MouseOrbitImproved o = cam.gameObject.AddComponent<MouseOrbitImproved> ();
		o.garageBaseObject = new GameObject ("GarageBase").transform;
		return o;
	}

	// The deals car view scene: the persistent services, the turntable camera and the screen with its bars and colour buttons.
	static DealsCarView CarView (string car)
	{
		// The car view reads which car to show from this static, so it must be set before the
		// screen is built.
		Deals.CarViewin3D = car;
		Build<CarDynamicData> ();
		Build<RALVENIXAdHelper> ();
		// One step lets the persistent services start before the screen that depends on them.
		StandIn.Step ();
		DealsCarView v = CarViewScreen ();
		// Three frames let the car spawn, parent under the turntable base and fill its bars.
		StandIn.Frames (3);
		return v;
	}

	static DealsCarView CarViewScreen ()
	{
		Turntable ();
		// The array lengths must be registered before Build, so the placeholder arrays get six
		// bars each.
		Placeholders.ArrayLengths ["DealsCarView.healthBars"] = Placeholders.ArrayLengths ["DealsCarView.speedBars"] = 6;
		DealsCarView v = Build<DealsCarView> ();
		// The screen writes colours and sprites into Image components, which the placeholders
		// lack.
		foreach (Selectable b in new Selectable[] { v.ColorButton_1, v.ColorButton_2, v.ColorButton_3, v.ColorButton_4 })
			b.gameObject.AddComponent<Image> ();
		foreach (GameObject bar in v.healthBars)
			bar.AddComponent<Image> ();
		// A top value of 5 lets slider values such as 1.5 map to the colours the tests check.
		v.DemoSlider.maxValue = 5;
		return v;
	}

	[Fact]
	public void DealsCarViewShowsTheDealsCarWithItsBarsSpeedAndPalette ()
	{
		DealsCarView v = CarView ("FordEcosport");
		Assert.Equal (new[] { "FordEcosport" }, CarsShown ());
		Assert.Same (Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject, v.CurrentVisibleCar.transform.parent);
		// A six-bar row with four lit and two unlit, as the test expects for this car's health.
		Assert.Equal (new[] { v.barON, v.barON, v.barON, v.barON, v.barOFF, v.barOFF }, v.healthBars.Select (b => b.GetComponent<Image> ().sprite));
		Assert.Equal ("180mph", v.CarSpeed.text);
		Color gold = v.ColorButton_3.GetComponent<Image> ().color;
		// The third palette colour of this car is gold: red 1, green 215/255, blue 0.
		Assert.Equal ((1f, 215 / 255f, 0f), (gold.r, gold.g, gold.b));
		Assert.True (v.ColorButtonParent.activeSelf && v.ColorSliderButton.gameObject.activeSelf);
		Assert.False (v.ColorSliderPurchase.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DealsCarViewTriesColoursAndTheSliderBeforeThePickerIsBought ()
	{
		DealsCarView v = CarView ("FordEcosport");
		Cars car = v.CurrentVisibleCar.GetComponent<Cars> ();
		// Colour 2 is applied at once and kept as a temporary pref per car, the
		// TempCurrentColorOf_ key.
		v.ColorButton_MultipleColor_func (2);
		Assert.Equal (2, car.currentColor);
		Assert.Equal (2, PlayerPrefs.GetInt ("TempCurrentColorOf_FordEcosport"));
		// Slot 4 is the free slider colour. Before the picker is bought it opens the purchase
		// panel in place of the palette.
		v.ColorButton_MultipleColor_func (4);
		Assert.True (v.ColorSliderPurchase.activeSelf);
		Assert.False (v.ColorButtonParent.activeSelf);
		v.DemoSlider.value = 1.5f;
		// Slider value 1.5 gives red 0, green 0.5, blue 0.5 on the fifth material.
		v.Demo_ColorSliderValueChange ();
		Color c = car.myMaterials [4].color;
		Assert.Equal ((4, 0f, 0.5f, 0.5f), (car.currentColor, c.r, c.g, c.b));
		// Closing the purchase panel goes back to the colour chosen before the trial, 2, and shows
		// the palette again.
		v.CloseSliderPurchaseButton ();
		Assert.Equal (2, car.currentColor);
		Assert.True (v.ColorButtonParent.activeSelf);
		Assert.False (v.ColorSliderPurchase.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DealsCarViewGoesBackToTheDeals ()
	{
		DealsCarView v = CarView ("Hummer_H3");
		v.BackToDeals ();
		StandIn.Step ();
		Assert.Equal ("Deals", ActiveScene);
		// Leaving for the deals scene removes the viewed car; no Cars component remains.
		Assert.Empty (CarsShown ());
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (true, "Garage", GameStates.GARAGE)]
	[InlineData (false, "ChapterSelect", GameStates.CHAPTER_SELECT)]
	public void BackFromTheDealsScreenGoesWhereItWasOpenedFrom (bool fromGarage, string scene, GameStates state)
	{
		// The static flag records where the deals screen was opened from. Back reads it to choose
		// both the scene and the game state.
		BaseGarage.DealsFromGarage = fromGarage;
		Load ("Deals");
		Deals d = Build<Deals> ();
		d.BackFromDeals ();
		StandIn.Step ();
		Assert.Equal (scene, ActiveScene);
		Assert.Equal (state, RALVENIXGameConstants.gameState);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageManagerCarouselKeepsOneCarAndStopsAtBothEnds ()
	{
		// The callback fills allCars and the position before the manager wakes and spawns its
		// first car.
		GarageManager m = Make<GarageManager> (g => {
			g.allCars = new[] { Prefab ("SuzukiMaruti"), Prefab ("FordEcosport"), Prefab ("Ferrari_Enzo") };
			g.transform.position = new Vector3 (1, 0, 2);
		});
		StandIn.Step ();
		Assert.Equal (new[] { "SuzukiMaruti" }, CarsShown ());
		// Previous on the first car does nothing, and the single shown car stays the same.
		m.PreviousCar ();
		StandIn.Step ();
		Assert.Equal (new[] { "SuzukiMaruti" }, CarsShown ());
		// Three Next calls from index 0 stop at the last car, index 2, without wrapping.
		for (int i = 0; i < 3; i++)
			m.NextCar ();
		StandIn.Step ();
		Assert.Equal (new[] { "Ferrari_Enzo" }, CarsShown ());
		m.PreviousCar ();
		StandIn.Step ();
		Assert.Equal (new[] { "FordEcosport" }, CarsShown ());
		// Each spawned car is placed at the manager's own position, here (1, 0, 2).
		Assert.Equal (new Vector3 (1, 0, 2), Object.FindObjectOfType<Cars> ().transform.position);
		Assert.Same (m, GarageManager.garage);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void GarageColorsPaintsTheFourGaragesAlikeAndFadesTheSoundIn ()
	{
		GarageColors gc = Build<GarageColors> ();
		GameObject[] garages = { gc.garage1, gc.garage2, gc.garage3, gc.garage4 };
		foreach (GameObject g in garages)
			g.AddComponent<MeshRenderer> ();
		AudioSource sound = gc.gameObject.AddComponent<AudioSource> ();
		// The volume starts at zero so the test can see the fade-in.
		sound.volume = 0;
		StandIn.Step ();
		// The index of garage1's material in its own array is the colour choice. The next
		// assertion requires that the other three garages use the same index in theirs.
		int i = Array.IndexOf (gc.garage1Colors, gc.garage1.GetComponent<Renderer> ().materials [0]);
		Assert.InRange (i, 0, gc.garage1Colors.Length - 1);
		Assert.Equal (new[] { gc.garage1Colors [i], gc.garage2Colors [i], gc.garage3Colors [i], gc.garage4Colors [i] }, garages.Select (g => g.GetComponent<Renderer> ().materials [0]));
		StandIn.Run (2);
		// After two seconds the volume is expected between 0.6 and 0.7.
		Assert.InRange (sound.volume, 0.6f, 0.7f);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void RandomizeCarsSpawnsEachOfItsCarsUnderTheGround ()
	{
		Transform ground = new GameObject ("Ground").transform;
		// A hundred spawners share one ground. Each must add exactly one car under it, so the
		// child count is 100.
		for (int n = 0; n < 100; n++)
			Make<RandomizeCars> (r => r.ground = ground);
		StandIn.Step ();
		Assert.Equal (100, ground.childCount);
		string[] names = ground.GetComponentsInChildren<Cars> ().Select (c => c.carName).Distinct ().ToArray ();
		// Across a hundred random picks the test expects all 15 car kinds of the spawner's list to
		// appear.
		Assert.Equal (15, names.Length);
		Assert.Contains ("SuzukiMarutiSX4", names);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ParkedCarsTakeARandomCarFromTheKeptContainer ()
	{
		// The first container stands for the one kept from an earlier scene. It is built and
		// filled before the level loads.
		ParkedCarsContainer kept = Build<ParkedCarsContainer> ();
		kept.allCars = new[] { Prefab ("TataSafari"), Prefab ("Jeep_Compass") };
		Load ("Level_1_1");
		// The level brings its own container. It must give way, leaving the kept one as instance
		// and the only container in the scene.
		Build<ParkedCarsContainer> ();
		GenerateRandomCars slot = Build<GenerateRandomCars> ();
		slot.transform.position = new Vector3 (5, 0, 5);
		GameObject placeholder = slot.myCar;
		StandIn.Step ();
		Assert.Same (kept, ParkedCarsContainer.instance);
		Assert.Single (Object.FindObjectsOfType<ParkedCarsContainer> ());
		// Unity's bool conversion is false for a destroyed object: the placeholder car must have
		// been removed.
		Assert.False (placeholder);
		Assert.Equal (1, slot.transform.childCount);
		Assert.Same (slot.transform, slot.myCar.transform.parent);
		Assert.Equal (new Vector3 (5, 0, 5), slot.myCar.transform.position);
		// The new car comes from the kept container's list, not from the level's own container.
		Assert.Contains (slot.myCar.GetComponent<Cars> ().carName, new[] { "TataSafari", "Jeep_Compass" });
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AnEmptyParkingSlotStaysEmpty ()
	{
		Build<ParkedCarsContainer> ().allCars = new[] { Prefab ("TataSafari") };
		// Made with no inspector values, the slot has no car to replace and must spawn nothing.
		GenerateRandomCars slot = Make<GenerateRandomCars> (g => { });
		StandIn.Step ();
		Assert.Equal (0, slot.transform.childCount);
		Assert.Empty (CarsShown ());
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (PurchaseButtons.allPurchasableCars.pinkLambo, true, false)]
	[InlineData (PurchaseButtons.allPurchasableCars.pinkLambo, false, true)]
	[InlineData (PurchaseButtons.allPurchasableCars.porsche, true, true)]
	public void OnlyThePinkLamboButtonHidesWhileRateUsIsOn (PurchaseButtons.allPurchasableCars type, bool rateUs, bool shown)
	{
		// Only the pink Lamborghini button reads this flag: it hides while rate-us is on, and the
		// porsche case stays shown either way.
		GameConstants.dynamic_rateus = rateUs;
		PurchaseButtons b = Make<PurchaseButtons> (p => p.myType = type);
		Assert.Equal (shown, b.gameObject.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Converts the base's Y angle from 0..360 to -180..180, so that 359 reads as -1 and small
	/// turns either way compare directly.
	/// </summary>
	static float Turn (MouseOrbitImproved o)
	{
		float y = o.garageBaseObject.localEulerAngles.y;
		return y > 180 ? y - 360 : y;
	}

	[Fact]
	public void TheTurntableFollowsADragAndCoastsOnRelease ()
	{
		MouseOrbitImproved o = Turntable ();
		o.canRotate = true;
		StandIn.Step ();
		// The first press only records where the drag starts; the base must not turn yet.
		StandIn.Mouse (new Vector3 (900, 600, 0), true);
		StandIn.Step ();
		Assert.Equal (0f, Turn (o), 3);
		StandIn.Mouse (new Vector3 (905, 600, 0), true);
		StandIn.Step ();
		// A drag of 5 pixels right: a swipe of 10, turned 6 degrees per unit per second for one frame; the base turns the other way.
		Assert.Equal (-10 * 6 * StandIn.FrameTime, Turn (o), 2);
		StandIn.Step ();
		Assert.Equal (-10 * 6 * StandIn.FrameTime, Turn (o), 2);
		StandIn.Mouse (new Vector3 (880, 600, 0), true);
		StandIn.Step ();
		// A swipe of 50 left is capped at 30.
		Assert.Equal (20 * 6 * StandIn.FrameTime, Turn (o), 2);
		StandIn.Mouse (new Vector3 (880, 600, 0), false);
		StandIn.Step ();
		float released = Turn (o);
		// After release the base keeps turning the same way, beyond the last dragged angle.
		Assert.True (released > 20 * 6 * StandIn.FrameTime);
		StandIn.Frames (10);
		// Ten more frames with the button up still add turn: the coast continues.
		Assert.True (Turn (o) > released);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (true, 100f)]
	[InlineData (false, 600f)]
	public void TheTurntableIgnoresDragsAtTheBottomOrWhenLocked (bool canRotate, float y)
	{
		MouseOrbitImproved o = Turntable ();
		o.canRotate = canRotate;
		StandIn.Step ();
		StandIn.Mouse (new Vector3 (900, y, 0), true);
		StandIn.Step ();
		StandIn.Mouse (new Vector3 (920, y, 0), true);
		StandIn.Frames (3);
		Assert.Equal (0f, Turn (o), 3);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ADealsCarButtonShowsItIn3DAndBackReopensTheDeals ()
	{
		Build<CarDynamicData> ();
		Build<RALVENIXAdHelper> ();
		Load ("Deals");
		// When the view scene loads, its screen is built in that same callback so it wakes with
		// the scene.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "DealsCarsView") CarViewScreen (); };
		// Opening a car in 3D loads the DealsCarsView scene with that car shown.
		Build<Deals> ().ViewCarIn3D ("Lamborghini");
		StandIn.Frames (3);
		Assert.Equal ("DealsCarsView", ActiveScene);
		Assert.Equal (new[] { "Lamborghini" }, CarsShown ());
		// _inst is the static handle of the live car view; going back through it returns to the
		// deals scene.
		DealsCarView._inst.BackToDeals ();
		StandIn.Step ();
		Assert.Equal ("Deals", ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}
}

/*
 * Runs the garage screen, which shows one car at a time out of a list of every car sorted by
 * garage number. The car's prefab is spawned at a spawn point and placed under the orbit camera's
 * base object, and the UI is filled with its stats, color swatches and unlock options. The static
 * Last_Current_Index on the shared game-constants class chooses the car: Start sets it, _Next and
 * _Previous move it, and each refresh path (PreInit, Init, _Next, _Previous) reads
 * LocalGarageOrder at that index. Unlocking by coins, in-app purchase or rewarded video updates
 * saved state, then ReInit rebuilds the list and calls Init to redraw. Leaving loads a level,
 * level-select, chapter-select, store or deals scene, chosen by flags that record where the player
 * came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Garage MonoBehaviour whose public fields are wired in the Inspector. A car counts as unlocked
/// when the P31Prefs bool "CarIsUnlock_" plus its name is true. The shared static index, not this
/// object, remembers which car is shown, so the position survives leaving and re-entering the
/// scene.
/// </summary>
public class BaseGarage : MonoBehaviour
{

	/// <summary>
	/// Every spawn forces this point's y to 1.5 before instantiating, keeping its x, z and
	/// rotation, so each car appears at the same height whatever the point held before.
	/// </summary>
	public Transform carSpawnPoint;
	public Text CarSpeed;
	public Text CarHealth;
	public GameObject ColorButtonParent;
	public GameObject ColorSliderParent;
	public GameObject ColorSliderPurchase;
	public Button ColorButton_1;
	public Button ColorButton_2;
	public Button ColorButton_3;
	public Button ColorButton_4;
	public Button ColorSliderButton;
	/// <summary>
	/// The first three blips are shown while the matching per-car color unlock key is false; the
	/// fourth is shown while the color picker is not yet purchased.
	/// </summary>
	public Image VideoBlip_1;
	public Image VideoBlip_2;
	public Image VideoBlip_3;
	public Image VideoBlip_4;
	/// <summary>
	/// Shows how many picker videos remain: the required count minus the watched count, e.g. 3
	/// required and 1 watched shows "2".
	/// </summary>
	public Text VideoBlip_4_Value;
	/// <summary>
	/// Written by ColorSliderValueChange, which sets only r, g and b, so alpha keeps whatever value
	/// the Inspector gave it.
	/// </summary>
	public Color ColorFromSlider;
	public Slider ColorSlider;
	/// <summary>
	/// Demo counterpart of ColorFromSlider; it is applied to the car but never saved to
	/// PlayerPrefs.
	/// </summary>
	public Color DemoColorFromSlider;
	public Slider DemoSlider;
	public GameObject CarUnlockButtonsLayout;
	public Button IAPButton;
	public Button CoinsButton;
	public Button UnlockByVideoButton;
	public Text IAPButtonText;
	public Text CoinButtonText;
	public Text UnlockByVideoText;
	public Button SelectCurrentCar;
	public Button PoliceCarPackButton;
	public GameObject unlockByLevel;
	public Text unlockByLevelText;
	public Button NextButton;
	public Button PreviousButton;

	/// <summary>
	/// Every entry of DynamicCars, sorted by _CarNumbInGarage and indexed by Last_Current_Index. It
	/// is rebuilt from scratch by _PreInitializing, Reiterate_Cars and ReInit, so any change made
	/// to it directly is lost at the next rebuild.
	/// </summary>
	public List<_DynamicCarProperties> LocalGarageOrder = new List<_DynamicCarProperties> ();
	private CarTypeData carTypeData;
	private CarData _cardata;
	/// <summary>
	/// Set to the DynamicCars length after the first frame of _PreInitializing; ReInit and
	/// Reiterate_Cars mark unlocks only for the first CurrentListSize entries.
	/// </summary>
	private int CurrentListSize;
	/// <summary>
	/// Also set to the car count in _PreInitializing; Reiterate_Cars lowers it each time it starts
	/// itself again.
	/// </summary>
	private int counter;
	public Text coinBalance;
	/// <summary>
	/// Needs at least six entries: Init, PreInit, _Next and _Previous light bars 0 to 5 according
	/// to the car's _Health.
	/// </summary>
	public GameObject[] healthBars;
	public GameObject[] speedBars;
	public Sprite barON;
	public Sprite barOFF;
	public GameObject CarLockedPopUp;
	public Text CarNumber;
	/// <summary>
	/// One-based car number for display, recomputed every frame in Update from the zero-based
	/// index.
	/// </summary>
	private int carnumb;

	/// <summary>
	/// WhiteSelected marks the drive button when the shown car is the saved current car;
	/// YellowUnselected is used otherwise.
	/// </summary>
	public Sprite WhiteSelected;
	public Sprite YellowUnselected;

	public GameObject OrText;
	public GameObject NotEnoughCoinsSlider;
	public Text ComboPrice;
	public Text ColorSliderDynamic;

	public GameObject ComboButton;

	/// <summary>
	/// The car instance currently on display; it is destroyed and replaced on every car change or
	/// refresh that respawns.
	/// </summary>
	[HideInInspector]
	public GameObject CurrentVisibleCar;
	/// <summary>
	/// Points to the first garage that woke; later instances leave it unchanged.
	/// </summary>
	public static BaseGarage _inst;

	public GameObject dealsButton;
	/// <summary>
	/// Recomputed in Update from the shown car's _CarType string; SetCamera uses its name to load
	/// camera settings.
	/// </summary>
	public vehicleType currentVehicleType = vehicleType.CAR;
	/// <summary>
	/// Member names must match both the _CarType strings compared in Update and the CarTypeData
	/// asset names, because SetCamera loads "CarTypeData/" plus ToString() of this value.
	/// </summary>
	public enum vehicleType
	{
		CAR = 0,
		SUV = 1,
		NEW_CAR = 2,
		NEW_SUV = 3
	}

	/// <summary>
	/// Static so it survives loading the Deals scene; Start checks it on return to restore the car
	/// that was shown before leaving.
	/// </summary>
	public static bool DealsFromGarage = false;
	/// <summary>
	/// Index saved by OpenDeals and OpenPoliceCarPack, restored into Last_Current_Index by Start
	/// when DealsFromGarage is set.
	/// </summary>
	public static int CarNumberFromGarageToDeals;
	/// <summary>
	/// Swatch number chosen in WatchVideoToUnlockColor and read later by UnlockCarColor after the
	/// video finishes.
	/// </summary>
	private int videounlockcolorno;
	private Cars TempCarForColorPallete;

	void Awake ()
	{
		// Keeps the first instance only; a second garage object does not replace it.
		if (_inst == null) {
			_inst = this;
		}
		// Restores normal time in case the previous scene paused it; ReInit waits with
		// WaitForSeconds, which runs on scaled time and would never resume at a time scale of 0.
		Time.timeScale = 1;
		_cardata = Resources.Load<CarData> ("CarData/CarData");
	}

	private void OnEnable ()
	{
		// Logged on every enable, so toggling the object logs another screen view.
		GAHelper.LogFirebaseEvent ("screen", "shown", "garage");
	}

	public void Start ()
	{
		//First time launch of garage gets logged
		if (!PlayerPrefs.HasKey ("ftue_open_garage")) {
			PlayerPrefs.SetInt ("ftue_open_garage", 1);
			GAHelper.LogFirebaseEvent ("ftue_open_garage", "tap", "tap");
		}
		// Initial balance text; Update rewrites it every frame afterwards.
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
		ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;

		//Car number while coming from deals to garage
		if (DealsFromGarage == true) {
			DealsFromGarage = false;
			RALVENIXGameConstants.Last_Current_Index = CarNumberFromGarageToDeals;
		}
		//Current car while launching garage
		else if (PlayerPrefs.HasKey ("CurrentCar") && RALVENIXGameConstants.CarUnlockBlip == false) {
			// Scans every car by name; if several match, the last one wins, and if none match,
			// Last_Current_Index keeps whatever value it already had.
			for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
				if (PlayerPrefs.GetString ("CurrentCar") == CarDynamicData.carDynamicData.DynamicCars[i]._CarName) {
					RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.DynamicCars[i]._CarNumbInGarage;
				}
			}
		} else if (PlayerPrefs.HasKey ("CurrentCar") && RALVENIXGameConstants.CarUnlockBlip == true) {
			// The blip flag is cleared after use, so the popup's car is shown only on the first
			// garage open after it.
			RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber;
			RALVENIXGameConstants.CarUnlockBlip = false;
		} else {
			// Reached when no current car is saved, whatever the blip flag says.
			RALVENIXGameConstants.Last_Current_Index = 0;
		}

		GAHelper.LogEvent ("Select Car/Garage", "Tapped");
		if (CarUnlockButtonsLayout != null) {
			CarUnlockButtonsLayout.SetActive (false);
		}
		// Both color unlock passes run before _PreInitializing, so when Init later reads the color
		// unlock keys for the video blips, it sees the keys these passes set.
		CarColorCheckUpdateScenario ();

		CheckForColorUnlockCars ();
		// A coroutine runs synchronously up to its first yield, so LocalGarageOrder is already
		// filled and sorted when the next line indexes it.
		StartCoroutine (_PreInitializing ());
		// Restores this car's saved slider position, defaulting to 0 (pure red in the slider
		// mapping). Assigning a changed value fires the slider's change event, but
		// ColorSliderValueChange ignores it while the slider panel is hidden.
		ColorSlider.value = PlayerPrefs.GetFloat (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
		ColorSliderDynamic.text = RALVENIXGameConstants.colorsliderunlock_coins.ToString ();
		// The combo offer is hidden once the combo pack is owned and shown in every other case.
		if (RALVENIXGameConstants.ComboPurchased) {
			ComboButton.SetActive (false);
		} else {
			ComboButton.SetActive (true);
		}
	}

	// When game updated show all cars with unlock color palette - update

	public void CheckForColorUnlockCars ()
	{
		// Runs on every Start. When the constants flag equals 1, it unlocks the palette of every
		// car whose unlock key is set; any other flag value does nothing.
		Debug.Log ("mylog ---> unlock color for unlocked cars? : " + RALVENIXGameConstants.isUnlockingCarUnlockColors);
		if (RALVENIXGameConstants.isUnlockingCarUnlockColors == 1) {
			for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
				// Walks SortedDynamicCars, so every car in that list is checked, not just the one
				// on display.
				if (P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName)) {
					Debug.Log ("mylog ---> unlock color for : " + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
					RALVENIXGameConstants.UnlockCarColors (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
				}
			}
		}
	}

	public void CarColorCheckUpdateScenario ()
	{
		// A one-time pass for players not marked as new users: it unlocks the palettes of cars
		// they already own.
		if (!RALVENIXGameConstants.isNewUser) {
			Debug.Log ("mylog --> unlocking car colors update scenario");
			if (PlayerPrefs.GetInt ("CarColor_UpdatedTo1_6", 0) == 0) {
				for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
					if (P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName)) {
						Debug.Log ("mylog ---> (update scenario) unlock color for : " + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
						RALVENIXGameConstants.UnlockCarColors (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
					}
				}
				// Saved at once, so a crash later in this launch does not repeat the pass.
				PlayerPrefs.SetInt ("CarColor_UpdatedTo1_6", 1);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Load back to garage pre init
	/// </summary>
	public void PreInit ()
	{
		//Clean up
		DestroyImmediate (CurrentVisibleCar);
		// The coroutine rebuilds LocalGarageOrder before its first yield, so the spawn below uses
		// the fresh list. After the frame ends, it destroys CurrentVisibleCar (the car spawned
		// here) and spawns the car again.
		StartCoroutine (_PreInitializing ());
		// Forces spawn height 1.5 while keeping x and z.
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		//Spawn car
		CurrentVisibleCar = Instantiate (Resources.Load ("CarsPrefab/" + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		// Makes the car a child of garageBaseObject on the main camera's MouseOrbitImproved
		// component, so the car follows that object's transform.
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;
		//Assign current vehicle type
		currentVehicleType = vehicleType.CAR;
		//Visibility of buttons if unlocked
		Debug.Log ("mylog ---> Set buttons visibility from - PreInit ()");
		// For an unlocked car, only the drive button shows and the unlock is applied again for its
		// name. For a locked car, each unlock button follows its own flag, so several can show at
		// once.
		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			SelectCurrentCar.gameObject.SetActive (true);
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			UnlockByVideoButton.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CarUnlockButtonsLayout.SetActive (false);
			RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		} else {
			SelectCurrentCar.gameObject.SetActive (false);
			CoinsButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin);
			IAPButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP);
			UnlockByVideoButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByVideo);
			unlockByLevel.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel);
			CarUnlockButtonsLayout.SetActive (true);
			//Coin
			CoinButtonText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString ();
			//IAP
			string v_IAPValue = FindObjectOfType<Cars> ().carName + "_IAP";
			// The price label reads a PlayerPrefs string keyed by the on-screen Cars component's
			// carName plus "_IAP" and falls back to the data's _IAPValue when that key is absent.
			string d_IAPValue = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAPValue;
			IAPButtonText.text = PlayerPrefs.GetString (v_IAPValue, d_IAPValue);
			//Video
			int v_VideosCount = PlayerPrefs.GetInt (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "_NoAdsWatched", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._VideoCountValue);
			// The count is the number of videos still to watch, defaulting to the car's full
			// _VideoCountValue. Only values above 1 take the plural, so 2 shows "2 VIDEOS" while 1
			// and 0 show "1 VIDEO" and "0 VIDEO".
			UnlockByVideoText.text = v_VideosCount > 1 ? v_VideosCount.ToString () + " VIDEOS" : v_VideosCount.ToString () + " VIDEO";
			//Level
			unlockByLevelText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
		}
		//Car details
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count) {
			// Lights bars below _Health: a health of 4 turns on bars 0 to 3 and turns off bars 4
			// and 5, and a health of 6 or more lights all six.
			for (int i = 0; i < 6; i++) {
				if (i < LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Health) {
					healthBars [i].GetComponent<Image> ().sprite = barON;
				} else {
					healthBars [i].GetComponent<Image> ().sprite = barOFF;
				}
			}
			CarSpeed.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Speed.ToString () + "kph";
			// The four swatch buttons take their tint from the car's palette entries 1 to 4.
			ColorButton_1.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
			ColorButton_2.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
			ColorButton_3.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
			ColorButton_4.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
			_DynamicCarProperties cp = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
			// The swatch keys are car name plus the color-unlock key plus "1", "2" or "3";
			// ColorButton_MultipleColor_func and UnlockCarColor use the same keys, so a blip hides
			// once its swatch is unlocked.
			VideoBlip_1.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "1"));
			VideoBlip_2.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
			VideoBlip_3.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "3"));
			VideoBlip_4.gameObject.SetActive (!RALVENIXGameConstants.IsColorPickerPurchased);
			// The remaining picker videos are shared by all cars, since both counters live on the
			// constants class rather than per car.
			VideoBlip_4_Value.text = (RALVENIXGameConstants.ColorPickerUnlockVideosCount - RALVENIXGameConstants.ColorPickerVideosWatchedCount).ToString ();
		}
		//Next and previous enabling
		if (RALVENIXGameConstants.Last_Current_Index == 0) {
			// At index 0, Previous is disabled; for any index above 0 only Next is enabled, and
			// Previous keeps its earlier state.
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		} else if (RALVENIXGameConstants.Last_Current_Index > 0) {
			NextButton.interactable = true;
		} else {
			PreviousButton.interactable = true;
		}

		// Restores this car's saved slider position, defaulting to 0.
		ColorSlider.value = PlayerPrefs.GetFloat (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
	}

	private IEnumerator _PreInitializing ()
	{
		// The list is rebuilt from the data rather than patched, so flags changed on DynamicCars
		// show up in it.
		LocalGarageOrder.Clear ();
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			LocalGarageOrder.Add (CarDynamicData.carDynamicData.DynamicCars [i]);
		}
		// OrderBy is stable, so cars sharing a garage number keep their DynamicCars order.
		LocalGarageOrder = LocalGarageOrder.OrderBy (x => x._CarNumbInGarage).ToList ();

		//Car listsize += unlocked car listsize
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			// Marks only the first unlocked car found, then hands the full pass over all cars to
			// Reiterate_Cars.
			if (P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars [i]._CarName)) {
				CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
				StartCoroutine (Reiterate_Cars ());
				break;
			}
		}

		// Waiting until the end of the frame lets Reiterate_Cars run its own first pass before
		// CurrentListSize and Init below.
		yield return new WaitForEndOfFrame ();
		CurrentListSize = CarDynamicData.carDynamicData.DynamicCars.Length;
		counter = CurrentListSize;
		// Init runs before the spawn below, which is why Init checks for a Cars component before
		// it reads the IAP price.
		Init ();

		// Destroy is deferred to the end of the frame, unlike the DestroyImmediate used by _Next,
		// _Previous and PreInit.
		Destroy (CurrentVisibleCar);

		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		//Car to spawn
		CurrentVisibleCar = Instantiate (Resources.Load ("CarsPrefab/" + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;
		// The analytics car number is one-based: index 0 is logged as car 1.
		GAHelper.LogFirebaseEvent ("car_view", "car_name", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter);
		yield return new WaitForEndOfFrame ();
	}

	private IEnumerator Reiterate_Cars ()
	{
		// Marks every unlocked car among the first CurrentListSize entries, clearing its coin and
		// IAP unlock options, then rebuilds and re-sorts the list.
		LocalGarageOrder.Clear ();
		for (int i = 0; i < CurrentListSize; i++) {
			if (P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars [i]._CarName)) {
				CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
			}
		}

		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			LocalGarageOrder.Add (CarDynamicData.carDynamicData.DynamicCars [i]);
		}
		LocalGarageOrder = LocalGarageOrder.OrderBy (x => x._CarNumbInGarage).ToList ();
		yield return new WaitForEndOfFrame ();

		// Starts itself again while counter is not negative, lowering counter each time, then
		// redraws through Init.
		if (counter >= 0) {
			StartCoroutine (Reiterate_Cars ());
			counter--;
		}
		Init ();
	}

	private void LoadCarTypeData (string CarTyp)
	{
		// The asset path is built from the type name, e.g. SUV loads "CarTypeData/SUV". When no
		// asset exists, a fresh instance is created and initialized so the camera still has a
		// target.
		string _currCarTypeName = "CarTypeData/" + CarTyp;
		carTypeData = Resources.Load<CarTypeData> (_currCarTypeName);
		if (carTypeData == null) {
			carTypeData = ScriptableObject.CreateInstance<CarTypeData> ();
			carTypeData.Init ();
		}
	}

	void SetCamera ()
	{
		// Called every frame from Update, so the settings asset is loaded through Resources on
		// each frame.
		Transform _camTransform = Camera.main.transform;
		LoadCarTypeData (currentVehicleType.ToString ());

		// The interpolation factor is the frame time, so each frame closes that fraction of the
		// remaining gap: at 60 fps, about 1.7% of the distance to _camTargetPositon per frame,
		// which gives a smooth ease toward the target.
		_camTransform.localPosition = Vector3.Lerp (_camTransform.localPosition, carTypeData._camTargetPositon, 1 * Time.deltaTime);
	}

	public IEnumerator ReInit ()
	{
		// Called after each purchase or video reward. It marks unlocked cars from their saved
		// keys, rebuilds the sorted list, waits 0.25 seconds of scaled time, then redraws.
		LocalGarageOrder.Clear ();
		for (int i = 0; i < CurrentListSize; i++) {
			if (P31Prefs.getBool ("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars [i]._CarName)) {
				CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
			}
		}

		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			LocalGarageOrder.Add (CarDynamicData.carDynamicData.DynamicCars [i]);
		}
		LocalGarageOrder = LocalGarageOrder.OrderBy (x => x._CarNumbInGarage).ToList ();
		yield return new WaitForSeconds (0.25f);

		Init ();
	}

	/// <summary>
	/// Redraws every UI element for the car at the current index without respawning it; the caller
	/// must have filled LocalGarageOrder first.
	/// </summary>
	void Init ()
	{
		//Disabling police car
		PoliceCarPackButton.gameObject.SetActive (false);

		//Visibility of buttons if car unlocked
		Debug.Log ("mylog ---> Set buttons visibility from - Init ()");

		// Same button logic as PreInit: an unlocked car shows only the drive button, and a locked
		// car shows each unlock option whose flag is set.
		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			SelectCurrentCar.gameObject.SetActive (true);
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			UnlockByVideoButton.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CarUnlockButtonsLayout.SetActive (false);
			RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		} else {
			SelectCurrentCar.gameObject.SetActive (false);
			CoinsButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin);
			IAPButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP);
			UnlockByVideoButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByVideo);
			unlockByLevel.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel);
			CarUnlockButtonsLayout.SetActive (true);
			//Coin
			CoinButtonText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString ();
			//IAP
			if (FindObjectOfType<Cars> () != null) {
				// Guarded because Init can run before any car is spawned (see _PreInitializing);
				// without a Cars component the price label keeps its previous text.
				string v_IAPValue = FindObjectOfType<Cars> ().carName + "_IAP";
				string d_IAPValue = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAPValue;
				IAPButtonText.text = PlayerPrefs.GetString (v_IAPValue, d_IAPValue);
			}
			//Video
			int v_VideosCount = PlayerPrefs.GetInt (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "_NoAdsWatched", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._VideoCountValue);
			UnlockByVideoText.text = v_VideosCount > 1 ? v_VideosCount.ToString () + " VIDEOS" : v_VideosCount.ToString () + " VIDEO";
			//Level
			unlockByLevelText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
		}
		//Car details
		for (int i = 0; i < 6; i++) {
			// Lights bars 0 to _Health-1 out of six.
			if (i < LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Health) {
				healthBars [i].GetComponent<Image> ().sprite = barON;
			} else {
				healthBars [i].GetComponent<Image> ().sprite = barOFF;
			}
		}
		CarSpeed.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Speed.ToString () + "kph";
		ColorButton_1.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
		ColorButton_2.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
		ColorButton_3.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
		ColorButton_4.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
		// A car's first three swatches show a video blip until their per-car unlock key is true.
		_DynamicCarProperties carprop = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		VideoBlip_1.gameObject.SetActive (!P31Prefs.getBool (carprop._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "1"));
		VideoBlip_2.gameObject.SetActive (!P31Prefs.getBool (carprop._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
		VideoBlip_3.gameObject.SetActive (!P31Prefs.getBool (carprop._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "3"));
		// Blip 4 depends only on the global picker purchase, not on the car.
		VideoBlip_4.gameObject.SetActive (!RALVENIXGameConstants.IsColorPickerPurchased);
		VideoBlip_4_Value.text = (RALVENIXGameConstants.ColorPickerUnlockVideosCount - RALVENIXGameConstants.ColorPickerVideosWatchedCount).ToString ();

		//Next and previous button interaction
		if (RALVENIXGameConstants.Last_Current_Index == 0) {
			// Handles both ends: index 0 disables Previous, and the last index or beyond disables
			// Next. An index in the middle leaves both buttons as they were.
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		} else if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1) {
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		} else if (RALVENIXGameConstants.Last_Current_Index == 0) {
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
	}

	/// <summary>
	/// Refreshes every frame: the drive label, car number, coin balance, vehicle type and camera
	/// position.
	/// </summary>
	void Update ()
	{
		//Driving text
		if (PlayerPrefs.GetString ("CurrentCar") == LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName
			&& LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked && RALVENIXGameConstants.comingFromCarUnlockPopUp == false) {
			// "DRIVING" needs three things: the shown car is the saved current car, it is
			// unlocked, and the garage was not opened from the car unlock popup.
			SelectCurrentCar.GetComponentInChildren<Text> ().text = "DRIVING";

			SelectCurrentCar.GetComponent<Image> ().sprite = WhiteSelected;
		} else {
			// Passing true also finds the label when it sits on an inactive child.
			SelectCurrentCar.GetComponentInChildren<Text> (true).text = "DRIVE";
			SelectCurrentCar.GetComponent<Image> ().sprite = YellowUnselected;
		}
		//Car number
		carnumb = RALVENIXGameConstants.Last_Current_Index + 1;
		// Shows index plus one, e.g. index 0 shows "1".
		CarNumber.text = carnumb.ToString ();
		//Balance update
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
		//Camera update
		if (CurrentVisibleCar != null) {
			// Finds the shown car by name and maps its _CarType string to the enum; a type string
			// matching none of the four leaves the previous value in place.
			for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {	
				if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName == LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName) {	
					if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarType == "CAR") {	
						currentVehicleType = vehicleType.CAR;
					} else if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarType == "SUV") {	
						currentVehicleType = vehicleType.SUV;
					} else if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarType == "NEW_CAR") {	
						currentVehicleType = vehicleType.NEW_CAR;
					} else if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarType == "NEW_SUV") {	
						currentVehicleType = vehicleType.NEW_SUV;
					}
				}
			}
		}
		// Runs even when no car is spawned, using whatever vehicle type was set last.
		SetCamera ();
		//Update second - check towards the main menu glitching 
		if (TempCarForColorPallete == null) {
			// Caches the first Cars component found once one exists.
			if (FindObjectOfType<Cars> () != null) {
				TempCarForColorPallete = FindObjectOfType<Cars> ();
			}
		}
	}

	/// <summary>
	/// Changing next car button
	/// </summary>
	public void _Next ()
	{
		// The index moves first, so every later line in this method refers to the new car.
		RALVENIXGameConstants.Last_Current_Index++;
		GAHelper.LogEvent ("View Car " + RALVENIXGameConstants.Last_Current_Index + " : Car Name " + CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.Last_Current_Index]._CarName, "Tapped");

		PoliceCarPackButton.gameObject.SetActive (false);

		// DestroyImmediate removes the old car at once, so FindObjectOfType<Cars> calls later in
		// this method find only the newly spawned car.
		DestroyImmediate (CurrentVisibleCar);
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);

		CurrentVisibleCar = Instantiate (Resources.Load ("CarsPrefab/" + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;

		// Refreshes buttons, stats, swatches and blips only while the new index is inside the
		// list.
		if (RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count) {
			Debug.Log ("mylog ---> Set buttons visibility from - _Next ()");
			GAHelper.LogFirebaseEvent ("car_view", "car_name", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter);
			if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
				SelectCurrentCar.gameObject.SetActive (true);
				CoinsButton.gameObject.SetActive (false);
				IAPButton.gameObject.SetActive (false);
				UnlockByVideoButton.gameObject.SetActive (false);
				unlockByLevel.gameObject.SetActive (false);
				CarUnlockButtonsLayout.SetActive (false);
				RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			} else {
				SelectCurrentCar.gameObject.SetActive (false);
				CoinsButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin);
				IAPButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP);
				UnlockByVideoButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByVideo);
				unlockByLevel.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel);
				CarUnlockButtonsLayout.SetActive (true);
				//Coin
				CoinButtonText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString ();
				//IAP
				string v_IAPValue = FindObjectOfType<Cars> ().carName + "_IAP";
				// As in PreInit, the price comes from the PlayerPrefs key carName plus "_IAP",
				// falling back to the data's _IAPValue.
				string d_IAPValue = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAPValue;
				IAPButtonText.text = PlayerPrefs.GetString (v_IAPValue, d_IAPValue);
				//Video
				int v_VideosCount = PlayerPrefs.GetInt (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "_NoAdsWatched", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._VideoCountValue);
				UnlockByVideoText.text = v_VideosCount > 1 ? v_VideosCount.ToString () + " VIDEOS" : v_VideosCount.ToString () + " VIDEO";
				//Level
				unlockByLevelText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
			}
			for (int i = 0; i < 6; i++) {
				if (i < LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Health) {
					healthBars [i].GetComponent<Image> ().sprite = barON;
				} else {
					healthBars [i].GetComponent<Image> ().sprite = barOFF;
				}
			}
			CarSpeed.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Speed.ToString () + "kph";
			ColorButton_1.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
			ColorButton_2.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
			ColorButton_3.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
			ColorButton_4.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
			_DynamicCarProperties cp = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
			VideoBlip_1.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "1"));
			VideoBlip_2.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
			VideoBlip_3.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "3"));
			VideoBlip_4.gameObject.SetActive (!RALVENIXGameConstants.IsColorPickerPurchased);
			VideoBlip_4_Value.text = (RALVENIXGameConstants.ColorPickerUnlockVideosCount - RALVENIXGameConstants.ColorPickerVideosWatchedCount).ToString ();
		}

		//Next - previous buttons 

		if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1) {
			// Reaching the last index disables Next; any index above 0 enables Previous; index 0
			// enables Next.
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		} else if (RALVENIXGameConstants.Last_Current_Index > 0) {
			PreviousButton.interactable = true;
		} else {
			NextButton.interactable = true;
		}

		// Loads the new car's own saved slider position, default 0.
		ColorSlider.value = PlayerPrefs.GetFloat (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
	}

	/// <summary>
	/// Changing previous car button
	/// </summary>
	public void _Previous ()
	{
		// Decrements first, so the log and the spawn below both use the new index.
		RALVENIXGameConstants.Last_Current_Index--;
		GAHelper.LogEvent ("View Car " + RALVENIXGameConstants.Last_Current_Index + " : Car Name " + CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.Last_Current_Index]._CarName, "Tapped");
		//Cleanup
		PoliceCarPackButton.gameObject.SetActive (false);
		// DestroyImmediate, as in _Next, ensures the FindObjectOfType<Cars> price lookup below
		// sees only the new car.
		DestroyImmediate (CurrentVisibleCar);
		//Spawn car
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		CurrentVisibleCar = Instantiate (Resources.Load ("CarsPrefab/" + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;
		//Visibility of buttons if car locked or unlocked
		currentVehicleType = vehicleType.CAR;
		
		// The vehicle type was reset to CAR above; Update replaces it with the real type from
		// _CarType on the next frame.
		Debug.Log ("mylog ---> Set buttons visibility from - _Previous ()");

		//Analytics
		GAHelper.LogFirebaseEvent ("car_view", "car_name", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter);

		//Visibility of buttons if unlocked
		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			SelectCurrentCar.gameObject.SetActive (true);
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			UnlockByVideoButton.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CarUnlockButtonsLayout.SetActive (false);
			RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		} else {
			SelectCurrentCar.gameObject.SetActive (false);
			CoinsButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin);
			IAPButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP);
			UnlockByVideoButton.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByVideo);
			unlockByLevel.gameObject.SetActive (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel);
			CarUnlockButtonsLayout.SetActive (true);
			//Coin
			CoinButtonText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString ();
			//IAP
			string v_IAPValue = FindObjectOfType<Cars> ().carName + "_IAP";
			string d_IAPValue = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAPValue;
			IAPButtonText.text = PlayerPrefs.GetString (v_IAPValue, d_IAPValue);
			//Video
			int v_VideosCount = PlayerPrefs.GetInt (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "_NoAdsWatched", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._VideoCountValue);
			UnlockByVideoText.text = v_VideosCount > 1 ? v_VideosCount.ToString () + " VIDEOS" : v_VideosCount.ToString () + " VIDEO";
			//Level
			unlockByLevelText.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
		}
		//Car details
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count) {
			for (int i = 0; i < 6; i++) {
				if (i < LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Health) {
					healthBars [i].GetComponent<Image> ().sprite = barON;
				} else {
					healthBars [i].GetComponent<Image> ().sprite = barOFF;
				}
			}
			CarSpeed.text = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._Speed.ToString () + "kph";
			ColorButton_1.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
			ColorButton_2.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
			ColorButton_3.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
			ColorButton_4.GetComponent<Image> ().color = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
			_DynamicCarProperties cp = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
			VideoBlip_1.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "1"));
			VideoBlip_2.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "2"));
			VideoBlip_3.gameObject.SetActive (!P31Prefs.getBool (cp._CarName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + "3"));
			VideoBlip_4.gameObject.SetActive (!RALVENIXGameConstants.IsColorPickerPurchased);
			VideoBlip_4_Value.text = (RALVENIXGameConstants.ColorPickerUnlockVideosCount - RALVENIXGameConstants.ColorPickerVideosWatchedCount).ToString ();
		}

		if (RALVENIXGameConstants.Last_Current_Index == 0) {
			// Index 0 disables Previous; above 0 only Next is enabled.
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		} else if (RALVENIXGameConstants.Last_Current_Index > 0) {
			NextButton.interactable = true;
		} else {
			PreviousButton.interactable = true;
		}

		// Loads the new car's saved slider position.
		ColorSlider.value = PlayerPrefs.GetFloat (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
	}

	/// <summary>
	/// Uunlock using IAP
	/// </summary>
	public void IAPPurchaseButton ()
	{
		//Garage Analytics upon car unlock with IAP - purchase button click
		GAHelper.LogEvent ("Get Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "GamePlayCount", RALVENIXGameConstants.GetGameplays ().ToString (), 1L);
		// The car name logged comes from the on-screen Cars component, not from LocalGarageOrder.
		GAHelper.LogEvent ("Get Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "Car Name", FindObjectOfType<Cars> ().carName, 1L);
		GAHelper.LogEvent ("Get Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "AID", PlayerPrefs.GetString ("adid", string.Empty), 1L);
		GAHelper.LogRichEvent ("Get Car " + RALVENIXGameConstants.Last_Current_Index.ToString ());
		// The car entry is captured here for the analytics calls, including the one inside the
		// purchase callback.
		_DynamicCarProperties car = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		// This "car_get" event is logged on every tap, before the connectivity and IAP checks.
		GAHelper.LogFirebaseEvent ("car_get", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "product_id", car._IAP_id);
		//IAP Purchase
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// Offline, a popup is shown; online, a purchase starts only when the car allows IAP
			// unlock and has a product id.
			if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP) {
				if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAP_id != null) {
					// The result arrives in the callback; all unlock work happens only when
					// didSucceed is true.
					IAP.purchaseNonconsumableProduct (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAP_id, (didSucceed, error) => {
						// A failed purchase is only logged; no state changes.
						if (!didSucceed) {
							//show error
							Debug.Log ("purchase error: " + error);
						}	
						else {
				
							//Unlock achievement
							GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Collector);
							// Both achievements are granted on each successful car purchase.
							GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Owned_It);

							// The car is unlocked and saved as the current car, so Update labels
							// it "DRIVING" once ReInit has redrawn.
							RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);

							PlayerPrefs.SetString ("CurrentCar", LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
							PlayerPrefs.Save ();

							GAHelper.LogFirebaseEvent ("car_buy", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "product_id", car._IAP_id, "iap_price", car._IAPValue);

							// Garage Analytics upon car unlock with IAP
							GAHelper.LogEvent ("Unlock Car - Cumulative", "Tapped");
							GAHelper.LogEvent ("Buy In-App Purchase", "Tapped");

							// Garage Analytics
							GAHelper.LogEvent ("Buy Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "GamePlayCount", RALVENIXGameConstants.GetGameplays ().ToString (), 1L);
							GAHelper.LogEvent ("Buy Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "Last Unlocked Level", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString (), 1L);
							GAHelper.LogEvent ("Buy Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1L);
							GAHelper.LogEvent ("Buy Car " + RALVENIXGameConstants.Last_Current_Index.ToString (), "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1L);
							GAHelper.LogRichEvent ("Buy Car " + RALVENIXGameConstants.Last_Current_Index.ToString ());
							GAHelper.LogEvent ("Buy Car Cumulative", "Tapped");

							// Rebuilds the list from the saved unlock keys and redraws, which
							// hides the unlock buttons for the bought car.
							StartCoroutine (ReInit ());
						}
					});
				}
			}
		} else {
			// The same offline popup is used by IAP_Combo.
			EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}

	/// <summary>
	/// Buying through coin
	/// </summary>
	public void CoinPurchaseButton ()
	{
		// Nothing happens unless the car allows coin unlock.
		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin) {
			Debug.Log ("coin blanc :" + PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_COINBALANCE) + "current coins : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue);
			// Compares the balance with the price, e.g. a balance of 1200 and a price of 500
			// passes, and 400 fails.
			if (ScoreManager.GetCoinBalance () >= LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue) {
				// The new balance is the stored value minus the price, e.g. 1200 - 500 stores 700.
				P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_COINBALANCE) - LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue);
				RALVENIXGameConstants.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
				_DynamicCarProperties car = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
				// The helper's label for the price is reused in several events below.
				string coin_used = RALVENIXGameConstants.IsCoinsBought (car._CoinValue);
				// video_count is videos already watched: the full count minus those remaining,
				// e.g. 3 - 2 = 1.
				GAHelper.LogFirebaseEvent ("car_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "coin_used", coin_used, "coins", car._CoinValue, "video_count", car._VideoCountValue - PlayerPrefs.GetInt (car._CarName + "_NoAdsWatched", car._VideoCountValue));

				GAHelper.LogFirebaseEvent ("spend_virtual_currency", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "item_name", "cars", "virtual_currency_name", "coins", "coins", car._CoinValue, "coin_used", coin_used);

				// Saves the deduction and unlock before the balance label refreshes.
				PlayerPrefs.Save ();
				coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();

				// Garage Analytics upon car unlock with coin - total coin used in game
				GAHelper.LogEvent ("Total Spend Coins", "Car - " + RALVENIXGameConstants.IsCoinsBought (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue), LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString (), 1L);

				// Garage Analytics upon car unlock with coin - total coin used in game chapter wise
				GAHelper.LogEvent ("Coin Spent Level Wise", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString () + " : Garage - Car " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + " and No " + (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarNumbInGarage + 1).ToString () + " - " + RALVENIXGameConstants.IsCoinsBought (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue), LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString (), 1L);

				// Car Analytics
				GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString (), LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString (), 1L);
				GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, RALVENIXGameConstants.IsCoinsBought (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue), LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString (), 1L);
				// The unlock source is logged as "PopUp" when the garage popup flag is set, and as
				// "None" otherwise.
				if (RALVENIXGameConstants.GarageGApopUp) {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, "Source", "PopUp", 1L);
				} else {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, "Source", "None", 1L);
				}

				GAHelper.LogEvent ("Unlock Car - Cumulative", "Tapped");
				GAHelper.LogRichEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString ());
				//Unlock achievement
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Collector);

				// Redraws after the 0.25 s wait so the car shows as unlocked.
				StartCoroutine (ReInit ());
			} else {
				// With too few coins, the popup offers LaterCar or CarPopUpStore.
				CarLockedPopUp.SetActive (true);
				GAHelper.LogEvent ("Not have Enough Coins", RALVENIXGameConstants.GetCurrentChapterName (), "Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, 1L);
			}
		}
	}

	/// <summary>
	/// Buying through video
	/// </summary>
	public void WatchVideoToUnlockCar ()
	{
		Debug.Log ("Watch video for car unlock " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		// Sets the flag and shows the rewarded video; this method unlocks nothing itself.
		RALVENIXGameConstants.isWatchVideoForCarUnlock = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	public void UnlockCarbyAds ()
	{
		// Counts down the videos still needed for the shown car and unlocks it when the count
		// reaches zero.
		_DynamicCarProperties car = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		// Reads the remaining count, defaulting to the car's full _VideoCountValue the first time.
		int NoAdsWatched = PlayerPrefs.GetInt (car._CarName + "_NoAdsWatched", car._VideoCountValue);
		// With none remaining, nothing is saved, logged or redrawn.
		if (NoAdsWatched > 0) {
			NoAdsWatched--;
			PlayerPrefs.SetInt (car._CarName + "_NoAdsWatched", NoAdsWatched);
			// Watched so far is the full count minus the count just saved, e.g. a full count of 3
			// with 2 left logs 1.
			GAHelper.LogFirebaseEvent ("car_unlock_by_watchvideo", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car._VideoCountValue - PlayerPrefs.GetInt (car._CarName + "_NoAdsWatched", car._VideoCountValue));

			//if all no ads have been watched
			if (NoAdsWatched <= 0) {
				// The final video unlocks the car, e.g. a remaining count of 1 becomes 0 here.
				Debug.Log ("Unlocking car by video " + car._CarName);
				RALVENIXGameConstants.UnlockCar (car._CarName);
				GAHelper.LogFirebaseEvent ("car_unlock_by_video_cumulative", "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car._VideoCountValue);
				GAHelper.LogFirebaseEvent ("car_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car._VideoCountValue - PlayerPrefs.GetInt (car._CarName + "_NoAdsWatched", car._VideoCountValue));
			}
			// Redraws so the button shows the new count or hides once the car is unlocked.
			StartCoroutine (ReInit ());
		}
	}

	public void LaterCar ()
	{
		// Closes the coins popup and logs that the player declined.
		CarLockedPopUp.SetActive (false);
		GAHelper.LogEvent ("Not have Enough Coins Later", RALVENIXGameConstants.GetCurrentChapterName (), "Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName, 1L);
	}

	public void CarPopUpStore ()
	{
		// Closes the coins popup before opening the store on top.
		CarLockedPopUp.SetActive (false);
		OpenStore ();
	}

	public void LaterColorSlider ()
	{
		// Closes the slider's coins popup only.
		NotEnoughCoinsSlider.SetActive (false);
	}

	public void ColorSliderStore ()
	{
		// Closes the slider's coins popup and opens the store.
		NotEnoughCoinsSlider.SetActive (false);
		OpenStore ();
	}

	/// <summary>
	/// Select car button
	/// </summary>
	public void SelectCar ()
	{
		GAHelper.LogEvent ("Select Car - Cumulative", "Tapped");
		// The label is set at once; Update keeps it "DRIVING" afterwards because the saved name
		// now matches.
		SelectCurrentCar.GetComponentInChildren<Text> ().text = "DRIVING";
		// The saved name comes from the spawned Cars component, which is the shown car.
		PlayerPrefs.SetString ("CurrentCar", FindObjectOfType<Cars> ().carName);
		PlayerPrefs.Save ();
		print (" car currntly selected " + FindObjectOfType<Cars> ().carName);
		GAHelper.LogEvent ("Select Car " + RALVENIXGameConstants.Last_Current_Index.ToString () + " : " + PlayerPrefs.GetString ("CurrentCar"), "Tapped");

		Cars car = FindObjectOfType<Cars> ();
		// The logged color is one-based: currentColor 0 logs 1.
		GAHelper.LogFirebaseEvent ("car_select", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car.carName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage", "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "color", car.currentColor + 1);

		// With the combo pack owned, each car selection also logs usage under the pack.
		if (RALVENIXGameConstants.ComboPurchased) {
			GAHelper.LogEvent ("All Car IAP - Car Used", "Car Name", PlayerPrefs.GetString ("CurrentCar"), 1L);
			GAHelper.LogFirebaseEvent ("iap_car_used", "pack_name", "musthave", "car_name", car.carName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "source", "garage");
		}

		// The next scene depends on where the garage was opened from: the unlock popup goes to the
		// next level, level end goes to the next or the same level, level select goes back to the
		// mode's level list, and anything else goes to chapter select. Each flag is cleared before
		// use.
		if (RALVENIXGameConstants.comingFromCarUnlockPopUp == true) {
			RALVENIXGameConstants.comingFromCarUnlockPopUp = false;
			LevelDataManager.instance.LoadNextLevel (GameManager.gameManager.nextLevelNumber);
		} else if (RALVENIXGameConstants.GarageFromLevelEnd == true) {
			RALVENIXGameConstants.GarageFromLevelEnd = false;

			Debug.Log ("IsLevelUnlocked " + ScoreManager.IsLevelUnlocked (GameManager.gameManager.nextLevelNumber));
			// From level end, finishing level 50 goes to the level list instead of loading a next
			// level.
			if (GameManager.gameManager.thisLevelNumber == 50) {
				UnityEngine.SceneManagement.SceneManager.LoadScene ("LevelSelect");
			} else if (ScoreManager.IsLevelUnlocked (GameManager.gameManager.nextLevelNumber)) {	
				LevelDataManager.instance.LoadNextLevel (GameManager.gameManager.nextLevelNumber);
				RALVENIXGameConstants.levelFromSource = "garage";
                // Records the level number as a user property named after the mode; other modes
                // set no property.
                if (RALVENIXGameConstants.gameMode == GameMode.BASIC)
                {
                    GAHelper.SetUserProperty("academy_played", GameManager.gameManager.nextLevelNumber.ToString());
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                {
                    GAHelper.SetUserProperty("night_driving_played", GameManager.gameManager.nextLevelNumber.ToString());
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                {
                    GAHelper.SetUserProperty("challenges_played", GameManager.gameManager.nextLevelNumber.ToString());
                }
            }
			else {
				// Replays the level just finished when the next one is still locked.
				LevelDataManager.instance.LoadNextLevel (GameManager.gameManager.thisLevelNumber);
				RALVENIXGameConstants.levelFromSource = "garage";
                if (RALVENIXGameConstants.gameMode == GameMode.BASIC)
                {
                    GAHelper.SetUserProperty("academy_played", GameManager.gameManager.thisLevelNumber.ToString());
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
                {
                    GAHelper.SetUserProperty("night_driving_played", GameManager.gameManager.thisLevelNumber.ToString());
                }
                else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
                {
                    GAHelper.SetUserProperty("challenges_played", GameManager.gameManager.thisLevelNumber.ToString());
                }
            }
		} else if (RALVENIXGameConstants.GarageFromLevelSelect == true) {
			// Sets the level-select state before loading the scene for the mode.
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			// Missions, night and free-drive each have their own scene; any other mode uses the
			// default "LevelSelect".
			if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
                SceneManager.LoadScene("LevelSelect_Missions");
            }
			else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {	
                SceneManager.LoadScene("LevelSelect_Night");
            }
			else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
				SceneManager.LoadScene ("LevelSelect_FreeDrive");
			} else {
				SceneManager.LoadScene ("LevelSelect");
			}
		} else {
			// With no origin flag set, the player returns to chapter select.
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			UnityEngine.SceneManagement.SceneManager.LoadScene ("ChapterSelect");
		}
	}

	/// <summary>
	/// Open police car pack
	/// </summary>
	public void OpenPoliceCarPack ()
	{
		// Tells the Deals scene which pack to open, then stores the index so Start can come back
		// to this car.
		Deals.LastOpenPack = 3;
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;
		DealsFromGarage = true;
		SceneManager.LoadScene ("Deals");
	}

	public void ColorSliderValueChange ()
	{
		// Acts only while the slider panel is shown, so restoring the value by code while it is
		// hidden neither recolors nor saves.
		if (ColorSliderParent.activeInHierarchy == true) {
			// Maps unit bands of the value to RGB: 0 to 1 fades red into green, e.g. 0.5 gives
			// (0.5, 0.5, 0).
			if (ColorSlider.value >= 0 && ColorSlider.value <= 1) {
				ColorFromSlider.r = 1 - ColorSlider.value;
				ColorFromSlider.g = ColorSlider.value;
				ColorFromSlider.b = 0;
				SliderColorApplication (ColorFromSlider);
			} else if (ColorSlider.value > 1 && ColorSlider.value <= 2) {
				// 1 to 2 fades green into blue, e.g. 1.5 gives (0, 0.5, 0.5).
				float y = (ColorSlider.value - 1) / 1;
				ColorFromSlider.g = 1 - y;
				ColorFromSlider.b = y;
				ColorFromSlider.r = 0;
				SliderColorApplication (ColorFromSlider);
			} else if (ColorSlider.value > 2 && ColorSlider.value <= 3) {
				// 2 to 3 fades blue into red, e.g. 2.5 gives (0.5, 0, 0.5).
				float x = (ColorSlider.value - 2) / 1;
				ColorFromSlider.g = 0;
				ColorFromSlider.b = 1 - x;
				ColorFromSlider.r = x;
				SliderColorApplication (ColorFromSlider);
			} else if (ColorSlider.value > 3 && ColorSlider.value <= 4) {
				// 3 to 4 darkens red toward black, e.g. 3.5 gives (0.5, 0, 0).
				float z = (ColorSlider.value - 3) / 1;
				ColorFromSlider.g = 0;
				ColorFromSlider.b = 0;
				ColorFromSlider.r = 1 - z;
				SliderColorApplication (ColorFromSlider);
			} else if (ColorSlider.value > 4) {
				// Above 4, all channels equal value minus 4, giving grey that rises from black,
				// e.g. 4.5 gives (0.5, 0.5, 0.5). A value below 0 matches no band and leaves the
				// color unchanged.
				float v = (ColorSlider.value - 4) / 1;
				ColorFromSlider.g = v;
				ColorFromSlider.b = v;
				ColorFromSlider.r = v;
				SliderColorApplication (ColorFromSlider);
			}
			// Saves the slider position per car under car name plus "ColoSliderVal", the key that
			// Start, PreInit, _Next and _Previous restore from.
			PlayerPrefs.SetFloat (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal", ColorSlider.value);
			PlayerPrefs.Save ();
		}
	}

	public void ColorPickerCloseButtonClick ()
	{
		// Close and OK do the same thing: show the swatches and hide the slider, keeping whatever
		// color was last applied.
		ColorButtonParent.SetActive (true);
		ColorSliderParent.SetActive (false);
	}

	public void ColorPickerOkButtonClick ()
	{
		// Same as the close button; the color was already applied and saved as the slider moved.
		ColorButtonParent.SetActive (true);
		ColorSliderParent.SetActive (false);
	}

	public void Demo_ColorSliderValueChange ()
	{
		// Same band mapping as ColorSliderValueChange, applied to the car without the visibility
		// check or any saving.
		if (DemoSlider.value >= 0 && DemoSlider.value <= 1) {
			DemoColorFromSlider.r = 1 - DemoSlider.value;
			DemoColorFromSlider.g = DemoSlider.value;
			DemoColorFromSlider.b = 0;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 1 && DemoSlider.value <= 2) {
			float y = (DemoSlider.value - 1) / 1;
			DemoColorFromSlider.g = 1 - y;
			DemoColorFromSlider.b = y;
			DemoColorFromSlider.r = 0;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 2 && DemoSlider.value <= 3) {
			float x = (DemoSlider.value - 2) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 1 - x;
			DemoColorFromSlider.r = x;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 3 && DemoSlider.value <= 4) {
			float z = (DemoSlider.value - 3) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 0;
			DemoColorFromSlider.r = 1 - z;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 4) {
			float v = (DemoSlider.value - 4) / 1;
			DemoColorFromSlider.g = v;
			DemoColorFromSlider.b = v;
			DemoColorFromSlider.r = v;
			Demo_SliderColorApplication (DemoColorFromSlider);
		}
	}

	public void ColorButton_MultipleColor_func (int MatNo)
	{
		Debug.Log ("mylog ---> Color btn clicked : " + MatNo);
		// Negative numbers are ignored. Swatch 0 is always free, swatch 4 opens the picker, and
		// swatches 1 to 3 need a per-car unlock.
		if (MatNo >= 0) {
			_DynamicCarProperties car = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
			if (MatNo > 0) {
				// Swatch 4 opens the slider once the picker is purchased; otherwise it starts the
				// picker video.
				if (MatNo == 4) {
					if (RALVENIXGameConstants.IsColorPickerPurchased) {
						ColorButtonParent.SetActive (false);
						ColorSliderParent.SetActive (true);
						GAHelper.LogFirebaseEvent ("select_color", "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", MatNo + 1);
                    }
					else {
						WatchVideoToUnlockColorPicker ();
					}
				} else {
					// Swatches 1 to 3 check the key formed from the on-screen car's name, the
					// color-unlock key and the swatch number.
					if (P31Prefs.getBool (FindObjectOfType<Cars> ().carName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + MatNo.ToString ())) {
						SetCarColor (MatNo);
						GAHelper.LogFirebaseEvent ("select_color", "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", MatNo + 1);
                    }
					else {
						Debug.Log ("mylog ---> show video for color unlock : " + MatNo);
						WatchVideoToUnlockColor (MatNo);
					}
				}
			} else {
				// Swatch 0 needs no unlock and is applied directly.
				SetCarColor (MatNo);
				GAHelper.LogFirebaseEvent ("select_color", "car_name", car._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", MatNo + 1);
			}
		}
	}

	public void WatchVideoToUnlockColor (int no)
	{
		// The swatch number is stored because the reward arrives later; UnlockCarColor reads it.
		videounlockcolorno = no;
		// Marks the video as a color reward before showing it.
		RALVENIXGameConstants.isWatchVideoForCarColorUnlock = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	public void WatchVideoToUnlockColorPicker ()
	{
		// Marks the video as a picker reward before showing it.
		RALVENIXGameConstants.isWatchVideoForCarColorPickerUnlock = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	public void UnlockCarColor ()
	{
		// Unlocks the remembered swatch for the on-screen car and applies it. It also counts the
		// video toward the car's own video unlock.
		Cars car = FindObjectOfType<Cars> ();
		// Writes the same key that the swatch check and the blips read.
		P31Prefs.setBool (car.carName + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + videounlockcolorno.ToString (), true);
		PlayerPrefs.Save ();
		SetCarColor (videounlockcolorno);
		_DynamicCarProperties car_ = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		GAHelper.LogFirebaseEvent ("color_unlock_by_video", "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", videounlockcolorno, "video_count", 1);
		// Each color video also lowers the car's remaining video count, e.g. 2 becomes 1; at 0 the
		// car unlocks.
		int NoAdsWatched = PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue);
		if (NoAdsWatched > 0) {
			NoAdsWatched--;
			//no more ads required to be watched
			if (NoAdsWatched <= 0) {
				Debug.Log ("Unlocking car by video " + car_._CarName);
				RALVENIXGameConstants.UnlockCar (car_._CarName);
				GAHelper.LogFirebaseEvent ("car_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car_._VideoCountValue - PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue));
			}
			Debug.Log (NoAdsWatched + " Video watched for car " + car_._CarName);
			PlayerPrefs.SetInt (car_._CarName + "_NoAdsWatched", NoAdsWatched);
			PlayerPrefs.Save ();
			GAHelper.LogFirebaseEvent ("car_unlock_by_watchvideo", "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car_._VideoCountValue - PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue));
		}
		// Redraws even when the car's count was already 0, so the swatch blip hides.
		StartCoroutine (ReInit ());
	}

	public void UnlockCarColorPicker ()
	{
		// The watched count is global, so picker videos add up across all cars.
		RALVENIXGameConstants.ColorPickerVideosWatchedCount++;
		_DynamicCarProperties car_ = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		GAHelper.LogFirebaseEvent ("color_unlock_by_video", "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", 5, "video_count", RALVENIXGameConstants.ColorPickerVideosWatchedCount);
		// Reaching the required count, e.g. the 3rd of 3, marks the picker purchased and opens the
		// slider at once.
		if (RALVENIXGameConstants.ColorPickerVideosWatchedCount >= RALVENIXGameConstants.ColorPickerUnlockVideosCount) {
			RALVENIXGameConstants.IsColorPickerPurchased = true;
			ColorButtonParent.SetActive (false);
			ColorSliderParent.SetActive (true);
			VideoBlip_4_Value.text = (RALVENIXGameConstants.ColorPickerUnlockVideosCount - RALVENIXGameConstants.ColorPickerVideosWatchedCount).ToString ();
            VideoBlip_4.gameObject.SetActive(false);
			GAHelper.LogFirebaseEvent ("color_unlock_by_video_cumulative", "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "color", 5, "video_count", RALVENIXGameConstants.ColorPickerVideosWatchedCount);
        }
		// As with color videos, each picker video also lowers the shown car's remaining video
		// count.
		int NoAdsWatched = PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue);
		if (NoAdsWatched > 0) {
			NoAdsWatched--;
			//no more ads required to be watched
			if (NoAdsWatched <= 0) {
				Debug.Log ("Unlocking car by video " + car_._CarName);
				RALVENIXGameConstants.UnlockCar (car_._CarName);
				GAHelper.LogFirebaseEvent ("car_unlock", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car_._VideoCountValue - PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue));
			}
			Debug.Log (NoAdsWatched + " Video watched for car " + car_._CarName);
			PlayerPrefs.SetInt (car_._CarName + "_NoAdsWatched", NoAdsWatched);
			PlayerPrefs.Save ();
			GAHelper.LogFirebaseEvent ("car_unlock_by_watchvideo", "car_name", car_._CarName, "car_no", RALVENIXGameConstants.Last_Current_Index + 1, "video_count", car_._VideoCountValue - PlayerPrefs.GetInt (car_._CarName + "_NoAdsWatched", car_._VideoCountValue));
		}
		StartCoroutine (ReInit ());
	}

	public void SetCarColor (int no)
	{
		Debug.Log ("mylog ---> SetCarColor called : " + no);
		Cars car = FindObjectOfType<Cars> ();
		// Any number except 5 is passed to SwitchColor; 5 only records currentColor, and only when
		// the picker is owned.
		if (no != 5) {
			car.SwitchColor (no);
		} else if (RALVENIXGameConstants.IsColorPickerPurchased) {
			car.currentColor = no;
		}
	}

	public void CloseSlider ()
	{
		// Hides the slider and shows the swatches again.
		ColorSliderParent.SetActive (false);
		ColorButtonParent.SetActive (true);
	}

	public void SliderColorApplication (Color SliderVal)
	{
		// Colors the fifth material of the on-screen car and switches it to that material. Saving
		// 4 as the current color index and the r, g, b values lets the custom color be restored
		// later; alpha is not saved.
		if (FindObjectOfType<Cars> () != null) {
			FindObjectOfType<Cars> ().myMaterials [4].color = SliderVal;
			FindObjectOfType<Cars> ().SwitchColor (4);
			string carName = FindObjectOfType<Cars> ().carName;
			print ("Car name " + carName);
			PlayerPrefs.SetInt ("CurrentColorOf_" + FindObjectOfType<Cars> ().carName, 4);
			PlayerPrefs.SetFloat ("ColorCodeOf5thMat_red_" + carName, SliderVal.r);
			PlayerPrefs.SetFloat ("ColorCodeOf5thMat_green_" + carName, SliderVal.g);
			PlayerPrefs.SetFloat ("ColorCodeOf5thMat_blue_" + carName, SliderVal.b);
			PlayerPrefs.Save ();
		}
	}

	public void Demo_SliderColorApplication (Color DemoSliderVal)
	{
		// The argument is replaced by DemoColorFromSlider, which is the value the demo slider
		// handler passes anyway.
		DemoSliderVal = DemoColorFromSlider;
		if (FindObjectOfType<Cars> () != null) {
			FindObjectOfType<Cars> ().myMaterials [4].color = DemoSliderVal;
			FindObjectOfType<Cars> ().SwitchColor (4);
		}
	}

	public void BackToChapterSelectButton ()
	{
		// Chooses where to go back by origin flag, clearing it. Only the four named modes load a
		// level-select scene; with no flag, the player goes to chapter select.
		RALVENIXGameConstants.comingFromCarUnlockPopUp = false;
		Debug.Log ("BACK FROM GARAGE" + RALVENIXGameConstants.gameMode + RALVENIXGameConstants.GarageFromLevelSelect + RALVENIXGameConstants.GarageFromLevelEnd);
		if (RALVENIXGameConstants.GarageFromLevelSelect == true) {
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			if (RALVENIXGameConstants.gameMode == GameMode.BASIC) {
				SceneManager.LoadScene ("LevelSelect");
			} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
				SceneManager.LoadScene ("LevelSelect_Night");
			} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
				SceneManager.LoadScene ("LevelSelect_Missions");
			} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
				SceneManager.LoadScene ("LevelSelect_FreeDrive");
			}
		} else if (RALVENIXGameConstants.GarageFromLevelEnd) {
			RALVENIXGameConstants.GarageFromLevelEnd = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			if (RALVENIXGameConstants.gameMode == GameMode.BASIC) {
				SceneManager.LoadScene ("LevelSelect");
			} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
				SceneManager.LoadScene ("LevelSelect_Night");
			} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
				SceneManager.LoadScene ("LevelSelect_Missions");
			} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
				SceneManager.LoadScene ("LevelSelect_FreeDrive");
			}
		} else {
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			UnityEngine.SceneManagement.SceneManager.LoadScene ("ChapterSelect");
		}
	}

	public void CloseSliderPurchaseButton ()
	{
		// Shows the swatches and switches the car back to its saved color index, which defaults to
		// 0 when no index is saved.
		ColorButtonParent.SetActive (true);
		int carColor = PlayerPrefs.GetInt ("CurrentColorOf_" + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		Debug.Log ("Color code : " + carColor);
		FindObjectOfType<Cars> ().SwitchColor (carColor);
	}

	public void ColorSliderPurchaseButton ()
	{
		GAHelper.LogEvent ("Unlock Color Palette", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel (), RALVENIXGameConstants.colorsliderunlock_coins.ToString (), 1L);
		// Opens the slider, marks the picker purchased and starts at pure red, the color the
		// slider maps value 0 to.
		ColorButtonParent.SetActive (false);
		ColorSliderParent.SetActive (true);
		RALVENIXGameConstants.IsColorPickerPurchased = true;
		Color red = new Color (1, 0, 0, 1);
		SliderColorApplication (red);
		// The new balance is the current balance minus the palette price, e.g. 1000 - 300 stores
		// 700.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () - RALVENIXGameConstants.colorsliderunlock_coins);
		PlayerPrefs.Save ();
		// Garage Analytics upon color palette unlock - coin used
		GAHelper.LogEvent ("Total Spend Coins", "Color - " + RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.colorsliderunlock_coins), RALVENIXGameConstants.colorsliderunlock_coins.ToString (), 1L);
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
		GAHelper.LogEvent ("Coin Spent Level Wise", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString () + " : Color Unlock - " + RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.colorsliderunlock_coins), RALVENIXGameConstants.colorsliderunlock_coins.ToString (), 1L);
		//Unlock achievement
		GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Color_It);
		GAHelper.LogEvent ("Buy Color Palette", "GamePlayCount", RALVENIXGameConstants.GetGameplays ().ToString (), 1L);
	}

	public void OpenStore ()
	{
		// Logs the store open with the garage as its source.
		GAHelper.LogEvent ("Open Store", "Source", "Garage", 1L);
		GAHelper.LogRichEvent ("Open Store");
		GAHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "store", "source", "garage_screen");
        RALVENIXGameConstants.gameState = GameStates.STORE;
		RALVENIXGameConstants.storeSource = "store";
        // Loads the store additively, so the garage scene stays loaded underneath.
        SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
    }

	public void IAP_Combo ()
	{
		//Store analytics IAP buy
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// "iap_get" is logged before the purchase starts, whatever the result.
			GAHelper.LogFirebaseEvent ("iap_get", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", "garage", "iap_price", RALVENIXGameConstants.Combo_Pack_IAP, "product_id", "com.ralnovan.dai.combo", "iap_name", "must_have");
			// The combo product is bought through the same non-consumable IAP call as single cars;
			// every change happens in the callback.
			IAP.purchaseNonconsumableProduct ("com.ralnovan.dai.combo", (didSucceed, error) => {
				Debug.Log ("Purchasing: com.ralnovan.dai.combo");
				GAHelper.LogEvent ("Get IAP 5", "Tapped");
				GAHelper.LogRichEvent ("Get IAP 5");
				if (didSucceed) {
					// A successful combo also removes the banner and sets the no-ads flag.
					RALVENIXAdHelper.DestroyBanner ();
					RALVENIXGameConstants.ComboPurchased = true;
					RALVENIXGameConstants.NoAdsPurchased = true;
					GAHelper.LogEvent ("Buy IAP 5", "Last unlocked level", RALVENIXGameConstants.GetCurrentChapterName () + "-" + RALVENIXGameConstants.GetLastUnlockedLevel ().ToString (), 1L);
					GAHelper.LogEvent ("Buy In-App Purchase", "Tapped");
					GAHelper.LogEvent ("Buy IAP 5", "Coin Balance", ScoreManager.GetCoinBalance ().ToString ().ToString (), 1L);
					// Continue Analytics
					GAHelper.LogEvent ("Buy IAP 5", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
					GAHelper.LogEvent ("Buy IAP 5", "GamePlayCount", "Garage", 1L);
					GAHelper.LogEvent ("Buy IAP 5", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1L);
					GAHelper.LogEvent ("Buy IAP 5", "Tapped");
					// LocalGarageOrder holds every DynamicCars entry, so looping over all indices
					// unlocks each car by name even though the two lists are in different orders.
					for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
						RALVENIXGameConstants.UnlockCar (LocalGarageOrder [i]._CarName);
						CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
						CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
						CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
					}
					// Redraws with every car unlocked and hides the combo offer.
					StartCoroutine (ReInit ());
					ComboButton.SetActive (false);

					GAHelper.LogFirebaseEvent ("iap_buy", "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase (), "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString ().ToLower () : RALVENIXGameConstants.lastPlayedLevel, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays ().ToString (), "gameplays", RALVENIXGameConstants.GamePlayCounter, "source", "garage", "iap_price", RALVENIXGameConstants.Combo_Pack_IAP, "product_id", "com.ralnovan.dai.combo", "iap_name", "must_have");
					// The IAP purchase counter goes up, and the user property is updated to match.
					RALVENIXGameConstants.bought_iap++;
                    GAHelper.SetUserProperty("bought_iap", RALVENIXGameConstants.bought_iap.ToString());

				} else {
					Debug.Log ("Purchase Error: " + error);
				}
			});
		} else {
			EventManager.PopupEvent (true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
		}
	}

	// Starter Pack - Deals IAP
	public void OpenDeals ()
	{
		GAHelper.LogEvent ("Select deals", "Tapped");

		// Stores the current index so Start returns to this car when the player comes back from
		// Deals.
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;

		DealsFromGarage = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Deals");
	}

	private string GetCarDefaultValue (string name)
	{

		switch (name) {
		case "Suzuki_Maruti_800_1986":
			return "$0.99";
		case "SuzukiMaruti":
			return "$0.99";
		case "Hyundai_Santro_Xing":
			return "$0.99";
		case "Suzuki_Lingyang_2010":
			return "$0.99";
		case "Suzuki_Maruti_Ertiga_2012":
			return "$0.99";
		case "FordEcosport":
			return "$0.99";
		case "SuzukiMarutiSX4":
			return "$0.99";
		case "Honda_acord_phev":
			return "$0.99";
		case "JeepWranglerRubicon":
			return "$0.99";
		case "Bmw_M6_GT3":
			return "$0.99";
		case "HindustanAmbassador":
			return "$1.99";
		case "Hummer_H3":
			return "$1.99";
		case "Ferrari_Enzo":
			return "$1.99";
		case "Lamborghini":
			return "$1.99";
		case "Mahindra_Scorpio_2009":
			return "$1.99";
		case "TataSafari":
			return "$1.99";
		case "Toyota_Fortuner_2012":
			return "$1.99";
		default:
			return string.Empty;
		}
	}
}

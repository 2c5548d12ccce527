/*
 * Runs the car-unlock popup. Awake keeps a single instance. Start hides the game-over canvas and
 * logs a "shown" analytics event labelled by game mode and level. It then finds the car whose
 * garage number matches the popup number and spawns a small display copy of it with its price. OK
 * closes the popup and brings back the game-over canvas. DriveNow spends the coins, unlocks and
 * selects the car, and loads the next level. The StartLevel methods swap in a road scene with the
 * level added on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewCarUnlocked : MonoBehaviour
{
	private void Awake()
	{
		// The first instance wins; any later copy destroys its own GameObject. The instance is not
		// kept across scene loads.
		if (NewCarUnlocked.instance == null)
		{
			NewCarUnlocked.instance = this;
		}
		else if (NewCarUnlocked.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// Set even on a copy that is being destroyed.
		this.CarUnlockPopUpActive = true;
	}

	private void Start()
	{
		// GameObject.Find only sees active objects, so the canvas must be active at this point. It
		// is hidden here until OK shows it again.
		this.GameoverCanvas = GameObject.Find("GameOverCanvas");
		this.GameoverCanvas.SetActive(false);
		if (GameConstants.popupNumber == 1)
		{
			this.popup1.SetActive(true);
		}
		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
		{
			// All three branches send the same event with a different mode label. Any mode other
			// than MISSIONS or NIGHT is labelled Academy.
			GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Challenges Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
		{
			GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Night Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else
		{
			GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Academy " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		// If several entries match, the last one wins. If none match, the index stays 0 and the
		// first car is shown.
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			if (RALVENIXGameConstants.CarUnlockPopUpNumber == CarDynamicData.carDynamicData.DynamicCars[i]._CarNumbInGarage)
			{
				this.CarNoToinstantiate = i;
			}
		}
		// The prefab is loaded from Resources/CarsPrefab by the car's name and placed at the
		// CarPos_Ros pose.
		this.CarToDisplay = (UnityEngine.Object.Instantiate(Resources.Load("CarsPrefab/" + CarDynamicData.carDynamicData.DynamicCars[this.CarNoToinstantiate]._CarName), this.CarPos_Ros.position, this.CarPos_Ros.rotation) as GameObject);
		// Each car prefab needs a child named "Interior", which is hidden for the display copy.
		this.CarToDisplay.transform.Find("Interior").gameObject.SetActive(false);
		this.CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		this.NewCarCoinsText.text = "Unlock the car with " + CarDynamicData.carDynamicData.DynamicCars[this.CarNoToinstantiate]._CoinValue.ToString() + " coins.";
	}

	/// <summary>
	/// Replaces the displayed car with entry forced_CarNumb and then moves the index on. After 24
	/// it wraps to 0, so repeated calls cycle through entries 0–24, starting at 0.
	/// </summary>
	public void ForceDisplayCar()
	{
		UnityEngine.Object.Destroy(this.CarToDisplay);
		this.CarToDisplay = (UnityEngine.Object.Instantiate(Resources.Load("CarsPrefab/" + CarDynamicData.carDynamicData.DynamicCars[this.forced_CarNumb]._CarName), this.CarPos_Ros.position, this.CarPos_Ros.rotation) as GameObject);
		this.CarToDisplay.transform.Find("Interior").gameObject.SetActive(false);
		this.CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		if (this.forced_CarNumb >= 24)
		{
			this.forced_CarNumb = 0;
		}
		else
		{
			this.forced_CarNumb++;
		}
	}

	public void OK()
	{
		// Restores normal game speed before returning to the game-over canvas.
		Time.timeScale = 1f;
		this.GameoverCanvas.SetActive(true);
		RALVENIXGameConstants.CarUnlockBlip = true;
		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
		{
			GAHelper.LogEvent("Car Popup Later", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Challenges Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
		{
			GAHelper.LogEvent("Car Popup Later", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Night Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else
		{
			GAHelper.LogEvent("Car Popup Later", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Academy " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		// Unloads the popup scene by name.
		SceneManager.UnloadSceneAsync("CarUnlocked");
	}

	public void DriveNow()
	{
		// New balance is the stored balance minus the car's price (1000 − 300 = 700). The balance
		// is read through PlayerPrefs and written through P31Prefs.
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - CarDynamicData.carDynamicData.DynamicCars[this.CarNoToinstantiate]._CoinValue);
		RALVENIXGameConstants.UnlockCar(CarDynamicData.carDynamicData.DynamicCars[this.CarNoToinstantiate]._CarName);
		PlayerPrefs.SetString("CurrentCar", CarDynamicData.carDynamicData.DynamicCars[this.CarNoToinstantiate]._CarName);
		// Flushes the unlock and the CurrentCar choice to disk before the next level loads.
		PlayerPrefs.Save();
		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
		{
			GAHelper.LogEvent("Car Popup Drive Now", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Challenges Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
		{
			GAHelper.LogEvent("Car Popup Drive Now", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Night Mode " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		else
		{
			GAHelper.LogEvent("Car Popup Drive Now", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Academy " + GameManager.gameManager.thisLevelNumber.ToString(), 1L);
		}
		LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
	}

	private IEnumerator StartLevelDelayedMain()
	{
		yield return new WaitForSeconds(0.01f);
		// Scene 0 is addressed by build index.
		Application.LoadLevelAsync(0);
		yield break;
	}

	public void Home()
	{
		// Hands off to the first LevelEnd found in the loaded scenes.
		UnityEngine.Object.FindObjectOfType<LevelEnd>().Home();
	}

	public void StartLevel(string levelNo)
	{
		Application.LoadLevelAdditive("Loading");
		UnityEngine.MonoBehaviour.print("added loading scene");
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		// Started by name, so it can also be stopped by name.
		base.StartCoroutine("StartSceneCo", levelNo);
	}

	private IEnumerator StartSceneCo(string levelno)
	{
		// Integer Random.Range excludes its max, so this is 0 or 1: the day or the dusk road.
		int tempRandomLevel = UnityEngine.Random.Range(0, 2);
		yield return new WaitForSeconds(0.1f);
		if (tempRandomLevel == 0)
		{
			// A single-mode load replaces every open scene, including the additive Loading scene.
			SceneManager.LoadScene("roadsigns");
		}
		else
		{
			SceneManager.LoadScene("roadsigns_dusk");
		}
		// The level scene named by levelno is added on top of the chosen road scene.
		SceneManager.LoadScene(levelno, LoadSceneMode.Additive);
		yield break;
	}

	public static NewCarUnlocked instance;

	public GameObject popup1;

	public bool CarUnlockPopUpActive;

	public Transform CarPos_Ros;

	public Text NewCarCoinsText;

	private GameObject GameoverCanvas;

	private GameObject CarToDisplay;

	/// <summary>
	/// Index into DynamicCars of the car shown by Start and bought by DriveNow.
	/// </summary>
	private int CarNoToinstantiate;

	private int forced_CarNumb;
}

using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

// Persistent service that answers which cars the player has unlocked so far.
public class CarAndLevelUnlockManager : MonoBehaviour
{
	public static CarAndLevelUnlockManager instance;

	void Awake ()
	{
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	// Garage number of the furthest unlocked car (0 when none is), unlocked by the catalogue or saved under "CarIsUnlock_"+name.
	public int GetLatestUnlockedCar ()
	{
		int latest = 0;
		foreach (_DynamicCarProperties car in CarDynamicData.carDynamicData.SortedDynamicCars) {
			if (car._IsCarUnlocked || P31Prefs.getBool ("CarIsUnlock_" + car._CarName))
				latest = Math.Max (latest, car._CarNumbInGarage);
		}
		return latest;
	}

	// The car a lost level's end screen offers for coins, by the rule of InterimScreen.ShowingCarUnlockPoupup (whose
	// copy there needs a won level and its own popup): of the cars the player can afford and has not unlocked, the
	// dearest, when it is bought with coins, is not the current car and was not offered yet. It is marked offered in
	// shown (the saved flags, garage order) and its garage number kept for the "CarUnlocked" popup; false when none.
	public static bool OfferCarForCoins (List<bool> shown)
	{
		List<_DynamicCarProperties> cars = CarDynamicData.carDynamicData.SortedDynamicCars;
		int coins = ScoreManager.GetCoinBalance (), highest = 0;
		foreach (_DynamicCarProperties car in cars)
			if (coins >= car._CoinValue && !P31Prefs.getBool ("CarIsUnlock_" + car._CarName))
				highest = Math.Max (highest, car._CoinValue);
		for (int i = 0; i < cars.Count; i++) {
			_DynamicCarProperties car = cars [i];
			if (PlayerPrefs.GetString ("CurrentCar") != car._CarName && car._UnlockByCoin && car._CoinValue != 0 && !P31Prefs.getBool ("CarIsUnlock_" + car._CarName)
				&& coins >= car._CoinValue && !RALVENIXGameConstants.isCarUnlockPopUpShown [i] && car._CoinValue == highest) {
				shown [i] = true;
				PlayerPrefsX.SetBoolArray ("isCarUnlockPopUpShown", shown.ToArray ());
				PlayerPrefs.Save ();
				RALVENIXGameConstants.CarUnlockPopUpNumber = car._CarNumbInGarage;
				return true;
			}
		}
		return false;
	}
}

using System;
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
	public int GetLatestUnlockedCar2 ()
	{
		int latest = 0;
		foreach (_DynamicCarProperties car in CarDynamicData.carDynamicData.SortedDynamicCars) {
			if (car._IsCarUnlocked || P31Prefs.getBool ("CarIsUnlock_" + car._CarName))
				latest = Math.Max (latest, car._CarNumbInGarage);
		}
		return latest;
	}
}

/*
 * Keeps one copy of this object alive across scene loads; any later copy destroys itself. The kept
 * copy holds the allCars array.
 */
using System;
using UnityEngine;

public class ParkedCarsContainer : MonoBehaviour
{
	private void Awake()
	{
		if (ParkedCarsContainer.instance == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			ParkedCarsContainer.instance = this;
		}
		else if (ParkedCarsContainer.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public static ParkedCarsContainer instance;

	public GameObject[] allCars;
}

/*
 * At start, swaps the placeholder car under this object for a random prefab from
 * ParkedCarsContainer.instance.allCars. The new car is parented here with zero local position and
 * rotation.
 */
using UnityEngine;

public class GenerateRandomCars : MonoBehaviour
{
	public GameObject myCar;

	void Start ()
	{
		// Only runs when a placeholder is assigned, so an empty slot stays empty.
		if (myCar != null) {
			Destroy (myCar);
			myCar = Instantiate (ParkedCarsContainer.instance.allCars [Random.Range (0, ParkedCarsContainer.instance.allCars.Length)], Vector3.zero, Quaternion.Euler (Vector3.zero));
			myCar.transform.parent = transform;
			myCar.transform.localPosition = Vector3.zero;
			myCar.transform.localEulerAngles = Vector3.zero;
		}
	}

	void Update ()
	{

	}
}

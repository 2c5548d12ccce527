/*
 * Shows one car at a time in the garage and steps through the allCars prefabs. Awake publishes the
 * instance through the static field `garage`. Start spawns the prefab at index 0 at this object's
 * position. NextCar and PreviousCar move the index one step, destroy the shown car and spawn the
 * new one.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour
{
	public static GarageManager garage;
	public GameObject[] allCars;
	Cars[] allCarsScript;
	Cars currentCar;
	int counter;

	void Awake ()
	{
		garage = this;
	}

	void Start ()
	{
		allCarsScript = new Cars[allCars.Length];

		for (int i = 0; i < allCars.Length; i++) {
			allCarsScript [i] = allCars [i].GetComponent<Cars> ();
		}

		GameObject car = Instantiate (allCars [counter], transform.position, transform.rotation);
		currentCar = car.GetComponent<Cars> ();

		// An instance keeps its prefab's active state, so it is switched on explicitly.
		car.SetActive (true);
	}

	void Update ()
	{
	
	}

	public void NextCar ()
	{
		// At the last car this call does nothing, and PreviousCar likewise does nothing at index
		// 0. The list does not wrap around.
		if (counter < allCars.Length - 1) {
			counter++;
			Destroy (currentCar.gameObject);

			GameObject car = Instantiate (allCars [counter], transform.position, transform.rotation);
			currentCar = car.GetComponent<Cars> ();

			car.SetActive (true);
		}
	}

	public void PreviousCar ()
	{
		if (counter > 0) {
			counter--;
			Destroy (currentCar.gameObject);

			GameObject car = Instantiate (allCars [counter], transform.position, transform.rotation);
			currentCar = car.GetComponent<Cars> ();
			car.SetActive (true);
		}
	}
}

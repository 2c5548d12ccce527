/*
 * Runs a time trial that passes control from car to car. carchanging(i) wakes car i, gives it
 * physics and input, and registers it with GameManager. It also adds car i's time allowance and
 * glides the camera tag to it. Every other car is made kinematic with control disabled, and the
 * car just before i is hidden after 2 s. Start begins with car 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeTrail : MonoBehaviour
{
	public GameObject[] cars;

	public CarCameras cam;

	public int[] timers;

	public Tag tag;

	public float time = 5f;

	private int timetoadd;

	private GameObject previousCar;

	private void Start()
	{
		this.carchanging(0);
	}

	public void carchanging(int i)
	{
		for (int j = 0; j < this.cars.Length; j++)
		{
			if (j == i)
			{
				this.timetoadd = 0;
				this.cars[j].SetActive(true);
				this.cars[j].GetComponent<Rigidbody>().isKinematic = false;
				this.cars[j].GetComponent<VehicleControl>().enabled = true;
				GameManager.gameManager.myCar = this.cars[j].GetComponent<VehicleControl>();
				GameManager.gameManager.myCarRigidbody = this.cars[j].GetComponent<Rigidbody>();
				GameManager.gameManager.chagecarfortimetrial(this.cars[j]);
				GameManager.gameManager.timer = 0f;
				// The new limit is the time left plus this car's allowance: 12 s left + 30 gives
				// 42.
				GameManager.gameManager.maxTimeInSeconds = GameManager.gameManager.timeRemaining + this.timers[j];
				this.cam.startUpdatingCamera = true;
				base.StartCoroutine(this.tag.LerpToVehicle(this.cars[i].transform));
			}
			else
			{
				this.cars[j].GetComponent<Rigidbody>().isKinematic = true;
				this.cars[j].GetComponent<VehicleControl>().enabled = false;
				// Only the car just before i is hidden; switching to car 0 hides none.
				if (j == i - 1)
				{
					this.previousCar = this.cars[j];
					base.StartCoroutine("carDisapear");
				}
			}
		}
	}

	/// <summary>
	/// Reads the shared previousCar, so a second switch within 2 seconds hides only the newer previous
	/// car.
	/// </summary>
	private IEnumerator carDisapear()
	{
		yield return new WaitForSeconds(2f);
		this.previousCar.SetActive(false);
		// Stopping by name also ends any other carDisapear still waiting.
		base.StopCoroutine("carDisapear");
		yield break;
	}

	private IEnumerator startupdatingin()
	{
		Debug.Log("in the coroutine");
		yield return new WaitForSeconds(this.time);
		this.cam.startUpdatingCamera = true;
		base.StopCoroutine("startupdatingin");
		yield break;
	}
}

/*
 * Counts how many of a parking spot's trigger parts a car is touching, using the checks counter on
 * the MainParker above it. Entries raise the counter and exits lower it. On a normal spot,
 * reaching 4 starts fullParked and a speed poll. On a checkpoint spot, the first contact is
 * enough. An obstacle entering a part with checkForAi set can hand the win to the AI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParkCheck : MonoBehaviour
{
	private void Start()
	{
		this.parker = base.gameObject.GetComponentInParent<MainParker>();
		// count is static and shared by every ParkCheck, so each Start resets it for all of them.
		ParkCheck.count = 0;
	}

	private void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag == "Car")
		{
			if (this.carBody == null)
			{
				// Only the first car body to enter is cached; the speed poll uses it.
				this.carBody = c.gameObject.GetComponentInParent<Rigidbody>();
			}
			this.parker.checks++;
			if (this.parker.checks == 4 && !this.parker._checkpoint)
			{
				base.StartCoroutine(this.parker.fullParked());
				// Stopping any earlier poll first keeps one poll running per part.
				base.StopCoroutine("CheckVelo");
				base.StartCoroutine("CheckVelo", this.carBody);
			}
			else if (this.parker.checks == 1 && this.parker._checkpoint)
			{
				base.StartCoroutine(this.parker.fullParked());
			}
		}
		else if (c.gameObject.tag == "Obstacles" && this.checkForAi)
		{
			ParkCheck.count++;
			Debug.Log("entered AI:" + ParkCheck.count);
			// Only the first obstacle entry across all parts triggers the AI win, 1.8 s later.
			if (ParkCheck.count == 1)
			{
				base.StartCoroutine(this._AIWon());
			}
		}
	}

	private void OnTriggerStay(Collider obj)
	{
		if (obj.gameObject.tag == "Car" && !this.parker._checkpoint)
		{
			base.transform.parent.GetComponent<MainParker>().SingleColliderPark();
		}
	}

	/// <summary>
	/// Repeats every 0.1 s while checks stays at 4 and sets noVelo when speed drops below 0.4.
	/// Nothing here sets noVelo back to false.
	/// </summary>
	private IEnumerator CheckVelo(Rigidbody carBody)
	{
		if (this.parker.checks == 4)
		{
			if (carBody.velocity.magnitude < 0.4f)
			{
				this.parker.noVelo = true;
			}
			yield return new WaitForSeconds(0.1f);
			base.StartCoroutine("CheckVelo", carBody);
		}
		yield break;
	}

	private void OnTriggerExit(Collider c)
	{
		if (c.gameObject.tag == "Car")
		{
			this.parker.checks--;
		}
	}

	private IEnumerator _AIWon()
	{
		yield return new WaitForSeconds(1.8f);
		this.parker.AIwin();
		yield break;
	}

	private MainParker parker;

	public static int count = 0;

	private Rigidbody carBody;

	public bool checkForAi;
}

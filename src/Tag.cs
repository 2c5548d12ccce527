/*
 * Hands the camera from one vehicle to another. The camera follows this object while it glides to
 * the target, and the target is set as the camera's target once the glide ends. LerpHeight walks
 * the camera height toward a value in ten timed steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tag : MonoBehaviour
{
	public CarCameras cam;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public IEnumerator LerpToVehicle(Transform to)
	{
		this.cam.target = base.transform;
		// Raises the camera to height 10 while the glide runs.
		base.StartCoroutine(this.LerpHeight(this.cam.height, 10f));
		float speed = 1f;
		// Ends when the two points are within 0.25 of each other.
		while (Vector3.Distance(base.transform.position, to.position) >= 0.25f)
		{
			// The factor speed×dt grows by 0.2 each step. Once it passes 1, Lerp clamps and snaps
			// straight to the target.
			base.transform.position = Vector3.Lerp(base.transform.position, to.position, speed * Time.deltaTime);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, to.rotation, speed * Time.deltaTime);
			speed += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		this.cam.target = to;
		yield break;
	}

	public IEnumerator LerpHeight(float from, float to)
	{
		float difference = Mathf.Abs(from - to);
		// Ten equal steps cover the gap; 4 to 10 moves 0.6 every 0.025 s. A from equal to to does
		// nothing.
		float step = difference / 10f;
		if (to > from)
		{
			while (this.cam.height < to)
			{
				this.cam.height += step;
				yield return new WaitForSeconds(0.025f);
			}
		}
		else if (to < from)
		{
			while (this.cam.height > to)
			{
				this.cam.height -= step;
				yield return new WaitForSeconds(0.025f);
			}
		}
		yield break;
	}
}

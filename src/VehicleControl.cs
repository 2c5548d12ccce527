using System;
using UnityEngine;

// The player's car: speed from its Rigidbody, tyre grip, headlights and blinkers.
public class VehicleControl : MonoBehaviour
{
	[Serializable]
	public class CarSetting
	{
		// Tyre grip; 3 is normal, SkidSign lowers it on slippery road.
		public float stiffness = 3f;
	}

	public CarSetting carSetting = new CarSetting ();
	// 0 off, 1 low beam, 2 high beam.
	public int isUpperHeadlight;
	public bool isLeftBlinkerOn, isRightBlinkerOn;
	Rigidbody body;

	// km/h from the Rigidbody's velocity (m/s).
	public float speed {
		get {
			if (body == null)
				body = GetComponent<Rigidbody> ();
			return body == null ? 0f : body.velocity.magnitude * 3.6f;
		}
	}

	public void StartLeftBlinker (bool on)
	{
		isLeftBlinkerOn = on;
		if (on)
			isRightBlinkerOn = false;
	}

	public void StartRightBlinker (bool on)
	{
		isRightBlinkerOn = on;
		if (on)
			isLeftBlinkerOn = false;
	}
}

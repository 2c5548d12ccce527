/*
 * Turns mouse drags into an orbit yaw (x) and pitch (y), and counter-rotates a garage base object
 * by that yaw. Start seeds both angles from the transform's current euler angles and records the
 * local pose that ResetPos later restores. Each Update first sets distance from the car found in
 * the scene. Only while canRotate is set does it gather drag motion into delta, let delta fade,
 * and turn delta into angle changes.
 */
using System;
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
	public Transform target;

	private Rigidbody rigidbody;

	private float x;

	private float y;

	public float distance = 5f;

	public float xSpeed = 120f;

	public float ySpeed = 120f;

	public float yMinLimit = -20f;

	public float yMaxLimit = 80f;

	public float distanceMin = 0.5f;

	public float distanceMax = 15f;

	public bool canRotate;

	private Vector3 delta = Vector3.zero;

	private Vector3 lastPos = Vector3.zero;

	private Quaternion rotation;

	public Transform garageBaseObject;

	private Vector3 negDistance;

	private Vector3 position;

	public Cars curCar;

	private Vector3 originalPos;

	private Vector3 originalRot;

	private void Start()
	{
		// Starts fully out at -distance; Update then eases it toward the distance picked for the
		// current car.
		this.negDistance = new Vector3(0f, 0f, -this.distance);
		// Yaw comes from the transform's Y euler angle and pitch from its X euler angle, so
		// orbiting resumes from the current facing.
		Vector3 eulerAngles = base.transform.eulerAngles;
		this.x = eulerAngles.y;
		this.y = eulerAngles.x;
		// Freezing rotation keeps physics from turning a body that this script steers.
		this.rigidbody = base.GetComponent<Rigidbody>();
		if (this.rigidbody != null)
		{
			this.rigidbody.freezeRotation = true;
		}
		// Saved for ResetPos, which writes them back.
		this.originalPos = base.transform.localPosition;
		this.originalRot = base.transform.localEulerAngles;
	}

	private void Update()
	{
		if (this.curCar == null)
		{
			// Looked up again every frame until some Cars component exists in the scene.
			this.curCar = UnityEngine.Object.FindObjectOfType<Cars>();
		}
		// An exact name match gives the bus a 7 unit distance; every other car, and no car, gets
		// 5. Any Inspector value is overwritten each frame.
		if (this.curCar != null && this.curCar.carName == "Topsy_Turvy_Bus")
		{
			this.distance = 7f;
		}
		else
		{
			this.distance = 5f;
		}
		if (this.canRotate)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Taking the press point first stops the first drag frame from jumping from a
				// stale lastPos.
				this.lastPos = Input.mousePosition;
			}
			else if (Input.GetMouseButton(0) && Input.mousePosition.y > Screen.height / 5)
			{
				// Only drags above the bottom fifth of the screen count (integer division: 1080 px
				// gives 216). Delta is twice the pixel movement since the last frame.
				this.delta = (Input.mousePosition - this.lastPos) * 2f;
				this.lastPos = Input.mousePosition;
			}
			// Horizontal speed is capped at ±30; a 45 px jump becomes 30.
			float x = Mathf.Clamp(this.delta.x, -30f, 30f);
			this.delta = new Vector3(x, this.delta.y, this.delta.z);
			if (Input.touchCount == 0 || Input.GetMouseButtonUp(0))
			{
				// With no touch down, delta fades by a fraction of 0.1×dt per frame (about 0.17%
				// at 60 fps), so motion coasts on slowly.
				this.delta.x = Mathf.Lerp(this.delta.x, 0f, 0.1f * Time.deltaTime);
				this.delta.y = Mathf.Lerp(this.delta.y, 0f, 0.1f * Time.deltaTime);
			}
			// Yaw turns at 6× and pitch at 3× delta per second; delta.x 30 at dt 0.02 adds 3.6
			// degrees. Upward drags lower the pitch.
			this.x += this.delta.x * Time.deltaTime * 6f;
			this.y -= this.delta.y * Time.deltaTime * 3f;
			this.y = MouseOrbitImproved.ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
			this.rotation = Quaternion.Euler(this.y, this.x, 0f);
			// The base gets the negative yaw, so it turns against the drag.
			this.garageBaseObject.localRotation = Quaternion.Euler(0f, -this.x, 0f);
			this.negDistance = Vector3.Lerp(this.negDistance, new Vector3(0f, 0f, -this.distance), 2f * Time.deltaTime);
		}
	}

	public void ResetPos()
	{
		base.transform.localPosition = this.originalPos;
		base.transform.localEulerAngles = this.originalRot;
		// Rerunning Start rereads x and y from the restored angles and resets negDistance.
		this.Start();
	}

	/// <summary>
	/// Wraps the angle by at most one turn and then clamps it: 400 becomes 40, and -370 becomes
	/// -10, which stays inside -20..80.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
}

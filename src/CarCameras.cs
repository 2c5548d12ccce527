using UnityEngine;

// The chase camera: once started it follows its target from behind at the given height.
public class CarCameras : MonoBehaviour
{
	public Transform target;
	public float height = 5f;
	public float distance = 8f;
	public bool startUpdatingCamera;

	public void StartCam ()
	{
		if (target == null && GameManager.gameManager != null && GameManager.gameManager.myCar != null)
			target = GameManager.gameManager.myCar.transform;
		startUpdatingCamera = true;
	}

	void LateUpdate ()
	{
		if (!startUpdatingCamera || target == null)
			return;
		transform.position = target.position - (target.rotation * Vector3.forward) * distance + Vector3.up * height;
		transform.rotation = Quaternion.LookRotation (target.position - transform.position);
	}
}

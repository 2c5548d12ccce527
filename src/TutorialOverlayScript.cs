/*
 * Shows the tutorial overlay for the chosen hand side and control scheme while enabled, with the
 * banner ad hidden. On disable it turns every overlay off and brings the banner back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialOverlayScript : MonoBehaviour {

	public GameObject leftHandSteeringOverlay;
	public GameObject rightHandSteeringOverlay;
	public GameObject leftHandArrowOverlay;
	public GameObject rightHandArrowOverlay;
	public GameObject leftHandTiltOverlay;
	public GameObject rightHandTiltOverlay;
	public GameObject leftBrakeImage;
	public GameObject leftSteeringImage;
	public GameObject leftDriveImage;
	public GameObject rightBrakeImage;
	public GameObject rightSteeringImage;
	public GameObject rightDriveImage;
	void OnEnable()
	{
		Debug.Log("Tutorial enabled");
		RALVENIXAdHelper.ToggleBanner (false);
		// A "drive" pref of 2 picks the left-hand set, and 0 or 1 picks the right-hand set. An
		// unset pref reads 0 and so gets the right-hand set; other values show nothing.
		if (PlayerPrefs.GetInt ("drive") == 2) {
			// CurrentControl 0 shows the steering overlay with its brake, steering and drive
			// images, 1 the arrows and 2 tilt. Any other value leaves everything hidden.
			if (RALVENIXGameConstants.CurrentControl == 0) {
				leftHandSteeringOverlay.SetActive (true);
				leftBrakeImage.SetActive (true);
				leftSteeringImage.SetActive (true);
				leftDriveImage.SetActive (true);
			} else if (RALVENIXGameConstants.CurrentControl == 1) {
				leftHandArrowOverlay.SetActive (true);
			}
			else if (RALVENIXGameConstants.CurrentControl == 2) {
				leftHandTiltOverlay.SetActive (true);
			}
		} else if (PlayerPrefs.GetInt ("drive") == 1 || PlayerPrefs.GetInt ("drive") == 0) {
			if (RALVENIXGameConstants.CurrentControl == 0) {
				rightHandSteeringOverlay.SetActive (true);
				rightBrakeImage.SetActive (true);
				rightSteeringImage.SetActive (true);
				rightDriveImage.SetActive (true);
			} else if (RALVENIXGameConstants.CurrentControl == 1) {
				rightHandArrowOverlay.SetActive (true);
			}
			else if (RALVENIXGameConstants.CurrentControl == 2) {
				rightHandTiltOverlay.SetActive (true);
			}
		}
	}

	void OnDisable()
	{
		Debug.Log("Tutorial disabled");
		RALVENIXAdHelper.ToggleBanner (true);
		// The event is logged only while this pref is 0, which includes an unset pref.
		if (PlayerPrefs.GetInt ("First Time Tutorial Shown") == 0) {
			GAHelper.LogEvent ("Tap How To Play", "Tapped");
		}
		// All twelve objects are turned off whichever set was shown, so only the set chosen by the
		// next enable is visible.
		leftBrakeImage.SetActive (false);
		leftSteeringImage.SetActive (false);
		leftDriveImage.SetActive (false);
		rightBrakeImage.SetActive (false);
		rightSteeringImage.SetActive (false);
		rightDriveImage.SetActive (false);
		leftHandSteeringOverlay.SetActive (false);
		rightHandSteeringOverlay.SetActive (false);
		leftHandArrowOverlay.SetActive (false);
		rightHandArrowOverlay.SetActive (false);
		leftHandTiltOverlay.SetActive (false);
		rightHandTiltOverlay.SetActive (false);
	}
}

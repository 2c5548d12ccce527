/*
 * Debug overlay that, one second after it starts, shows the car popup number and InterimScreen's
 * highest car unlock price, and can reload the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InterimTester : MonoBehaviour
{
	public Text testinfo;

	void Awake (){
		// Deactivated at once, so Start and ShowInfo run only if something activates the object
		// later.
		gameObject.SetActive (false);
	}

	void Start()
	{
		Invoke ("ShowInfo", 1f);

	}

	void ShowInfo()
	{
		if (InterimScreen.instance && testinfo) {
			// The displayed car number is CarUnlockPopUpNumber plus one.
			testinfo.text = "Garage Car No: " + (RALVENIXGameConstants.CarUnlockPopUpNumber + 1) + "\n HighestUnlockPrice: " + InterimScreen.instance.highestCarUnlockPrice;
		}
	}

	public void SimulateInterim()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
}

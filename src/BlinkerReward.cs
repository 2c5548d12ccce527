/*
 * Tracks which blinker the player's car has on while it is inside this trigger. Entry by a "Car"
 * collider stores its VehicleControl and sets isActive, and shows the blinker notification once
 * per saved profile. Each stay step records the latest left or right choice, and exit clears the
 * car and isActive.
 */
using UnityEngine;

public class BlinkerReward : MonoBehaviour {

	[HideInInspector]
	public VehicleControl myCar;

	public bool rightBlinkerStarted;
	public bool leftBlinkerStarted;
	public bool isActive;
	/// <summary>
	/// Kept in saved preferences so it persists across sessions; the setter saves at once, so the
	/// notification appears only the first time.
	/// </summary>
	public static bool blinkerTutorialComplete
	{
		get
		{
			return PlayerPrefsX.GetBool("blinkerTutorialComplete",false);
		}
		set
		{
			PlayerPrefsX.SetBool("blinkerTutorialComplete",value);PlayerPrefs.Save ();
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if (myCar == null && col.gameObject.tag == "Car") 
		{
			if(!blinkerTutorialComplete)
			{
				if(UIManager.ui!=null)
				{
					UIManager.ui.ShowBlinkersNotification();
				}
				blinkerTutorialComplete = true;
			}
			// The VehicleControl sits two levels above the collider that carries the "Car" tag, so
			// this lookup depends on that hierarchy.
			myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
			isActive = true;
		}
	}
	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Car"  && myCar!=null) 
		{
			// Left wins when both are on; when neither is on, the flags keep their previous
			// values.
			if(myCar.isLeftBlinkerOn)
			{
				leftBlinkerStarted = true;
				rightBlinkerStarted = false;
			}
			else if(myCar.isRightBlinkerOn)
			{
				leftBlinkerStarted = false;
				rightBlinkerStarted = true;
			}
		}

	}
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Car") 
		{
			myCar = null;
			isActive = false;
		}

	
	}
}

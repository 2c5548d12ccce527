/*
 * Hides the banner ad while the popup is enabled and shows it again on disable.
 */
using UnityEngine;
using Prime31;

public class RateUsPopup : MonoBehaviour {
	
	public RateUsPopup()
	{
		
	}
	// Use this for initialization
	void Start () {

	}

	void OnEnable()
	{
		RALVENIXAdHelper.ToggleBanner(false);
	}
	void OnDisable()
	{
		RALVENIXAdHelper.ToggleBanner(true);
	}
}

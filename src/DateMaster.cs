using System;
using System.Globalization;
using UnityEngine;

// Persistent service: remembers the first start and tells how many days have passed since.
public class DateMaster : MonoBehaviour
{
	public static DateMaster instance;
	const string KEY_INSTALL_DATE = "InstallDate";
	const string FMT = "yyyy-MM-dd";

	void Awake ()
	{
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		// A player with saved progress (a coin balance) from before this start is not a new user.
		RALVENIXGameConstants.isNewUser = !PlayerPrefs.HasKey (RALVENIXGameConstants.KEY_COINBALANCE);
		if (!PlayerPrefs.HasKey (KEY_INSTALL_DATE)) {
			PlayerPrefs.SetString (KEY_INSTALL_DATE, DateTime.Now.ToString (FMT, CultureInfo.InvariantCulture));
			PlayerPrefs.Save ();
		}
	}

	// Whole calendar days since the first start: 0 on the install day.
	public int returnDays ()
	{
		DateTime installed = DateTime.ParseExact (PlayerPrefs.GetString (KEY_INSTALL_DATE), FMT, CultureInfo.InvariantCulture);
		return (DateTime.Now.Date - installed).Days;
	}
}

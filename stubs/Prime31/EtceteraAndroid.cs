// Stand-in for Prime31's EtceteraAndroid and EtceteraAndroidManager: permissions are granted once requested.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static List<string> grantedPermissions = new List<string>();

		public static bool checkSelfPermission(string permission)
		{
			return grantedPermissions.Contains(permission);
		}

		public static void requestPermissions(string[] permissions, int requestCode)
		{
			foreach (string permission in permissions)
			{
				if (!grantedPermissions.Contains(permission))
					grantedPermissions.Add(permission);
				Debug.Log("EtceteraAndroid: permission granted " + permission);
			}
		}

		// Nothing is ever denied, so Android never asks for a rationale.
		public static bool shouldShowRequestPermissionRationale(string permission)
		{
			return false;
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		// The player or a test presses an alert button with this text.
		public static void clickAlertButton(string buttonText)
		{
			Debug.Log("EtceteraAndroid: alert button clicked " + buttonText);
			if (alertButtonClickedEvent != null)
				alertButtonClickedEvent(buttonText);
		}
	}
}

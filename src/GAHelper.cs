/*
 * Static analytics helpers in which only the Firebase methods do any work; the other methods have
 * empty bodies, so calls to them do nothing. LogFirebaseEvent normalizes the event name, pairs up
 * its parameters and sends them, waiting for Firebase init if needed.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Firebase.Analytics;

public class GAHelper
{
	#region Firebase

	public static void SetUserProperty(string propName, object value)
	{
		// value.ToString() is called directly, so a null value throws before Firebase is reached.
		FirebaseAnalytics.SetUserProperty(propName, value.ToString());
	}

	public static void LogFirebaseEvent(string evtName, params object[] parameters)
	{
		Action analyticsHandler = () => {
			// The name is trimmed, lowercased and spaces become underscores: " App Open" becomes
			// "app_open".
			evtName = evtName.Trim().ToLower().Replace(" ", "_");

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine(evtName);
			sb.AppendLine("{");

			if (parameters == null || parameters.Length == 0)
			{
				FirebaseAnalytics.LogEvent(evtName);
			} else {
				List<Parameter> paramsList = new List<Parameter>();
				// Parameters are read as key, value pairs; with five items, pairs (0,1) and (2,3)
				// are sent and item 4 is dropped because 4 < 4 fails.
				for (int i = 0; i < parameters.Length - 1; i += 2) {
					string propKey = parameters [i].ToString ().Trim ().ToLower ().Replace (" ", "_");
					string paramVal = parameters [i + 1].ToString ();
					paramsList.Add (new Parameter (propKey, paramVal));
					sb.AppendFormat ("{0}:{1}\n", propKey, paramVal);
				}
				FirebaseAnalytics.LogEvent (evtName, paramsList.ToArray ());
			}

			sb.AppendLine("}");
		};
		if (FirebaseHelper.IsFirebaseInitied) {
			analyticsHandler();
		} else {
			// Before init the whole event is queued, so events logged early are sent once
			// FirebaseHelper fires its init action.
			FirebaseHelper.OnFirebaseInitedAction += analyticsHandler;
		}
	}

	#endregion

	public static void StartSession(){
	}



	#region Event Regisfteration
	public static void LogEvent(string eventCategory, string eventAction = "Tapped")
	{
	}

	public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long eventValue = 1)
	{
	}
		
	#endregion

	#region Google Analytics Screen
	public static void LogScreen(string screenTitle)
	{
	}
	#endregion

	#region Analytics Timing (when this was?)
	public static void LogTiming (string timingCategory, long timing, string name, string label)
	{
	}
	#endregion

	#region For you to assign the event according to your needs
	public static void LogRichEvent(string eventName, params string[] properties)
	{
	}
	#endregion
}

// Stand-in for Firebase Analytics: events and user properties are recorded in memory and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string Name { get; private set; }
		public string Value { get; private set; }

		/// <summary>
		/// Only the string form is here; the Firebase SDK's Parameter also takes long and double
		/// values.
		/// </summary>
		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}
	}

	public static class FirebaseAnalytics
	{
		public static List<(string name, Parameter[] parameters)> loggedEvents = new List<(string name, Parameter[] parameters)>();
		public static Dictionary<string, string> userProperties = new Dictionary<string, string>();

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			loggedEvents.Add((name, parameters));
			string text = "Firebase event: " + name;
			foreach (Parameter p in parameters)
				text += " " + p.Name + "=" + p.Value;
			Debug.Log(text);
		}

		public static void SetUserProperty(string name, string property)
		{
			userProperties[name] = property;
			Debug.Log("Firebase user property: " + name + "=" + property);
		}
	}
}

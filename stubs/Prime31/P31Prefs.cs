// Stand-in for Prime31's P31Prefs: stored in PlayerPrefs under the same key, a bool as int 0/1.
using UnityEngine;

namespace Prime31
{
	public static class P31Prefs
	{
		public static int getInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void setInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static bool getBool(string key)
		{
			return PlayerPrefs.GetInt(key, 0) != 0;
		}

		public static void setBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
}

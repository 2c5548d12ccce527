using System;
using UnityEngine;

// Bool and array values kept in PlayerPrefs: a bool as 0/1, an int[] as "1,2,3", a bool[] as "0110",
// a string[] as its length under the key plus one string per entry under key + "_" + index.
public static class PlayerPrefsX
{
	public static bool GetBool (string key, bool defaultValue = false)
	{
		return PlayerPrefs.HasKey (key) ? PlayerPrefs.GetInt (key) == 1 : defaultValue;
	}

	public static void SetBool (string key, bool value)
	{
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static int[] GetIntArray (string key)
	{
		string s = PlayerPrefs.GetString (key, "");
		return s.Length == 0 ? new int[0] : Array.ConvertAll (s.Split (','), int.Parse);
	}

	public static void SetIntArray (string key, int[] values)
	{
		PlayerPrefs.SetString (key, string.Join (",", values));
	}

	public static bool[] GetBoolArray (string key)
	{
		return Array.ConvertAll (PlayerPrefs.GetString (key, "").ToCharArray (), c => c == '1');
	}

	public static void SetBoolArray (string key, bool[] values)
	{
		PlayerPrefs.SetString (key, new string (Array.ConvertAll (values, b => b ? '1' : '0')));
	}

	public static string[] GetStringArray (string key)
	{
		string[] values = new string[PlayerPrefs.GetInt (key, 0)];
		for (int i = 0; i < values.Length; i++)
			values [i] = PlayerPrefs.GetString (key + "_" + i, "");
		return values;
	}

	public static void SetStringArray (string key, string[] values)
	{
		PlayerPrefs.SetInt (key, values.Length);
		for (int i = 0; i < values.Length; i++)
			PlayerPrefs.SetString (key + "_" + i, values [i] ?? "");
	}
}

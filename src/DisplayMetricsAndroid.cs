/*
 * Reads the Android display's pixel size and density once, through Unity's Java bridge, and
 * exposes them as static properties that only the static constructor sets.
 */
using UnityEngine;

// The device's display metrics, read once from Android's Resources.getDisplayMetrics().
public class DisplayMetricsAndroid
{
	public static int WidthPixels { get; private set; }
	public static int HeightPixels { get; private set; }
	public static float XDPI { get; private set; }
	public static float YDPI { get; private set; }

	/// <summary>
	/// Runs once, on the first read of any property, so all four values come from one query.
	/// </summary>
	static DisplayMetricsAndroid ()
	{
		AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject metrics = activity.Call<AndroidJavaObject> ("getResources").Call<AndroidJavaObject> ("getDisplayMetrics");
		WidthPixels = metrics.Get<int> ("widthPixels");
		HeightPixels = metrics.Get<int> ("heightPixels");
		// Android reports physical pixels per inch separately for each axis.
		XDPI = metrics.Get<float> ("xdpi");
		YDPI = metrics.Get<float> ("ydpi");
	}
}

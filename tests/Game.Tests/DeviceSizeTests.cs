/*
 * Checks DeviceSize's two classifications: the aspect ratio it detects from Screen.width and
 * Screen.height when its behaviour starts, and phone or tablet from the screen's diagonal in
 * inches. Display writes the Android display metrics through reflection into
 * DisplayMetricsAndroid's static properties, which the diagonal is computed from.
 */
using UnityEngine;
using Xunit;

public class DeviceSizeTests : ScreenTest
{
	static void MainCamera () { new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> (); }

	// The display metrics Android reports for the device (read once per run of the app).
	static void Display (int width, int height, float dpi)
	{
		typeof (DisplayMetricsAndroid).GetProperty ("WidthPixels").SetValue (null, width);
		typeof (DisplayMetricsAndroid).GetProperty ("HeightPixels").SetValue (null, height);
		typeof (DisplayMetricsAndroid).GetProperty ("XDPI").SetValue (null, dpi);
		typeof (DisplayMetricsAndroid).GetProperty ("YDPI").SetValue (null, dpi);
	}

	[Theory]
	[InlineData (2048, 1536, DeviceSize.ScreenAspect.ASPECT_4_3)]
	[InlineData (1280, 800, DeviceSize.ScreenAspect.ASPECT_16_10)]
	[InlineData (1920, 1080, DeviceSize.ScreenAspect.ASPECT_427_240)]
	[InlineData (1024, 600, DeviceSize.ScreenAspect.ASPECT_128_75)]
	[InlineData (1080, 1920, DeviceSize.ScreenAspect.ASPECT_3_2)]
	public void DetectsTheScreensAspectRatio (int width, int height, DeviceSize.ScreenAspect aspect)
	{
		Screen.width = width;
		Screen.height = height;
		MainCamera ();

		DeviceSize d = Make<DeviceSize> ();
		StandIn.Step ();
		// Loading another scene checks that the detected ratio and the DeviceSize object both
		// outlive a scene change.
		Load ("ChapterSelect");

		Assert.Equal (aspect, DeviceSize.m_curAspectRatio);
		Assert.Contains (StandIn.Log, l => l.EndsWith ("Aspect Ratio: " + aspect));
		Assert.True (d);
	}

	[Theory]
	[InlineData (2340, 1080, 403f, true)]
	[InlineData (2560, 1600, 240f, false)]
	public void TellsAPhoneFromATablet (int width, int height, float dpi, bool phone)
	{
		Display (width, height, dpi);

		Assert.Equal (phone, DeviceSize.isPhone ());
		// devSize is the diagonal in inches: 2340x1080 at 403 dpi gives about 2577/403 ≈ 6.4, a
		// phone, and 2560x1600 at 240 dpi gives about 3019/240 ≈ 12.6, a tablet.
		Assert.Equal (System.Math.Sqrt (width * width + height * height) / dpi, DeviceSize.devSize, 2);
	}
}

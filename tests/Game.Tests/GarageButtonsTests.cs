/*
 * Checks the badge that a garage menu button adds when a new car is waiting. Each test builds the
 * button, lets one frame run, then counts the button's children named SpawnerBlip and inspects the
 * one it made. The managers and the ShowNewxCarBlip flag must be set before the button is built,
 * because the badge is decided when the button wakes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageButtonsTests : ScreenTest
{
	// The garage button of a menu: the car picture button inside its background button.
	static GarageButtons GarageButton ()
	{
		// The Car child stays inactive while its components and fields are added, so the component
		// wakes only after the placeholder badge has been removed.
		GameObject bg = new GameObject ("GarageButton");
		bg.AddComponent<Button> ();
		GameObject go = new GameObject ("Car");
		go.SetActive (false);
		go.transform.SetParent (bg.transform, false);
		go.AddComponent<Image> ();
		go.AddComponent<Button> ();
		GarageButtons g = go.AddComponent<GarageButtons> ();
		Placeholders.Fill (g);
		// Hidden from the inspector: no badge until the script makes one.
		Object.DestroyImmediate (g.SpawnerBlip);
		g.SpawnerBlip = null;
		go.SetActive (true);
		return g;
	}

	/// <summary>
	/// Counts only direct children named SpawnerBlip. A duplicate badge made on a second enable
	/// would count as 2.
	/// </summary>
	static int Badges (GarageButtons g) { return g.transform.Cast<Transform> ().Count (t => t.name == "SpawnerBlip"); }

	[Fact]
	public void ANewCarShowsTheBadge ()
	{
		Make<CarDynamicData> ();
		Make<CarAndLevelUnlockManager> ();
		GameConstants.ShowNewxCarBlip = true;

		GarageButtons g = GarageButton ();
		StandIn.Step ();

		Assert.Equal (1, Badges (g));
		Assert.True (g.SpawnerBlip.activeSelf);
		Assert.Equal ("exclamationMark", g.SpawnerBlip.GetComponent<RawImage> ().texture.name);
		Assert.Equal (0.4125f, g.SpawnerBlip.transform.localScale.x);
		Assert.NotNull (g.carImage.sprite);
		Assert.Equal (Color.white, g.GetComponent<Button> ().colors.pressedColor);
		Assert.DoesNotContain (StandIn.Exceptions, e => e.StackTrace.Contains ("GarageButtons"));
	}

	[Fact]
	public void TheBadgeGoesOnceTheNewCarIsSeen ()
	{
		Make<CarDynamicData> ();
		Make<CarAndLevelUnlockManager> ();
		GameConstants.ShowNewxCarBlip = true;
		GarageButtons g = GarageButton ();
		StandIn.Step ();

		// Clearing the flag and toggling the object runs the enable path again. The existing badge
		// must then be hidden, neither destroyed nor made a second time.
		GameConstants.ShowNewxCarBlip = false;
		g.gameObject.SetActive (false);
		g.gameObject.SetActive (true);

		Assert.False (g.SpawnerBlip.activeSelf);
		Assert.Equal (1, Badges (g));
	}

	[Fact]
	public void NoNewCarNoBadge ()
	{
		GarageButtons g = GarageButton ();
		StandIn.Step ();

		// With no managers and the flag left unset, no badge is created and the field stays null.
		Assert.Null (g.SpawnerBlip);
		Assert.Equal (0, Badges (g));
		Assert.Empty (StandIn.Exceptions);
	}
}

/*
 * Checks behaviours of UI extension components: pagination clicks, the options and awesome menus,
 * a cooldown feeding a soft mask, text typed into a radial slider, and example scenes filling
 * their scroll views. Components come from Build or Placeholders.Build, and non-public fields are
 * read and written by name through Get and Set.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;
using Xunit;

public class UIExtensionsTests : GameTest
{
	[Fact]
	public void PageButtonClickSendsItsSnapToThatPageAndDoesNothingWithoutOne ()
	{
		// A click with no snap set does nothing, so CurrentPage stays 0. With the snap restored,
		// the click moves it to Page 2.
		PaginationScript p = Build<PaginationScript> ();
		HorizontalScrollSnap snap = p.hss;
		p.Page = 2;
		p.hss = null;
		p.OnPointerClick (new PointerEventData (EventSystem.current));
		Assert.Equal (0, snap.CurrentPage);
		p.hss = snap;
		p.OnPointerClick (new PointerEventData (EventSystem.current));
		Assert.Equal (2, snap.CurrentPage);
	}

	[Fact]
	public void MagicButtonOpensAwesomeMenuFromTheSliderAndHideClosesIt ()
	{
		OptionsMenu options = Build<OptionsMenu> ();
		AwesomeMenu awesome = Build<AwesomeMenu> ();
		awesome.gameObject.SetActive (false);
		// A slider value of 0.5 gives a title of 50.00 percent. The pattern accepts either decimal
		// mark and an optional space before the sign, since number formatting depends on culture.
		options.Slider.value = 0.5f;
		options.OnMagicButtonPressed ();
		Assert.True (awesome.gameObject.activeSelf);
		Assert.Equal ((Color)new Color32 (64, 98, 17, 255), awesome.Background.color);
		Assert.Matches (@"^This menu is 50[.,]00\s?% awesome$", awesome.Title.text);
		AwesomeMenu.Hide ();
		Assert.False (awesome.gameObject.activeSelf);
		Assert.Empty (Menu.OpenMenus);
	}

	[Fact]
	public void APressStartsTheCooldownAndTheSoftMaskFollowsItEachFrame ()
	{
		CooldownEffect_SAUIM effect = Build<CooldownEffect_SAUIM> ();
		// The timeout is four frame times. Two frames in, CutOff lies between 0.25 and 0.5, and
		// after six frames it reaches 1.
		effect.cooldown.CooldownTimeout = 4 * StandIn.FrameTime;
		effect.cooldown.OnPointerDown (new PointerEventData (EventSystem.current));
		StandIn.Frames (2);
		Assert.InRange (effect.GetComponent<SoftMaskScript> ().CutOff, 0.25f, 0.5f);
		StandIn.Frames (4);
		Assert.Equal (1f, effect.GetComponent<SoftMaskScript> ().CutOff);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// UpdateSliderValue parses the text into Value, and UpdateSliderAndle parses it into Angle.
	/// Text that fails, "abc" or "9.5" for the angle, gives 0 instead of keeping the starting 0.5.
	/// </summary>
	[Theory]
	[InlineData ("UpdateSliderValue", "1", 1f)]
	[InlineData ("UpdateSliderValue", "abc", 0f)]
	[InlineData ("UpdateSliderAndle", "90", 90f)]
	[InlineData ("UpdateSliderAndle", "9.5", 0f)]
	public void TypedTextSetsTheRadialSliderOrZero (string handler, string text, float expected)
	{
		UpdateRadialValue r = Build<UpdateRadialValue> ();
		r.slider.Value = 0.5f;
		r.input.text = text;
		Call (r, handler);
		Assert.Equal (expected, handler == "UpdateSliderValue" ? r.slider.Value : r.slider.Angle);
	}

	[Theory]
	[InlineData (typeof (Example01Scene), typeof (Example01ScrollViewCell))]
	[InlineData (typeof (Example02Scene), typeof (Example02ScrollViewCell))]
	[InlineData (typeof (Example03Scene), typeof (Example03ScrollViewCell))]
	public void ExampleSceneFillsItsScrollViewWithTwentyCells (Type scene, Type cell)
	{
		// The cell prefab is made inactive and placed in cellBase before the step. After one step
		// the view holds data "Cell 0" to "Cell 19" and the controller counts 20.
		Component s = Placeholders.Build (scene);
		MonoBehaviour view = Get<MonoBehaviour> (s, "scrollView");
		Component prefab = Placeholders.Build (cell);
		prefab.gameObject.SetActive (false);
		Set (view, "cellBase", prefab.gameObject);
		StandIn.Step ();
		Assert.Equal (Enumerable.Range (0, 20).Select (i => "Cell " + i), Get<IList> (view, "cellData").Cast<object> ().Select (d => Get<string> (d, "Message")));
		Assert.Equal (20, Get<ScrollPositionController> (view, "scrollPositionController").DataCount);
		Assert.Empty (StandIn.Exceptions);
	}
}

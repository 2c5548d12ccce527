/*
 * Checks the update popup, the rate-us button with its stars, and the rate-us popup's control of
 * the IronSource banner. Each object is built on its own and stepped one frame before its state is
 * read. The update tests depend on static counters in RALVENIXGameConstants, so the order in which
 * fresh popups are created matters.
 */
using UnityEngine;
using Xunit;

public class RateUsTests : GameTest
{
	// A screen start holding the update popup, closed until the script opens it.
	static UpdatePopupScript StartWithUpdatePopup ()
	{
		UpdatePopupScript u = Build<UpdatePopupScript> ();
		// The popup is closed first, so any later open state comes from the script's own start.
		u.updatePopupObject.SetActive (false);
		StandIn.Step ();
		return u;
	}

	[Fact]
	public void UpdatePopupAsksThreeTimesForANewerVersionThenAcceptsIt ()
	{
		// One version ahead makes an update due.
		RALVENIXGameConstants.updatedVersion = RALVENIXGameConstants.currentVersion + 1;
		for (int i = 1; i <= 3; i++) {
			UpdatePopupScript u = StartWithUpdatePopup ();
			Assert.True (u.updatePopupObject.activeSelf);
			u.UpdateLater ();
			Assert.False (u.updatePopupObject.activeSelf);
			// updateLaterCount climbs 1, 2, 3 over the three dismissals.
			Assert.Equal (i, RALVENIXGameConstants.updateLaterCount);
			Object.Destroy (u.gameObject);
		}
		// On the fourth start nothing shows. currentVersion takes updatedVersion and the count
		// returns to 0, so a fifth start stays closed as well.
		Assert.False (StartWithUpdatePopup ().updatePopupObject.activeSelf);
		Assert.Equal (RALVENIXGameConstants.updatedVersion, RALVENIXGameConstants.currentVersion);
		Assert.Equal (0, RALVENIXGameConstants.updateLaterCount);
		Assert.False (StartWithUpdatePopup ().updatePopupObject.activeSelf);
		Assert.Empty (StandIn.OpenedUrls);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void UpdateNowOpensTheStorePage ()
	{
		RALVENIXGameConstants.updatedVersion = RALVENIXGameConstants.currentVersion + 1;
		UpdatePopupScript u = StartWithUpdatePopup ();
		u.UpdateNow ();
		Assert.False (u.updatePopupObject.activeSelf);
		// Exactly one URL must have been opened, and it must be the store details page.
		Assert.StartsWith ("https://play.google.com/store/apps/details?id=", Assert.Single (StandIn.OpenedUrls));
	}

	[Fact]
	public void NoUpdatePopupForTheSameVersion ()
	{
		Assert.False (StartWithUpdatePopup ().updatePopupObject.activeSelf);
		Assert.Equal (0, RALVENIXGameConstants.updateLaterCount);
	}

	[Theory]
	[InlineData (true, 0, true)]
	[InlineData (false, 0, false)]
	[InlineData (true, 1, false)]
	public void RateUsButtonAndItsStarsShowOnlyWhenDynamicRateUsIsOnAndNotRated (bool dynamicRateUs, int rated, bool shown)
	{
		// There are three cases: switched on and unrated shows both; switched off hides both;
		// rated 1 hides both even when switched on.
		GameConstants.dynamic_rateus = dynamicRateUs;
		PlayerPrefs.SetInt ("rated", rated);
		StarsRequired stars = Build<StarsRequired> ();
		RateUsButton button = Build<RateUsButton> ();
		StandIn.Step ();
		Assert.Equal (shown, button.gameObject.activeSelf);
		Assert.Equal (shown, stars.gameObject.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void RateUsPopupHidesTheBannerWhileOpen ()
	{
		// Both flags start true, so each enable or disable of the popup can be seen flipping
		// bannerVisible.
		IronSource.bannerLoaded = IronSource.bannerVisible = true;
		RateUsPopup popup = Build<RateUsPopup> ();
		Assert.False (IronSource.bannerVisible);
		popup.gameObject.SetActive (false);
		Assert.True (IronSource.bannerVisible);
		popup.gameObject.SetActive (true);
		Assert.False (IronSource.bannerVisible);
	}
}

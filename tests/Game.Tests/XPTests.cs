/*
 * Tests the XP flow: the level-up panel on the interim screen after a win, its one-time coin
 * bonus, and the XP bar in other scenes. The constructor hooks scene loading so every load of
 * InterimScreen puts a newly built panel into xp. Each test seeds stars and stored XP with the
 * helpers, wins a level or loads a scene, then advances time and checks the panel, the bar, the
 * coin counts and the shared static XP values.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class XPTests : GameTest
{
	InterimScreenXPManager xp;

	public XPTests ()
	{
		// The banner starts loaded and visible so the tests can see the panel hide it and the
		// panel's closing show it again.
		IronSource.bannerLoaded = IronSource.bannerVisible = true;
		// The handler runs on every load, so reloading InterimScreen swaps in a fresh panel and
		// drops the old one.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "InterimScreen") xp = XPPanel (); };
	}

	// The interim screen's XP panel as its scene holds it: panel, OK button and coin shower off.
	static InterimScreenXPManager XPPanel ()
	{
		InterimScreenXPManager x = Placeholders.Build<InterimScreenXPManager> ();
		x.okButton.AddComponent<Button> ();
		foreach (GameObject o in new[] { x.XPPanel, x.okButton, x.coinShowerEffect }) o.SetActive (false);
		return x;
	}

	// Stars already earned: three in each level below `levels`, then `rest` in the next one.
	static void Stars (int levels, int rest)
	{
		// Rest 0 writes no key for the next level, so Stars (9, 1) gives 27 + 1 = 28 stars.
		for (int n = 1; n <= levels; n++) PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_LEVELSTARS + "Level_1_" + n, 3);
		if (rest > 0) PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_LEVELSTARS + "Level_1_" + (levels + 1), rest);
	}

	// The bar as the last results left it: 28 stars are 2.8 XP, level 3 with the bar at 0.8.
	static void BarAfter28Stars ()
	{
		Stars (9, 1);
		RALVENIXGameConstants.previousXP = 2.8f;
		RALVENIXGameConstants.previousXPFloat = 0.8f;
		P31Prefs.setInt ("currentXPValue", 2);
	}

	// Level 11 won with three stars (31 stars, 3.1 XP), 37 coins on the road and 100 for the level.
	void WinLevel11 ()
	{
		GameManager gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.thisLevelNumber = 11; gm.nextLevelNumber = 12; gm.levelRewardCoins = 100;
		StandIn.Step ();
		ScoreManager.UpdateCoinBalance (37);
		RALVENIXGameConstants.CoinsEarned += 37;
		gm.LevelWon ();
		StandIn.Run (2.1f);
		StandIn.Step ();
	}

	[Fact]
	public void LevelUpPanelShowsTheNewLevelAndItsBonusIsClaimedOnceWithTheCoinShower ()
	{
		BarAfter28Stars ();
		WinLevel11 ();
		Assert.True (xp.XPPanel.activeSelf);
		Assert.Equal ("4", xp.XPLevelText.text);
		Assert.True (xp.BonusCoinsText.gameObject.activeSelf);
		Assert.Equal ("200", xp.BonusCoinsText.text);
		Assert.False (IronSource.bannerVisible);
		Assert.False (xp.okButton.activeSelf);
		StandIn.Run (3);
		Assert.True (xp.okButton.activeSelf);
		Button ok = xp.okButton.GetComponent<Button> ();
		ok.onClick.AddListener (xp.GiveBonus);
		// Clicking twice checks the bonus is paid only once; the button is no longer interactable
		// after the first click.
		ok.OnPointerClick (new PointerEventData (EventSystem.current));
		ok.OnPointerClick (new PointerEventData (EventSystem.current));
		// 37 road coins + 100 level reward + 200 bonus = 337; CoinsEarned gets 37 + 200 = 237, so
		// the level reward is not counted there.
		Assert.Equal (337, ScoreManager.GetCoinBalance ());
		Assert.Equal (237, RALVENIXGameConstants.CoinsEarned);
		Assert.False (ok.interactable);
		StandIn.Run (0.12f);
		Assert.True (xp.coinShowerEffect.activeSelf);
		StandIn.Run (3);
		Assert.False (xp.XPPanel.activeSelf);
		Assert.True (IronSource.bannerVisible);
		Assert.True (xp.coinShowerEffect.activeSelf);
		StandIn.Run (2.1f);
		Assert.False (xp.coinShowerEffect.activeSelf);
		// 3.1 XP means level 4 with the bar wrapped from 0.8 to 0.1.
		Assert.Equal (0.1f, RALVENIXGameConstants.previousXPFloat, 3);
		Assert.Equal (3.1f, RALVENIXGameConstants.previousXP, 3);
		Assert.Equal (4, RALVENIXGameConstants.totalXPCount);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void LevelUpPanelOpensOnceForALevel ()
	{
		BarAfter28Stars ();
		WinLevel11 ();
		Assert.True (xp.XPPanel.activeSelf);
		Load ("InterimScreen");
		StandIn.Step ();
		// The new panel stays closed because the level-up was already shown for this level.
		Assert.False (xp.XPPanel.activeSelf);
		Assert.False (xp.BonusCoinsText.gameObject.activeSelf);
		Assert.False (RALVENIXGameConstants.isIntroXPAnimPlayed);
		Assert.Equal ("4", xp.XPLevelText.text);
		// Stored 3 goes with shown "4", just as 2 went with level 3 before the win.
		Assert.Equal (3, P31Prefs.getInt ("currentXPValue", 0));
	}

	[Fact]
	public void GameOverBarFillsFromTheLastFillToTheNewAndWraps ()
	{
		BarAfter28Stars ();
		// This overwrites level 10 with three stars and adds one for level 11: 30 + 1 = 31 stars,
		// 3.1 XP.
		Stars (10, 1);
		Load ("GameOver");
		CalculateXP bar = Build<CalculateXP> ();
		StandIn.Step ();
		Assert.Equal ("LVL 4", bar.XPLevelText.text);
		StandIn.Run (1);
		// After one second the bar is still filling past 0.8 toward the wrap.
		Assert.InRange (bar.XPFillImage.fillAmount, 0.85f, 0.99f);
		StandIn.Run (2.1f);
		Assert.Equal (0.1f, bar.XPFillImage.fillAmount, 2);
		Assert.Equal (0.1f, RALVENIXGameConstants.previousXPFloat, 2);
		Assert.Equal (3.1f, RALVENIXGameConstants.previousXP, 3);
		Assert.Equal (4, RALVENIXGameConstants.totalXPCount);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("GameOver", true)]
	[InlineData ("ChapterSelect", false)]
	public void BarShowsTheFillAtOnceAfterTheInterimAnimationOrElsewhere (string scene, bool introPlayed)
	{
		BarAfter28Stars ();
		Stars (10, 1);
		RALVENIXGameConstants.isIntroXPAnimPlayed = introPlayed;
		Load (scene);
		CalculateXP bar = Build<CalculateXP> ();
		StandIn.Step ();
		Assert.Equal (0.1f, bar.XPFillImage.fillAmount, 3);
		StandIn.Run (3.1f);
		Assert.Equal (0.1f, bar.XPFillImage.fillAmount, 3);
		// The immediate fill leaves the stored fill at 0.8.
		Assert.Equal (0.8f, RALVENIXGameConstants.previousXPFloat, 3);
	}
}

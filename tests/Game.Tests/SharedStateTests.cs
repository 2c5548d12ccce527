/*
 * Checks state that lives in PlayerPrefs and P31Prefs: values still read back after StandIn.Reset,
 * the car and colour unlock keys, and that several GameMode names share the ACADEMY value.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class SharedStateTests : GameTest
{
	[Fact]
	public void LastingStateSurvivesARestartOfTheGame ()
	{
		RALVENIXGameConstants.NoAdsPurchased = true;
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Navya";
		RALVENIXGameConstants.CurrentControl = 2;
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 750);
		// PlayerPrefs.Save runs before StandIn.Reset (dataPath). Each value is then read back
		// through the same static property or ScoreManager that wrote it.
		PlayerPrefs.Save ();
		StandIn.Reset (dataPath);
		Assert.True (RALVENIXGameConstants.NoAdsPurchased);
		Assert.Equal ("Navya", RALVENIXGameConstants.CurrentlyChosenCharacter);
		Assert.True (PlayerPrefs.HasKey ("CurrentlyChosenCharacter"));
		Assert.Equal (2, RALVENIXGameConstants.CurrentControl);
		Assert.Equal (750, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void UnlockedCarAndItsColoursAreStoredUnderTheKeysTheGarageReads ()
	{
		// UnlockCar writes "CarIsUnlock_" plus the car name. UnlockCarColors writes the car name,
		// KEY_ISCOLORUNLOCKED and each index from 1 to 3, and other cars stay locked.
		RALVENIXGameConstants.UnlockCar ("Hummer_H3");
		RALVENIXGameConstants.UnlockCarColors ("Hummer_H3");
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Hummer_H3"));
		for (int i = 1; i <= 3; i++)
			Assert.True (P31Prefs.getBool ("Hummer_H3" + RALVENIXGameConstants.KEY_ISCOLORUNLOCKED + i));
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Ferrari_Enzo"));
	}

	[Fact]
	public void TheAcademyIsOneModeUnderEveryName ()
	{
		// Every listed name, GameType.Normal included, equals ACADEMY, while NIGHT stays distinct.
		foreach (GameMode name in new[] { GameMode.NONE, GameMode.MAIN, GameMode.CAREERMODE, GameMode.BASIC, GameMode.CONSTRUCTION, GameType.Normal })
			Assert.Equal (GameMode.ACADEMY, name);
		Assert.NotEqual (GameMode.ACADEMY, GameMode.NIGHT);
	}
}

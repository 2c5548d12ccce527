/*
 * Runs one level from load to end screen. Start resets the shared per-level counters, then Update
 * checks the time-trial clock and the lives each frame and moves currentGameState on. Other
 * scripts end a level by calling LevelWon or by setting GAMELOSE, and Update then sends the level
 * to OfferRevive or EndLevel. EndLevel sets OTHER, scores stars, saves progress and coins, writes
 * the result to the shared statics and loads the end scene two seconds later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// The level's state: lives, rules, coins, times, the time-trial clock, and the end of the level.
public class GameManager : MonoBehaviour
{
	public enum AllGameStates { PLAYING, REVIVE, GAMEWIN, GAMELOSE, OTHER }
	public enum allDrives { LEFT_HAND, RIGHT_HAND, ACCELEROMETER }

	[Serializable]
	public class Companion { public bool justin; }

	public static GameManager gameManager;

	public int thisLevelNumber, nextLevelNumber;
	public int maxDamage = 3, currentDamage = 3;
	public bool ignoredRule;
	public float notificationTime = 5;
	public AllGameStates currentGameState = AllGameStates.PLAYING;
	public bool isFreeMode;
	public allDrives currentDrive = allDrives.RIGHT_HAND;
	public VehicleControl myCar;
	public Rigidbody myCarRigidbody;
	public Companion CompanionSelect = new Companion ();
	// Coins paid by the level when it is won (credited at the end).
	public int levelRewardCoins;
	public int totalCreditsEarned, totalCreditsDeducted, totalCoinEarned;
	public DateTime levelStartTime, levelOverTime;
	// Time trial: a limit of 0 means the level has no clock.
	public float timer;
	public int maxTimeInSeconds, timeRemaining;

	void Awake ()
	{
		// Set in Awake, before any Start runs, so UIManager.Start and the car scripts find this
		// instance.
		gameManager = this;
		levelStartTime = DateTime.Now;
	}

	void Start ()
	{
		if (myCar == null)
			myCar = FindObjectOfType<VehicleControl> ();
		if (myCar != null && myCarRigidbody == null)
			myCarRigidbody = myCar.GetComponent<Rigidbody> ();
		// Lives always start full on load, whatever currentDamage held in the inspector.
		currentDamage = maxDamage;
		isFreeMode = isFreeMode || RALVENIXGameConstants.isPlayingFreeDrive;
		timeRemaining = maxTimeInSeconds;
		RALVENIXGameConstants.CoinsEarned = 0;
		RALVENIXGameConstants.noOfRulesNotFollowed = 0;
		GameConstants.signaldemage = 0;
		RALVENIXGameConstants.gameOverByPedestrian = false;
		RALVENIXGameConstants.lastPlayedLevel = thisLevelNumber.ToString ();
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
	}

	void Update ()
	{
		if (currentGameState == AllGameStates.PLAYING) {
			if (maxTimeInSeconds > 0) {
				timer += Time.deltaTime;
				// With a 60 s limit, a timer of 59.7 truncates to 59 and leaves 1 second; at 60.0
				// it leaves 0 and the level is lost. Math.Max keeps the shown value from going
				// negative.
				timeRemaining = Math.Max (0, maxTimeInSeconds - (int)timer);
				if (timeRemaining <= 0)
					currentGameState = AllGameStates.GAMELOSE;
			}
			if (currentDamage <= 0)
				currentGameState = AllGameStates.GAMELOSE;
		} else if (currentGameState == AllGameStates.REVIVE && currentDamage > 0) {
			currentGameState = AllGameStates.PLAYING;
		}
		// Lives gone: the revive offer when revive is on, else the level is lost.
		if (currentGameState == AllGameStates.GAMELOSE) {
			// A loss with lives left, such as a time-out or an AI car winning, skips the revive.
			// OfferRevive sets REVIVE, so this branch does not run again on the next frame.
			if (currentDamage <= 0 && GameConstants.isReviveOn)
				OfferRevive ();
			else
				EndLevel (false);
		} else if (currentGameState == AllGameStates.GAMEWIN)
			EndLevel (true);
	}

	void OfferRevive ()
	{
		currentGameState = AllGameStates.REVIVE;
		if (UIManager.ui != null) {
			UIManager.ui.HideOnScreenUI ();
			UIManager.ui.revivePanel.SetActive (true);
		}
	}

	public void LevelWon ()
	{
		// OTHER means the level has already ended, so a late win cannot reopen it.
		if (currentGameState != AllGameStates.OTHER)
			currentGameState = AllGameStates.GAMEWIN;
	}

	public void EndLevel (bool won)
	{
		currentGameState = AllGameStates.OTHER;
		levelOverTime = DateTime.Now;
		int stars = 0, reward = 0;
		if (won) {
			// Stars follow the rules broken in this level: none 3, one 2, more 1.
			int broken = GameConstants.signaldemage;
			// For example, one broken rule gives 2 stars and three give 1.
			stars = broken <= 0 ? 3 : broken == 1 ? 2 : 1;
			string key = LevelKey (thisLevelNumber);
			// Only a better result is stored, so a replay never lowers the saved stars.
			if (stars > PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_LEVELSTARS + key, 0))
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_LEVELSTARS + key, stars);
			// A nextLevelNumber of 0 means there is no level to unlock.
			if (nextLevelNumber != 0)
				PlayerPrefs.SetInt (RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + LevelKey (nextLevelNumber), 1);
			reward = levelRewardCoins;
			if (reward > 0)
				ScoreManager.UpdateCoinBalance (reward);
			// The rate-us prompts count the 3-star wins of days 1 to 3 after install.
			int day = stars == 3 && DateMaster.instance != null ? DateMaster.instance.returnDays () : 0;
			if (day == 1) RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
			else if (day == 2) RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
			else if (day == 3) RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
		}
		RALVENIXGameConstants.Level_win_lose = won;
		GameData.levelWon = won;
		RALVENIXGameConstants.currentStarCount = stars;
		RALVENIXGameConstants.rewardedCoinsEarned = reward;
		RALVENIXGameConstants.isLevelRewarded = reward > 0;
		RALVENIXGameConstants.bonusCoinsEarned = RALVENIXGameConstants.CoinsEarned;
		// The coins counted during play plus the win reward, which is 0 on a loss.
		totalCoinEarned = RALVENIXGameConstants.CoinsEarned + reward;
		RALVENIXGameConstants.gameState = won ? GameStates.GAME_WIN : GameStates.GAME_LOSE;
		RALVENIXGameConstants.GamePlayCounter++;
		// Written to disk now, before the scene change.
		PlayerPrefs.Save ();
		if (UIManager.ui != null) {
			UIManager.ui.bGameWon = won;
			UIManager.ui.HideOnScreenUI ();
			// The win/lose panel stands until the end screen loads.
			UIManager.ui.levelEndPanel.SetActive (true);
		}
		StartCoroutine (LoadEndScreen (won ? "InterimScreen" : "GameOver"));
	}

	// The key part the level-select screens and ScoreManager use for this mode, e.g. "Night_1_4".
	static string LevelKey (int level)
	{
		if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
			return "Mission_1_" + level;
		if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
			return "Night_1_" + level;
		return "Level_1_" + level;
	}

	IEnumerator LoadEndScreen (string scene)
	{
		yield return new WaitForSeconds (2f);
		// PauseGame sets the time scale to 0, so it is restored here or the next scene would start
		// frozen.
		Time.timeScale = 1f;
		SceneManager.LoadScene (scene);
	}

	public void chagecarfortimetrial (GameObject car)
	{
		// Only the controller on the given car stays enabled; every other one is switched off.
		foreach (CustomPlayerController c in FindObjectsOfType<CustomPlayerController> ())
			c.enabled = c.gameObject == car;
	}
}

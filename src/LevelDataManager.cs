/*
 * Persistent singleton that loads levels as a backdrop scene plus a level scene. In most modes,
 * the "Loading" scene is first added on top. After 0.1 s, a backdrop such as "roadsigns",
 * "roadsigns_dusk" or "roadsigns_night" is loaded in single mode, replacing the open scenes. The
 * mode-specific level scene is then added on top of it. The duplicate check in Awake keeps only
 * the first instance. The arrays are filled in Start, so StartNextLevel must not be called before
 * Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelDataManager : MonoBehaviour
{
	public static LevelDataManager instance;

	/// <summary>
	/// Indexed by level number. Entry 0 is padding, and levels 1 to 60 all map to 3.
	/// </summary>
	[HideInInspector]
	public int[] levelBGScene;

	[HideInInspector]
	public int[] levelsToRedirectToChapterSelect;

	void Awake ()
	{
		if (instance == null) {
			DontDestroyOnLoad (this.gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}
	}

	void Start ()
	{
		levelBGScene = new int[] {
			0,				//0
			3,				//1
			3,
			3,
			3,
			3,				//5
			3,
			3,
			3,
			3,
			3,				//10
			3,
			3,
			3,
			3,
			3,				//15
			3,
			3,
			3,
			3,
			3,				//20
			3,
			3,
			3,
			3,
			3,				//25
			3,
			3,
			3,
			3,
			3,				//30
			3,
			3,
			3,
			3,
			3, 				//35
			3,
			3,
			3,
			3,
			3,				//40
			3,
			3,
			3,
			3,
			3,				//45
			3,
			3,
			3,
			3,
			3,				//50
			3,
			3,
			3,
			3,
			3,				//55
			3,
			3,
			3,
			3,
			3           //60
		};
		
		// Finishing level 5 or 10 through StartNextLevel returns to the mode select scene instead
		// of the next level.
		levelsToRedirectToChapterSelect=new int[]
			{
			5,
			10
		};
	}

	//actual Restart functions

	public void RestartLevel (int levelNum)
	{

		Application.LoadLevelAdditive ("Loading");
		print ("added loading scene restart number" + levelNum);
		// Only this restart path records the level and sets the game-play state. LoadNextLevel
		// does not.
		RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelNum.ToString ();
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		// Free drive and any other mode start no coroutine here, so only the "Loading" scene is
		// added; RestartFreeDrive covers free drive.
		if (RALVENIXGameConstants.gameMode == GameMode.CAREERMODE) {
			StartCoroutine ("StartSceneCo", levelNum.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			StartCoroutine ("StartSceneCoNight", levelNum.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			StartCoroutine ("StartSceneCoChallenge", levelNum.ToString ());
		}
	}

	public void RestartFreeDrive ()
	{
		Application.LoadLevelAdditive ("Loading");
		StartCoroutine ("StartFreeDrive");	
	}

	IEnumerator StartFreeDrive ()
	{
		yield return new WaitForSeconds (0.1f);
		// If CurFreeDriveMode matches none of the three values, no backdrop loads, and
		// "Level_free" is added on top of whatever scenes are open.
		if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DAY) {
			SceneManager.LoadScene ("roadsigns");
		} else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.DUSK) {
			SceneManager.LoadScene ("roadsigns_dusk");
		} else if (RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.NIGHT) {	
			SceneManager.LoadScene ("roadsigns_night");
		}	
		SceneManager.LoadScene ("Level_free", LoadSceneMode.Additive);	
	}
	
	IEnumerator StartSceneCo (string levelno)
	{
		// Returns 0 or 1: career levels after 15 get the day or dusk backdrop, half the time each.
		int randomBackdrop = Random.Range (0, 2);
		yield return new WaitForSeconds (0.1f);
		// Outside career mode no backdrop is loaded, and the level scene is just added to the open
		// scenes.
		if (RALVENIXGameConstants.gameMode == GameMode.CAREERMODE) {
			if (levelno == "1" || levelno == "2" || levelno == "3" || levelno == "4" || levelno == "5" || levelno == "6" || levelno == "7" || levelno == "8" || levelno == "9" || levelno == "10" || levelno == "11" || levelno == "12" || levelno == "13" || levelno == "14" || levelno == "15") {
				
				SceneManager.LoadScene ("roadsigns");
				
			} else if (randomBackdrop == 0) {
				SceneManager.LoadScene ("roadsigns");
			} else {
				SceneManager.LoadScene ("roadsigns_dusk");
			}
		}
		// For example, levelno "7" adds "Level_1_7".
		SceneManager.LoadScene ("Level_1_" + levelno, LoadSceneMode.Additive);
	}
	
	IEnumerator StartSceneCoNight (string levelno)
	{
		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene ("roadsigns_night");
		// For example, levelno "4" adds "Night_1_4" over the night backdrop.
		SceneManager.LoadScene ("Night_1_" + levelno, LoadSceneMode.Additive);	
	}

	IEnumerator StartSceneCoChallenge (string levelno)
	{
		// Values 0, 1 and 2 pick day, night or dusk, each with a one-in-three chance.
		int randomBackdrop = Random.Range (0, 3);
		yield return new WaitForSeconds (0.1f);
		if (randomBackdrop == 0) {
			SceneManager.LoadScene ("roadsigns");
		} else if (randomBackdrop == 1) {
			SceneManager.LoadScene ("roadsigns_night");
		} else {
			SceneManager.LoadScene ("roadsigns_dusk");
		}
		SceneManager.LoadScene ("Mission_1_" + levelno, LoadSceneMode.Additive);	
	}

	public void LoadNextLevel (int levelNum)
	{
		Application.LoadLevelAdditive ("Loading");
		Debug.Log ("INSIDE LOAD NEXT LEVEL" + RALVENIXGameConstants.gameMode);

		// This follows RestartLevel's mode dispatch but also handles free drive. It leaves
		// DirectLevel_FromCarUnlock and gameState unchanged.
		if (RALVENIXGameConstants.gameMode == GameMode.CAREERMODE) {
			StartCoroutine ("StartSceneCo", levelNum.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT) {
			StartCoroutine ("StartSceneCoNight", levelNum.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS) {
			StartCoroutine ("StartSceneCoChallenge", levelNum.ToString ());
		} else if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE) {
			RestartFreeDrive ();
		}
	}

	public void StartNextLevel (int level)
	{
		bool inLevels = false;
		// A linear scan over the redirect list. A match anywhere sets the flag, so duplicate
		// entries are harmless.
		for (int i=0; i<levelsToRedirectToChapterSelect.Length; i++) {
			if (level == levelsToRedirectToChapterSelect [i]) {
				inLevels = true;
			}
		}
		if (inLevels) {
			GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
			// Build index 0 is loaded in single mode, with currentScene already set to MODE_SELECT
			// for that scene to read.
			SceneManager.LoadScene (0);
		} else {
			
			int randomBackdrop = Random.Range (0, 2);
			if (randomBackdrop == 0) {
				StartCoroutine (StartLevelDelayed (level, "roadsigns"));
			} else {
				StartCoroutine (StartLevelDelayed (level, "roadsigns_dusk"));
			}
		}
	}

	IEnumerator StartLevelDelayed (int level, string backdropScene)
	{
		yield return new WaitForSeconds (0.01f);
		// The level is added once the backdrop's async load has replaced the scenes, so that load cannot unload it.
		yield return Application.LoadLevelAsync (backdropScene);
		// The level is added by build index, not by name.
		Application.LoadLevelAdditive (level);
	}
}

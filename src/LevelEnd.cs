/*
 * End-of-level screen. Start shows the win or lose panel and hides the garage button on build
 * indexes 41 to 60. It also hides certain texts in the City_test, Snow and Rain modes and lays out
 * the rate button. Home and GotoChapterSelect both record in GameConstants.fromScreen where the
 * player came from. Both then load build index 0 and add the "Garage" scene. Escape triggers
 * GotoChapterSelect while the screen is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelEnd : MonoBehaviour
{
	public GameObject winScreen;
	public GameObject loseScreen;
	public GameObject garage;
	public GameObject rateus;
	public GameObject share;
	public GameObject[] hideText;
	public Text starCount;

	void Start ()
	{
		// levelWon is read before ClearLevelData on the line below. Swapping the two would lose
		// the result.
		if (GameData.levelWon) {
			winScreen.SetActive (true);
			rateus.SetActive (true);
		} else {
			loseScreen.SetActive (true);
			rateus.SetActive (false);
		}
		GameData.ClearLevelData ();
		
		if ((Application.loadedLevel >= 41 && Application.loadedLevel <= 60) && garage != null)
			garage.SetActive (false);

		if (GameConstants.constants.currentMode == GameConstants.Modes.City_test || GameConstants.constants.currentMode == GameConstants.Modes.Snow || GameConstants.constants.currentMode == GameConstants.Modes.Rain) {
			for (int i = 0; i < hideText.Length; i++)
				hideText [i].SetActive (false);
		}

		share.SetActive (false);
		// Each time the screen starts, the rate button is moved to a fixed spot and size, and
		// share is hidden.
		rateus.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-330, 143.3f);
		rateus.GetComponent<RectTransform> ().sizeDelta = new Vector2 (278.41f, 110f);
	}

	void OnEnable ()
	{
		// Sets UIManager.IsEscapePause whenever the screen is enabled.
		UIManager.IsEscapePause = true;
	}

	void Update ()
	{
		// Share is forced hidden every frame, so anything that turns it on is undone on the next
		// frame.
		if (share.gameObject.activeSelf) {
			share.gameObject.SetActive (false);
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (this.gameObject.activeInHierarchy)
				GotoChapterSelect ();
			
		}

	}

	public void Home ()
	{
		//Clear out new chapter prefs
		GameConstants.ShowNewChapterBlip = false;
		GameConstants.fromScreen = "Home";
		
		// DirectToChapter is written only when no NewCarUnlocked object exists in the scene.
		if (FindObjectOfType<NewCarUnlocked> () == null) {
			PlayerPrefs.SetInt ("DirectToChapter", 100);
		}
		
		GameConstants.homeFromLevelEnd = true;
		Dictionary <string, string> data = new Dictionary<string, string> ();
		
		if (UIManager.ui.bGameWon) {
			data.Add ("Property", "level win screen");
		} else {
			data.Add ("Property", "level lose screen");
		}
		GameConstants.fromScreen = string.Empty;
		// Build indexes above 40 count as "city" whatever the mode. Free mode is checked last and
		// overrides everything; in free mode at index 45, for example, fromScreen ends as "free"
		// and currentMode becomes Free.
		if (Application.loadedLevel > 40) {
			GameConstants.fromScreen = "city";
		} else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage) {
			GameConstants.fromScreen = "basement";
		} else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking) {
			GameConstants.fromScreen = "parking";
		} 
		
		if (GameManager.gameManager.isFreeMode) {
			GameConstants.fromScreen = "free";
			GameConstants.constants.currentMode = GameConstants.Modes.Free;
		}
		
		// The scene at build index 0 replaces everything, and "Garage" is then added on top of it.
		Application.LoadLevel (0);
		Application.LoadLevelAdditive ("Garage");

	}

	public void Next ()
	{

	}

	public void GotoChapterSelect ()
	{
		Dictionary <string, string> data = new Dictionary<string, string> ();
		
		if (UIManager.ui.bGameWon) {
			data.Add ("Property", "level win screen");
		} else {
			data.Add ("Property", "level lose screen");
		}
		// Same source logic as Home, without clearing the chapter badge or setting DirectToChapter
		// and homeFromLevelEnd.
		GameConstants.fromScreen = string.Empty;
		if (Application.loadedLevel > 40) {
			GameConstants.fromScreen = "city";
		} else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage) {
			GameConstants.fromScreen = "basement";
		} else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking) {
			GameConstants.fromScreen = "parking";
		} 
		
		if (GameManager.gameManager.isFreeMode) {
			GameConstants.fromScreen = "free";
			GameConstants.constants.currentMode = GameConstants.Modes.Free;
		}
		
		Application.LoadLevel (0);
		Application.LoadLevelAdditive ("Garage");
		
	}

	public void UpdateStars ()
	{
	}
}

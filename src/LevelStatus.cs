/*
 * Sets up one level button from its GameObject name. The first digit run in the name is the level
 * number, used to read saved stars and unlock state from ScoreManager. An unlocked button becomes
 * interactable and its three star images show the earned count. A zero-star unlocked level also
 * gets its Animator enabled and scrolls the shared LevelSelectContainer so that level comes into
 * view. A locked button shows its lock child and hides all stars; all of this runs once in Start.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class LevelStatus : MonoBehaviour 
{
	/// <summary>
	/// Earned stars; Unlock handles 0 to 3, and any other value leaves the star sprites as set in
	/// the scene.
	/// </summary>
	protected int 				stars;
	public GameObject[] star;          // the filled in stars
	public GameObject 			LockImg;
    public Sprite StarON;
    public Sprite StarOff;
	private int 				CurrentLevelNumber;

	void Start () 
	{
		// Example "Level12": Alpha "Level", Numeric "12", so this is level 12. The name must start
		// with letters or underscores followed by digits.
		System.Text.RegularExpressions.Regex regex 		= new System.Text.RegularExpressions.Regex(@"(?<Alpha>[a-zA-Z_]*)(?<Numeric>[0-9]*)");
		System.Text.RegularExpressions.Match match 		= regex.Match(this.gameObject.name);
		string alpha 									= match.Groups["Alpha"].Value;
		string numeric 									= match.Groups["Numeric"].Value;
		
		// Replaces the inspector value with the child named "lock", so each button needs that
		// child.
		LockImg 										= transform.Find("lock").gameObject;


		stars = ScoreManager.GetStarsFor(Convert.ToInt16(numeric));
		CurrentLevelNumber								= Convert.ToInt16(numeric);

		if(ScoreManager.IsLevelUnlocked(Convert.ToInt16(numeric))){
			Unlock();
		} else {
			Lock();
		}
	}

	void Update () 
	{
	}

	void Unlock () {
		GetComponent<Button> ().interactable						= true;
		if(LockImg != null) {
			LockImg.SetActive(false); 
		}
		// Stars are made visible before their sprites are chosen, since Lock hides them.
		star[0].SetActive(true);
		star[1].SetActive(true);
		star[2].SetActive(true);

		switch (stars) {
		case 0:
			star[0].GetComponent<Image>().sprite			= StarOff;
			star[1].GetComponent<Image>().sprite			= StarOff;
			star[2].GetComponent<Image>().sprite			= StarOff;
			GetComponent<Animator> ().enabled				= true;

			// When several unlocked buttons have zero stars, each moves the container, so the one
			// whose Start runs last decides the scroll.
			if (RALVENIXGameConstants.gameMode					== GameMode.MISSIONS) {
				// Levels 5 to 45 scroll 90 units per level. Example: level 10 in missions gives
				// 865 - 6 * 90 = 325.
				if (CurrentLevelNumber > 4 && CurrentLevelNumber < 46) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (865 - ((CurrentLevelNumber - 4) * 90), -6, 0);
				} else if (CurrentLevelNumber <= 4) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (865, -6, 0);
				} else if (CurrentLevelNumber > 45) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (-865, -6, 0);
				}

			} else if(RALVENIXGameConstants.gameMode						== GameMode.NIGHT){
				// Same scheme as missions with base 845. Example: level 46 jumps to -845.
				if(CurrentLevelNumber > 4 && CurrentLevelNumber < 46)
				{
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (845 - ((CurrentLevelNumber - 4) * 90), -6, 0);
				}
				else if (CurrentLevelNumber <= 4)
				{
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (845, -6, 0);
				}
				else if(CurrentLevelNumber > 45)
				{
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform>().anchoredPosition = new Vector3 (-845, -6, 0);
				}
			}
			else
			{
				// Other modes use base 1963 and y 23. Example: level 5 gives 1963 - 90 = 1873.
				if (CurrentLevelNumber > 4 && CurrentLevelNumber < 46) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (1963 - ((CurrentLevelNumber - 4) * 90), 23, 0);
				} else if (CurrentLevelNumber <= 4) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (1963, 23, 0);
				} else if (CurrentLevelNumber > 45) {
					GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-1963, 23, 0);
				}	
			}

			
			break;
		case 1:
			star[0].GetComponent<Image>().sprite			= StarON;
			star[1].GetComponent<Image>().sprite			= StarOff;
			star[2].GetComponent<Image>().sprite			= StarOff;
			// With any star earned the Animator is off, so only unlocked, unplayed levels animate.
			GetComponent<Animator>().enabled				= false;
			break;
		case 2:
			star[0].GetComponent<Image>().sprite			= StarON;
			star[1].GetComponent<Image>().sprite			= StarON;
			star[2].GetComponent<Image>().sprite			= StarOff;
			GetComponent<Animator>().enabled				= false;
			break;
		case 3:
			star[0].GetComponent<Image>().sprite			= StarON;
			star[1].GetComponent<Image>().sprite			= StarON;
			star[2].GetComponent<Image>().sprite			= StarON;
			GetComponent<Animator>().enabled				= false;
			break;
		}
	}

	void Lock () 
	{
		
		if(LockImg != null) {
			LockImg.SetActive(true);
		}

		// Locked buttons cannot be tapped and do not animate.
		GetComponent<Button> ().interactable						= false; 
		GetComponent<Animator> ().enabled							= false;

		star[0].SetActive(false);
		star[1].SetActive(false);
		star[2].SetActive(false);
	}
}

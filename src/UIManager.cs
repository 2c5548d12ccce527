using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The level's on-screen UI: lives, notifications with the instructor's face, rewards, controls, panels.
public class UIManager : MonoBehaviour
{
	public static UIManager ui;
	public static bool IsEscapePause;

	public GameObject onScreenUIPanel, levelEndPanel, revivePanel;
	public GameObject notificationPanel, rewardPanel, blinkersPanel;
	public Text notificationText, rewardCoinsText, rewardReasonText;
	public Image instructorFace;
	public Sprite happyFace, angryFace;
	// One face pair per instructor, in the order SelectInstructor stores them.
	public Sprite[] happyFaces = new Sprite[0], angryFaces = new Sprite[0];
	public GameObject[] lifeIcons = new GameObject[0];
	// Index = CurrentControl: 0 steering, 1 buttons, 2 tilt.
	public GameObject[] leftHandControls = new GameObject[0], rightHandControls = new GameObject[0];
	[HideInInspector]
	public bool bGameWon;

	static readonly string[] instructors = { "Tanisha", "Krish", "Navya", "Rishi" };

	void Awake ()
	{
		ui = this;
		IsEscapePause = false;
	}

	void Start ()
	{
		UpdateCharacter ();
		UpdateDamage ();
		UpdateDrive ();
	}

	public void ShowNotificationPanel (string msg, bool isHint)
	{
		notificationText.text = msg;
		notificationPanel.SetActive (true);
		if (isHint)
			instructorFace.sprite = happyFace;
		CancelInvoke ("HideNotificationPanel");
		Invoke ("HideNotificationPanel", GameManager.gameManager != null ? GameManager.gameManager.notificationTime : 5f);
	}

	void HideNotificationPanel ()
	{
		notificationPanel.SetActive (false);
	}

	public void ShowRewardPenaltyNotification (int coins, string reason)
	{
		rewardCoinsText.text = (coins >= 0 ? "+" : "") + coins;
		rewardReasonText.text = reason;
		rewardPanel.SetActive (true);
		CancelInvoke ("HideRewardPanel");
		Invoke ("HideRewardPanel", 2f);
	}

	void HideRewardPanel ()
	{
		rewardPanel.SetActive (false);
	}

	public void ShowBlinkersNotification ()
	{
		blinkersPanel.SetActive (true);
		CancelInvoke ("HideBlinkersPanel");
		Invoke ("HideBlinkersPanel", 5f);
	}

	void HideBlinkersPanel ()
	{
		blinkersPanel.SetActive (false);
	}

	// A rule that set ignoredRule costs one life; then the lives shown follow currentDamage.
	public void UpdateDamage ()
	{
		GameManager gm = GameManager.gameManager;
		if (gm == null)
			return;
		if (gm.ignoredRule) {
			gm.ignoredRule = false;
			gm.currentDamage = Math.Max (0, gm.currentDamage - 1);
			// Zones that do not word their own warning get the instructor's; one already shown stays.
			if (!notificationPanel.activeSelf) {
				bool last = gm.currentDamage <= 1;
				ShowNotificationPanel (last ? "Careful! You’re down to last life." : "Watch it! You’ll lose a life if you don’t follow the road sign.", false);
				instructorFace.sprite = last ? angryFace : happyFace;
			}
		}
		for (int i = 0; i < lifeIcons.Length; i++)
			lifeIcons [i].SetActive (i < gm.currentDamage);
	}

	public void UpdateDrive ()
	{
		// The side is the saved "drive" (2 left-hand, else right-hand): the callers save it, then refresh.
		int control = RALVENIXGameConstants.CurrentControl;
		bool left = PlayerPrefs.GetInt ("drive", 1) == 2;
		for (int i = 0; i < leftHandControls.Length; i++)
			leftHandControls [i].SetActive (left && i == control);
		for (int i = 0; i < rightHandControls.Length; i++)
			rightHandControls [i].SetActive (!left && i == control);
	}

	public void UpdateCharacter ()
	{
		int i = Array.IndexOf (instructors, RALVENIXGameConstants.CurrentlyChosenCharacter);
		if (i >= 0 && i < happyFaces.Length && i < angryFaces.Length) {
			happyFace = happyFaces [i];
			angryFace = angryFaces [i];
		}
		instructorFace.sprite = happyFace;
	}

	public void HideOnScreenUI ()
	{
		onScreenUIPanel.SetActive (false);
	}

	// The pause button: the level stops under the pause screen (Pause.Resume undoes this).
	public void PauseGame ()
	{
		Time.timeScale = 0f;
		HideOnScreenUI ();
		SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
	}

	// The revive panel's buttons: a rewarded video gives the lives back (RALVENIXAdHelper's reward), or the level is lost.
	public void ReviveByVideo ()
	{
		// A revive is used only where its video is shown: not offline, nor with no video available.
		RALVENIXAdHelper.GA_ReviveUsed = Application.internetReachability != NetworkReachability.NotReachable && IronSource.Agent.isRewardedVideoAvailable ();
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	public void NoThanks ()
	{
		revivePanel.SetActive (false);
		GameManager.gameManager.EndLevel (false);
	}
}

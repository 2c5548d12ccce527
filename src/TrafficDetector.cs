/*
 * Works as a pair of triggers on a traffic signal. One trigger has detect set: a car entering it
 * marks the TrafficDetector on its detector object as red. The other trigger lacks detect: a car
 * entering it while red, without the combo, breaks the signal. That counts a broken rule, raises
 * signaldemage, shows the instructor message and ends the game at zero damage unless revive is on.
 * Enabling the component clears red.
 */
using UnityEngine;

public class TrafficDetector : MonoBehaviour
{
	public string InstructorMsg;

	private bool causedDamage;

	[HideInInspector]
	public bool right;

	[HideInInspector]
	public bool left;

	private string msg;

	public bool isRed;

	public bool detect;

	public GameObject detector;

	private string reason = "Don't break the traffic signal!";

	private void Start()
	{
		this.causedDamage = false;
		// The companion choice picks which wording the penalty shows.
		if (GameManager.gameManager.CompanionSelect.justin)
		{
			this.msg = "Breaking the signal will cost you a life!";
		}
		else
		{
			this.msg = "Oh no! You lose a life for breaking the signal!";
		}
	}

	private void OnEnable()
	{
		// Each time the component is enabled, the signal counts as not red until the detector
		// marks it again.
		this.isRed = false;
	}

	private void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "Car")
		{
			Vector3 normalized = (obj.gameObject.transform.position - base.gameObject.transform.position).normalized;
			if (this.detect)
			{
				// GetComponentInParent searches the detector object itself and then its parents.
				this.detector.GetComponentInParent<TrafficDetector>().isRed = true;
			}
			if (this.isRed && !this.detect && !GameConstants.ComboPurchased)
			{
				CustomPlayerController component = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
				RALVENIXGameConstants.noOfRulesNotFollowed++;
				UnityEngine.MonoBehaviour.print("duducted from traffic collider " + obj.gameObject.name + " this name " + base.gameObject.name);
				// Only floors a zero or negative coin balance at 0 (−50 becomes 0, 200 stays); no
				// coins are taken here.
				if (Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0)
				{
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
				}
				GameConstants.signaldemage++;
				GameManager.gameManager.notificationTime = 1;
				UIManager.ui.ShowNotificationPanel(this.msg, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
				this.causedDamage = true;
				// The penalty uses up this red: a re-entry is charged only after the detector marks it again.
				this.isRed = false;
				UIManager.ui.UpdateDamage();
				// currentDamage is only read here, so lives lost elsewhere decide the game over.
				if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
				{
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				}
			}
		}
	}
}

/*
 * Penalises the car for entering a restricted zone such as a one-way, turn restriction, no-pass,
 * no-U-turn or stop sign. Objects with isTrigger act as sensors that set and clear the parent
 * OneWay's isTriggered. The parent charges only on entry while that flag is clear, it has not yet
 * rewarded, and no combo has been bought. Damage sets notification times, shows a headlight hint
 * at night, counts the broken rule outside free mode, and ends the game when damage runs out
 * without revive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;

public class OneWay : MonoBehaviour {

	private string[] texts = new string[]{"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
	public bool isTriggered, isTrigger,instantGameOver, isTurnRestriction,isDoNotPass,isNoUTurn;
	public TurnRestriction myTurnDetector;
	public bool isStopSign;
	public string msg1,msg2;
	string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
	string highBeamText = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
	private bool rewarded;


	// Use this for initialization
	void Start()
	{
		if (GameManager.gameManager != null) 
		{
		if(GameManager.gameManager.CompanionSelect.justin)
		{
			msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
			msg2 = "Careful! You’re down to last life.";
		}
		else
		{
			msg1 = texts[Random.Range(0, texts.Length)];
			msg2 = "Careful! You’re down to last life.";
		}
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Car" && isTrigger) 
		{
			
			// Entering the sensor marks the parent as triggered, so a car that passes the sensor
			// before the parent volume is not charged.
			transform.parent.GetComponent<OneWay> ().isTriggered = true;
		}
		// A combo purchase skips every penalty below, but the sensor flagging above still runs.
		if (GameConstants.ComboPurchased) {
			return;
		}

		if (col.gameObject.tag == "Car" && !isTriggered && !isTrigger && !rewarded) 
		{
			if (GameManager.gameManager == null)return;
			CustomPlayerController cc = GameManager.gameManager.myCar.GetComponent<CustomPlayerController> ();
			// Turn restrictions never set rewarded, so they can charge on every entry while
			// myTurnDetector is active.
			if(!isTurnRestriction)
			rewarded = true;
			// A turn restriction charges only while its detector reports active; every other kind
			// charges on a qualifying entry.
			if (!isTurnRestriction || myTurnDetector.isActive) GameManager.gameManager.ignoredRule = true;
			if (!isTurnRestriction) 
			{
				Damage ();	
			} 
			else 
			{
				if (myTurnDetector.isActive) 
				{
					Damage ();	
				}
			}
			if (!isTurnRestriction || myTurnDetector.isActive) GameConstants.signaldemage++;
			print ("taking signal damage");
			// Marks the player controller only when a charge was made.
			if (!isTurnRestriction || myTurnDetector.isActive) cc.noDamage = true;		
		}


	}
	private void Damage()
	{
				GameManager.gameManager.notificationTime = 5;
			if(!GameManager.gameManager.isFreeMode)

			{
				// headlight
				if(RALVENIXGameConstants.gameMode == GameMode.NIGHT)
				{
					VehicleControl v =  FindObjectOfType<VehicleControl>();
					// Upper headlight values 0 and 1 each get their own hint and cut the
					// notification time from 5 to 2 seconds.
					if(v.isUpperHeadlight ==0)
					{
						GameManager.gameManager.notificationTime = 2;
						UIManager.ui.ShowNotificationPanel(headlightText,true);
					}
					
					if(v.isUpperHeadlight ==1)
					{

						GameManager.gameManager.notificationTime = 2;
						UIManager.ui.ShowNotificationPanel(highBeamText,true);
						
					}
					if(FindObjectOfType<NightTutorial>()!=null)
					{
						FindObjectOfType<NightTutorial>().HidePopUp();
					
					}
				}
				
				if (P31Prefs.getInt (RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0) P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, 0);
				// Every branch counts one broken rule; only the stop sign also deactivates the
				// parent object.
				if(isTurnRestriction)
				RALVENIXGameConstants.noOfRulesNotFollowed++;
				else if(isDoNotPass)
				RALVENIXGameConstants.noOfRulesNotFollowed++;
				else if(isNoUTurn)
				RALVENIXGameConstants.noOfRulesNotFollowed++;
				else if(!isStopSign)
				RALVENIXGameConstants.noOfRulesNotFollowed++;
				else
				{
					RALVENIXGameConstants.noOfRulesNotFollowed++;
					transform.parent.gameObject.SetActive(false);
				}
			}
			if (instantGameOver) {
				// Forcing damage to zero makes the check below end the game unless revive is on.
				GameManager.gameManager.currentDamage = 0;
			}
			UIManager.ui.UpdateDamage ();
			if (GameManager.gameManager.currentDamage <=0 && !GameConstants.isReviveOn) {
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				Debug.Log("death from here");
			}

	}
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Car" && isTrigger) 
		{
			transform.parent.GetComponent<OneWay> ().isTriggered = false;
		}
		else if (col.gameObject.tag == "Car" && !isTrigger) {

			isTriggered = false;
		}

	}
}

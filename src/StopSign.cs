/*
 * Trigger that rewards the player for stopping inside its volume, or for slowing down at a yield
 * sign. Entry records the car's VehicleControl, unless a combo purchase is active or the sign is a
 * stopper. While the car stays inside, a speed at or under the limit marks it stopped and hides
 * the linked child. On the first such pass, the road-sign reward is added to the saved coin
 * balance and the session totals and shown as a notice, and the parent object is disabled. Leaving
 * the volume clears the car and the flags and shows the child again.
 */
using UnityEngine;

//stop sign
public class StopSign : MonoBehaviour
{
    public bool carStopped;
    public VehicleControl playerCar;
    public bool isStopper;
    public bool disableAfterStop;
    public string msg1;
    public string msg2;
    public bool instantGameOver;

    public bool isYieldStopSign;
    public Transform myChild;

    public bool collidedWithWrongSide;

    /// <summary>
    /// Fallback warnings, one of which Start picks at random when the companion flag is off.
    /// </summary>
    string[] texts = new string[] {"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};

    /// <summary>
    /// Set once a reward is paid and never cleared, so each instance pays at most once.
    /// </summary>
    bool rewarded;
    
	void Start () 
    {
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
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

        if (myChild != null)
        {
            // Moves the child out from under this sign so it sits beside it under the same parent.
            myChild.parent = transform.parent;
        }

    }
	
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (GameConstants.ComboPurchased)
            return;

        if (col.gameObject.tag == "Car" && !isStopper)
        {
            // When the combo check above returns early, playerCar stays null, which keeps
            // OnTriggerStay from rewarding.
            playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
        }
    }

    void OnTriggerStay (Collider col)
    {
        if (col.gameObject.tag == "Car" && isStopper == false)
        {
            if (playerCar != null)
            {
                if (isYieldStopSign)
                {
                    // Yield signs accept speeds up to 20, while stop signs need 1 or less. At
                    // speed 15 the car counts as stopped here but not in the branch below.
                    if (playerCar.speed <= 20f)
                    {
                        carStopped = true;

                        if (myChild != null)
                        {
                            myChild.gameObject.SetActive(false);
                        }

                        // Both flags are set before paying, so later OnTriggerStay frames skip
                        // this block.
                        if(!rewarded && !collidedWithWrongSide)
                        {
                            rewarded = true;
                            collidedWithWrongSide = true;
                            // The balance is read and written back through P31Prefs, so the reward
                            // is saved at once.
                            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RoadSignsCoinsReward));
                            GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;

                            RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
                            transform.parent.gameObject.SetActive(false);
                            if (UIManager.ui)
                            {
                                UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Yield sign followed!");
                            }
                        }
                    }
                }

                else
                {
                    if (playerCar.speed <= 1f)
                    {
                        carStopped = true;

                        if (myChild != null)
                        {
                            myChild.gameObject.SetActive(false);
                        }

                        if (!rewarded && !collidedWithWrongSide)
                        {
                            // Unlike the yield branch, the parent is disabled before the payout,
                            // but the rest of this block still runs in this call.
                            transform.parent.gameObject.SetActive(false);
                            collidedWithWrongSide = true;
                            rewarded = true;
                            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RoadSignsCoinsReward));
                            if(UIManager.ui != null)
                            {
                                UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Stop sign followed!");
                            }
                            GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
                            RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
                        }
                    }
                }

               
            }
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (col.gameObject.tag == "Car" && isStopper == false)
        {
            // Resetting this flag allows another pass, but rewarded still blocks a second payout.
            collidedWithWrongSide = false;
            print("Car Stopped "+ col.gameObject.name);
            playerCar = null;
            carStopped = false;

            if (myChild != null)
            {
                myChild.gameObject.SetActive(true);

                // Expects the child to carry a StopSign and clears its stopped flag as well.
                myChild.gameObject.GetComponent<StopSign>().carStopped = false;
            }
        }
    }
}

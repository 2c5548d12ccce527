/*
 * Sign trigger that penalises running a stop or yield sign. A non-stopper instance tracks the car
 * and sets carStopped while the car's speed is low enough, hiding its first child. A stopper
 * instance acts on the first Car entry while carStopped is false: it flags the rule break, counts
 * it, may force a loss, refreshes the damage display, and sets the lose state when damage is at or
 * below zero without revive. When the car leaves a non-stopper, that instance resets its flags,
 * shows its child again and clears the child's carStopped.
 */
using UnityEngine;

//stop sign
public class StopSign1 : MonoBehaviour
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

    string[] texts = new string[] {"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};

    void Start ()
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

        if (isStopper == false)
        {
            // Non-stoppers take their first child as the linked sign, overriding any Inspector
            // value. GetChild throws if there are no children.
            myChild = transform.GetChild(0);
        }
    }

    void Update()
    {

    }

    void OnTriggerEnter (Collider col)
    {
        if (GameConstants.ComboPurchased)
            return;

        if (col.gameObject.tag == "Car" && isStopper == false)
        {
            playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
        }

        if (isStopper && col.gameObject.tag ==  "Car")
        {
            // A stopper that already fired is skipped until the exit of a non-stopper clears this
            // flag through myChild.
            if (carStopped == true)
                return;

            if (GameManager.gameManager == null)
                return;

            CustomPlayerController myController = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();

            GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;

            if (instantGameOver == true)
            {
                // Zero damage combined with the check below ends the game. Even when revive blocks
                // that check, the state is already GAMELOSE.
                GameManager.gameManager.currentDamage = 0;

                GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                print("here");
            }

            UIManager.ui.UpdateDamage();

            // Damage at or below 0 ends the game unless revive is on.
            if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
            {
                GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                print("death from here");
            }

            carStopped = true;

            // Once disabled, this stopper receives no further trigger callbacks.
            if (disableAfterStop)
                gameObject.SetActive(false);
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
                    // At speed 10 only a yield sign counts as stopped, because a stop sign needs
                    // speed 1 or less.
                    if (playerCar.speed <= 20f)
                    {
                        carStopped = true;

                        if (myChild != null)
                        {
                            // Hiding the child before the car reaches it avoids the penalty, since
                            // an inactive object gets no trigger callbacks.
                            myChild.gameObject.SetActive(false);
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
                    }
                }

               
            }
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (col.gameObject.tag == "Car" && isStopper == false)
        {
            playerCar = null;
            carStopped = false;

            if (myChild != null)
            {
                myChild.gameObject.SetActive(true);

                myChild.gameObject.GetComponent<StopSign1>().carStopped = false;
            }
        }
    }
}

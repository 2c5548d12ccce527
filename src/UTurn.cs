/*
 * Penalty trigger for a no-U-turn area. Instances flagged as correct or wrong side ignore the car,
 * and so does every instance once a combo purchase is active. Otherwise a Car entry flags the rule
 * break, counts it, shows a message chosen by the remaining damage and sets the instructor's face.
 * It then may zero the damage, refreshes the display, and sets the lose state at or below zero
 * damage when revive is off.
 */
using UnityEngine;


public class UTurn : MonoBehaviour
{
    public bool isCorrectSide;
    public bool isWrongSide;
    public bool isTrigger;
    public bool instantDeath;

    public string msg1;
    public string msg2;

    /// <summary>
    /// Fallback first messages, one of which Start picks at random.
    /// </summary>
    string[] texts = new string[] {"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};

    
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
                msg2 = "Watch it! You’ll lose a life when you miss the road sign.";
            }
        }

        
    }



    void OnTriggerEnter(Collider col)
    {
        if (GameConstants.ComboPurchased)
            return;

        if (isCorrectSide)
            return;

        if (isWrongSide)
            return;

        if (col.gameObject.tag == "Car")
        {
            if (GameManager.gameManager == null)
                return;

            CustomPlayerController myController = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();

            GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;

            // With 3 or 4 lives left (a max of 4), the milder message shows.
            if (GameManager.gameManager.currentDamage == 3 || GameManager.gameManager.currentDamage == 4)
            {
                UIManager.ui.ShowNotificationPanel(msg1, false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
            }

            if (GameManager.gameManager.currentDamage == 2 || GameManager.gameManager.currentDamage == 1)
            {

                    
                // Of these two values, 2 still gets the mild message with a happy face, while 1
                // gets msg2 with an angry face.
                if (GameManager.gameManager.currentDamage == 2)
                {
                    UIManager.ui.ShowNotificationPanel(msg1, false);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
                }
                else
                {
                    
                    UIManager.ui.ShowNotificationPanel(msg2, false);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;

                }

            }

            // The message above was chosen from the damage before this reset, so an instant-death
            // trigger can still show the mild message.
            if (instantDeath == true)
            {
                GameManager.gameManager.currentDamage = 0;
            }

            UIManager.ui.UpdateDamage();

            // Damage of 0, for example after an instant-death reset, ends the game unless revive
            // is on.
            if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
            {
                GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                print("death from here");
            }
        }
    }
}

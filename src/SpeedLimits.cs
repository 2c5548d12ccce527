/*
 * Enforces a maximum speed while the car stays inside the trigger. Each physics step doubles
 * car.speed and compares it with speedLimit. Outside free mode an excess raises the rule counters,
 * ignoredRule and a 5-second notification. In every mode it sets damageReceived, refreshes the UI
 * and ends the game when damage is used up and revive is off. One charge per stay until the car
 * exits.
 */
using UnityEngine;
using Prime31;

public class SpeedLimits : MonoBehaviour {

    bool damageReceived;
    bool noDamagepurchased;
    VehicleControl car;

    public int speedLimit = 50;

    private string[] texts = new string[]{"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
    private string reason = "Speed limit exceeded!";

    public string msg1, msg2;

    // Use this for initialization
    void Start()
    {

        noDamagepurchased = GameConstants.ComboPurchased;
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "When you miss the speed limit sign, you lose a life.";
                msg2 = "Careful! You’re down to last life.";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Careful! You’re down to last life.";
            }
        }
        // Without a game manager the car stays null and the trigger looks it up.
        if (GameManager.gameManager != null)
            car = GameManager.gameManager.myCar;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == "Car")
        {
            if (car == null)
            {
                // The first stay step without a car only looks it up and returns, so checks start
                // on the next step.
                car = FindObjectOfType<VehicleControl>();
                return;
            }
            // Example: speed 30 doubles to 60, above the default 50, and charges; speed 25 doubles
            // to exactly 50 and does not.
            if (car.speed * 2 > speedLimit && !damageReceived)
            {
                if (GameManager.gameManager == null)
                    return;
                Debug.Log("car speed" + car.speed * 2 + " speed limit " + speedLimit);
                CustomPlayerController cc = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
                if (!GameManager.gameManager.isFreeMode)
                {
                    damageReceived = true;
                    if (P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0) P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    print("duducted from speed limit " + col.gameObject.name + " this name " + gameObject.name);
                    GameManager.gameManager.ignoredRule = true;
                    GameConstants.signaldemage++;
                    GameManager.gameManager.notificationTime = 5;
                }

                // Also set outside the free-mode branch, so free mode charges at most once per
                // entry as well.
                damageReceived = true;
                UIManager.ui.UpdateDamage();
                // The game is lost only when no damage remains and revive is not active.
                if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn){
                    GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                    Debug.Log("death from here");

                }

            }
        }
    }

    void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == "Car")
        {
            // Leaving resets the guard, so a later entry can charge again.
            damageReceived = false;
        }
    }
}

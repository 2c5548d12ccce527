/*
 * Penalises the car for crossing a double line. Every entry by a "Car" collider flags the ignored
 * rule, raises the damage counter, sets a 5-second notification and refreshes the damage UI.
 * Outside free mode it also counts a broken rule, sets damageDone, sets a coin balance at or below
 * zero to zero, and deactivates this object.
 */
using UnityEngine;
using Prime31;

public class DoubleLine : MonoBehaviour {

    bool damageDone;
    int damageCoolDown = 2;
    private string[] texts = new string[]{"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
    private string reason = "Double line crossed!";

    public string msg1, msg2;


    void Start()
    {
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Double line crossed!";
                msg2 = "Double line crossed!";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Double line crossed!";
            }
        }
    }

    // Update is called once per frame
    void Update () 
    {



    }

    void OnTriggerEnter(Collider col)
    {
        // damageDone is set only in the non-free-mode branch, so in free mode each entry repeats
        // the penalty.
        if (col.gameObject.tag == "Car" && !damageDone) 
        {
            GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;
            if(UIManager.ui!=null)
            UIManager.ui.UpdateDamage();
            if (!GameManager.gameManager.isFreeMode)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
            print("duducted from double line "+col.gameObject.name + " this name " + gameObject.name);
            damageDone = true;
            if (P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0) P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
            // Deactivating the object stops any further trigger calls, so one line charges at most
            // once outside free mode.
            this.gameObject.SetActive(false);
        }
        }
    }

    void ResetDamage()
    {
        damageDone = false;
    }
}

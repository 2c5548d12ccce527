/*
 * Side colliders of a crossroad that pay a blinker reward. While the parent BlinkerReward is
 * inactive, each side records whether the car entered through it. A later entry, with the parent
 * active, pays the blinker coins and unlocks an achievement when one of two cases holds. Either
 * the left blinker is on and the right side was the entry, or the right blinker is on and the left
 * side was the entry.
 */
using UnityEngine;

public class TurnSubColliders : MonoBehaviour
{
    BlinkerReward rewardCol;
    public TurnSubColliders leftSide;
    public TurnSubColliders rightSide;
    public TurnSubColliders straightSide;
    public bool enterFromThisSide;

    string reason = "Use correct blinkers at cross roads!";
    string reason2 = "Blinkers used correctly!";

    void Start()
    {
        // The BlinkerReward is read from the parent once, and supplies the active state and the
        // car's blinker flags.
        rewardCol = transform.parent.GetComponent<BlinkerReward>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (!rewardCol.isActive && rewardCol != null)
            {
                // Nothing here clears this flag, so it stays set for later entries.
                enterFromThisSide = true; 
            }

            else if (rewardCol.myCar.isLeftBlinkerOn && rightSide.enterFromThisSide)
            {
                GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Quick_Learner);

                print("Correct left");
                // The coins are added to the saved balance. Nothing records a payout, so each
                // qualifying entry pays again.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.BlinkersCoinsReward);
                UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
                GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
                RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
            }

            else if (rewardCol.myCar.isRightBlinkerOn && leftSide.enterFromThisSide)
            {
                GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Quick_Learner);
                
                print("Correct right");
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.BlinkersCoinsReward);
                UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
                GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
                RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
            }
           
        }
    }
}

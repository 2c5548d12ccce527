/*
 * Reads each level's unlock flag, stars and score from PlayerPrefs, using keys built from a mode
 * prefix plus the level number, and keeps the coin balance through P31Prefs. Coin changes are
 * saved and then announced through OnCoinBalanceUpdate so that listeners can refresh.
 */
using UnityEngine;
using UnityEngine.Events;
using Prime31;

public class ScoreManager : MonoBehaviour {
    public static UnityEvent OnCoinBalanceUpdate = new UnityEvent();
     
    public static bool isNextLevelUnlocked(int levelNum)
    {
        // Checks the level that NextLogicalLevel picks after levelNum, under the current mode's
        // key prefix.
        return IsLevelUnlocked(NextLogicalLevel(levelNum));
    }

    public static bool IsLevelUnlocked(int levelNum)
    {

        // Level 1 of every mode counts as unlocked without a stored key. Any other level needs a
        // stored value of exactly 1, and a missing key reads 0, so the level is locked. For
        // example, level 3 in NIGHT mode reads KEY_ISLEVELUNLOCKED + "Night_1_3".
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            if (levelNum == 1) //always make 1st level unlocked...
                return true;
            else
                return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Mission_1_" + levelNum, 0) == 1;
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            if (levelNum == 1) //always make 1st level unlocked...
                return true;
            else
                return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Night_1_" + levelNum, 0) == 1;
        }
        else
        {
            if (levelNum == 1) //always make 1st level unlocked...
                return true;
            else
                return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "Level_1_" + levelNum, 0) == 1;

        }
    }

    public static int GetStarsFor(int levelNum)
    {
        string levelName;
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
            levelName = "Mission_1_" + levelNum;
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
            levelName = "Night_1_" + levelNum;
        else
            levelName = "Level_1_" + levelNum;

        // A level with no stored stars reads as 0, because GetInt without a default returns 0.
        return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + levelName);
    }

    public static float GetScoreFor(int levelNum)
    {
        string levelName;
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
            levelName = "Mission_1_" + levelNum;
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
            levelName = "Night_1_" + levelNum;
        else
            levelName = "Level_1_" + levelNum;

        return PlayerPrefs.GetFloat(RALVENIXGameConstants.KEY_LEVELSCORE + levelName);
    }

    public static int GetCoinBalance()
    {
        return P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
    }

    public static void UpdateCoinBalance(int coins)
    {
        // Pass a negative count to subtract coins. The new balance is stored before the event
        // fires, so listeners that call GetCoinBalance see the updated value.
        P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, GetCoinBalance() + coins);
        PlayerPrefs.Save();
        OnCoinBalanceUpdate.Invoke();
    }

    public static int NextLogicalLevel(int levelNum)
    {

        // Level 50 jumps to 102. Every other input ignores levelNum and returns the GameManager's
        // nextLevelNumber.
        if (levelNum == 50) //to avoid loading level51
            return 102; //return boss1 level
        else
            return GameManager.gameManager.nextLevelNumber;
    }

}

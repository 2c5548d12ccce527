/*
 * Runs the level-up panel on the interim screen. Start compares the whole XP level with the level
 * saved under the "currentXPValue" pref. Only when the new level is higher does it hide the
 * banner, show XPPanel, start XPProgress, hide the vehicle and work out a coin bonus; in both
 * cases it then saves the new level. GiveBonus pays that bonus, plays the coin shower and closes
 * the panel after three seconds through CloseXpPanel. Fill and previousXP are shared with other
 * screens through RALVENIXGameConstants.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Globalization;
using Prime31;

public class InterimScreenXPManager : MonoBehaviour {
    public static InterimScreenXPManager _inst;
    public GameObject XPPanel;
    [Space(10)]
    public Text XPLevelText;
    public Text BonusCoinsText;
    public GameObject okButton;
    private float xpLevel;
    private int xpLevelUP;
    private float xpLevelInc;
    private GameObject interimCar;
    public GameObject coinShowerEffect;
    [Space(10)]
    public int duration = 3;
    // Use this for initialization
    void Start()
    {
        if (_inst == null)
        {
            _inst = this;
        }
        xpLevelInc = RALVENIXGameConstants.previousXPFloat;
        xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier;
        Debug.Log("mylog ---> xpLevel : " + xpLevel);
        RALVENIXGameConstants.totalXPCount = (int)xpLevel + 1;
        Debug.Log("mylog ---> totalXPCount : " + RALVENIXGameConstants.totalXPCount);
        string[] components = xpLevel.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
        xpLevelUP = int.Parse(components[0]);
        float xpLevelIncFloat = float.Parse("." + components[1], System.Globalization.CultureInfo.InvariantCulture);
        // The bonus label is visible only on a level-up, and the same test below gates the panel.
        // An unset pref reads as 0.
        BonusCoinsText.gameObject.SetActive(xpLevelUP > P31Prefs.getInt("currentXPValue", 0));
        if (xpLevelUP > P31Prefs.getInt("currentXPValue", 0))
        {
            RALVENIXAdHelper.ToggleBanner(false);
            XPPanel.SetActive(true);
            // StartCoroutine runs XPProgress up to its first yield before returning, so
            // previousXPFloat and previousXP are already updated below. previousXP then equals
            // xpLevel, and the difference added on the next line is zero.
            StartXPAnim();
            RALVENIXGameConstants.isIntroXPAnimPlayed = true;
            float totaltarget = RALVENIXGameConstants.previousXPFloat + (xpLevel - RALVENIXGameConstants.previousXP);
            RALVENIXGameConstants.previousXPFloat = totaltarget;
            // Keeps the carried fill under one: 1.3 becomes 0.3, and exactly 1 becomes 0.
            if (RALVENIXGameConstants.previousXPFloat >= 1)
            {
                RALVENIXGameConstants.previousXPFloat--;
            }
            RALVENIXGameConstants.previousXP = xpLevel;
            if(FindObjectOfType<VehicleControl>() != null)
            {
                interimCar = FindObjectOfType<VehicleControl>().gameObject;
                interimCar.SetActive(false);
            }
            Debug.Log("mylog ---> totalCoinEarned : " + GameManager.gameManager.totalCoinEarned + "   XPLevelBonus : " + (GameManager.gameManager.totalCoinEarned * RALVENIXGameConstants.XPBonusMultiplier));
            Debug.Log("mylog ---> XPLevelBonus (after cal) : " + (int)((GameManager.gameManager.totalCoinEarned * RALVENIXGameConstants.XPBonusMultiplier)/ 10) * 10);
            // Rounds the bonus down to a multiple of ten: a product of 523.7 gives (int)52.37 =
            // 52, which becomes 520.
            RALVENIXGameConstants.XPLevelBonus = (int)((GameManager.gameManager.totalCoinEarned * RALVENIXGameConstants.XPBonusMultiplier) / 10) * 10;
            BonusCoinsText.text = RALVENIXGameConstants.XPLevelBonus.ToString();
        }

        else
        {
            RALVENIXGameConstants.isIntroXPAnimPlayed = false;
        }

        // Saved after the comparison, so a later run at the same level takes the else branch and
        // shows no panel.
        P31Prefs.setInt("currentXPValue", xpLevelUP);
        RALVENIXGameConstants.previousXPInterimInt = xpLevelUP;
        XPLevelText.text = (xpLevelUP + 1).ToString();
    }

    public void StartXPAnim()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = true;
        StartCoroutine("XPProgress", xpLevel - RALVENIXGameConstants.previousXP);
    }

    private IEnumerator XPProgress(float target)
    {
        RALVENIXAdHelper.ToggleBanner (false);
        Debug.Log("XP target " + target);
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        float start = RALVENIXGameConstants.previousXPFloat;
        // The shared fill and previousXP are written before the loop, so they hold the end state
        // even if the coroutine is stopped early.
        float totaltarget = start + target;
        RALVENIXGameConstants.previousXPFloat = totaltarget;
        if (RALVENIXGameConstants.previousXPFloat > 1)
        {
            RALVENIXGameConstants.previousXPFloat--;
        }
        RALVENIXGameConstants.previousXP = xpLevel;
        float timer = 0;
        while (timer < duration)
        {
            float progress = timer / duration;
            xpLevelInc = Mathf.Lerp(start, totaltarget, progress);
            // Wraps past a full bar as on the GameOver screen. Here the level label is refreshed
            // instead of a fill image.
            if (xpLevelInc > 0.99f)
            {
                start = 0;
                totaltarget = totaltarget - 1;
                XPLevelText.text = (xpLevelUP + 1).ToString();
            }
            yield return null;
            timer += Time.deltaTime;
        }
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        Debug.Log("XP totaltarget " + totaltarget);
        okButton.SetActive(true);
        RALVENIXAdHelper.ToggleBanner(false);
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
    }

    public void GiveBonus()
    {
        Debug.Log("Give XP Bonus");
        // Pays the value last stored in the static XPLevelBonus, which Start sets only on a
        // level-up.
        ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.XPLevelBonus);
        RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.XPLevelBonus;
        // The button is disabled so further taps on it don't pay the bonus again while the panel
        // waits to close.
        Invoke("CloseXpPanel", 3f);
        okButton.GetComponent<Button>().interactable = false;

        GAHelper.LogFirebaseEvent("xp_levelup_screen", new object[]
        {
            "chapter_name", RALVENIXGameConstants.GetCurrentChapterNameForFirebase(),
            "current_level_played", RALVENIXGameConstants.isPlayingFreeDrive ? RALVENIXGameConstants.CurFreeDriveMode.ToString().ToLower() : RALVENIXGameConstants.lastPlayedLevel,
            "coins_collected", RALVENIXGameConstants.XPLevelBonus,
            "xp_count", RALVENIXGameConstants.totalXPCount
        });

        StartCoroutine(ShowCoinsEffect());
    }

    IEnumerator ShowCoinsEffect()
    {
        // The shower starts 0.1 s after the call and runs five seconds, past the three-second
        // panel close.
        yield return new WaitForSeconds(0.1f);
        coinShowerEffect.SetActive(true);
        yield return new WaitForSeconds(5f);
        coinShowerEffect.SetActive(false);
    }

    public void CloseXpPanel()
    {
        XPPanel.SetActive(false);
        RALVENIXAdHelper.ToggleBanner(true);
    }

}

/*
 * Shows the XP level and the bar's fill toward the next level, read from and written back to
 * static fields of RALVENIXGameConstants. Start derives the level from totalStarCount times
 * XPMultiplier. On the GameOver scene, when isIntroXPAnimPlayed is false, it animates the bar by
 * the XP gained since previousXP; otherwise it sets the fill straight to the fractional part.
 * XPProgress then stores the final fill and previousXP, so the next run animates only new gains.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Globalization;

public class CalculateXP : MonoBehaviour {
    [Space(10)]
    public Image XPFillImage;
    public Text XPLevelText;
    private int xpLevelUP;
    private float xpLevel;
    private float xpLevelInc;
    public int duration = 3;

    void Start()
    {
        XPFillImage.fillAmount = RALVENIXGameConstants.previousXPFloat;
        xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier;
        RALVENIXGameConstants.totalXPCount = (int)xpLevel+1;
        // Rounds to two decimals and splits at the point: 3.456 gives "3.46", so the whole level
        // is 3, the fill is 0.46 and the label reads LVL 4.
        string[] components = xpLevel.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
        xpLevelUP = int.Parse(components[0]);
        float xpLevelIncFloat = float.Parse("." + components[1], System.Globalization.CultureInfo.InvariantCulture);
        XPLevelText.text = "LVL " + (xpLevelUP + 1).ToString();
        if (
            SceneManager.GetActiveScene().name == "GameOver" && 
            !RALVENIXGameConstants.isIntroXPAnimPlayed
            )
            {
            StartCoroutine("XPProgress", xpLevel - RALVENIXGameConstants.previousXP);
        }
        else
            {
            XPFillImage.fillAmount = xpLevelIncFloat;
        }
    }

 private IEnumerator XPProgress(float target)
    {
        Debug.Log("XP target " + target);
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        float start = RALVENIXGameConstants.previousXPFloat;
        float totaltarget = start + target;
        float timer = 0;
        while (timer < duration)
        {
            float progress = timer / duration;
            xpLevelInc = Mathf.Lerp(start, totaltarget, progress);
            // Wraps past a full bar: with start 0.8 and target 0.5 the end 1.3 becomes 0.3, and
            // the lerp carries on from 0.
            if (xpLevelInc > 0.99f)
            {
                start = 0;
                totaltarget = totaltarget - 1;
            }
            
            XPFillImage.fillAmount = xpLevelInc;
            yield return null;
            timer += Time.deltaTime;
        }
        RALVENIXGameConstants.previousXPFloat = totaltarget;
        
        if (RALVENIXGameConstants.previousXPFloat > 1)
        {
            RALVENIXGameConstants.previousXPFloat--;
        }
        XPFillImage.fillAmount = RALVENIXGameConstants.previousXPFloat;
        RALVENIXGameConstants.previousXP = xpLevel;
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        Debug.Log("XP totaltarget " + totaltarget);
    }
}

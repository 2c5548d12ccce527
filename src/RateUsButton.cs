/*
 * Hides the rate-us button, and the first StarsRequired object found, when dynamic rate-us is off
 * or when the saved "rated" value is 1.
 */
using UnityEngine;

public class RateUsButton : MonoBehaviour {

    public RateUsButton()
    {

    }
    public void Start()
    {
        if (GameConstants.dynamic_rateus == false)
        {
            if (FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }
            print("here");
            this.gameObject.SetActive(false);
        }
        // GetInt returns 0 for a missing key, so a player who has never rated keeps the button.
        if (PlayerPrefs.GetInt("rated") == 1)
        {   
            if (FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }   
            this.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update () 
	{
	}
}

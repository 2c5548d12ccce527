/*
 * Runs a headlight tutorial over three taps. UpdateText advances a counter that switches both
 * texts to the next instruction, and the third tap hides the object and records completion in a
 * persisted flag. Each pair of images and texts is written together, so both panels show the same
 * content.
 */
using UnityEngine;
using UnityEngine.UI;

public class NightTutorial : MonoBehaviour
{
    public Image instructorImage;
    public Image instructorImage2;
    public Text instructionsText;
    public Text instructionsText2;
    public RectTransform bgImage;
    public RectTransform notification;

    public GameObject panel1;
    public GameObject panel2;

    private int textCounter;

    void Start()
    {
        // In free-drive mode the tutorial disables itself unless the night variant is chosen.
        // Start still runs to the end and sets the texts.
        if (RALVENIXGameConstants.gameMode == GameMode.FREEDRIVE)
        {
            if (RALVENIXGameConstants.CurFreeDriveMode != RALVENIXGameConstants.FreeDriveMode.NIGHT)
            {
                gameObject.SetActive(false);
            }
        }

        instructionsText.text = "NIGHT DRIVING WILL BE DIFFICULT WITHOUT HEADLIGHTS!\nPLEASE SWITCH THEM ON NOW.";
        instructionsText2.text = "NIGHT DRIVING WILL BE DIFFICULT WITHOUT HEADLIGHTS!\nPLEASE SWITCH THEM ON NOW.";
    }

    public void UpdateNightTutorial()
    {
        panel1.SetActive(true);
    }

    public void HidePopUp()
    {
        print("hiding.......");
        panel1.SetActive(false);
        panel2.SetActive(false);
    }

	void Update ()
    {
	    // The face sprite is copied again every frame, so it follows any change to
	    // UIManager.ui.happyFace.
	    if (UIManager.ui != null) //in some levels, UIManager may not be present...
        {
            instructorImage.sprite = UIManager.ui.happyFace;
            instructorImage2.sprite = UIManager.ui.happyFace;
        }
	}

    /// <summary>
    /// The pivot is the sprite's centre, given normalised as Sprite.Create expects. A missing
    /// resource leaves tex null, so the width read throws.
    /// </summary>
    public Sprite GetSpriteFromResources(string name)
    {
        Texture2D tex = Resources.Load(name) as Texture2D;
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }

    public static bool nightTutorialDone
    {
        get
        {
            // A missing key reads as false, meaning not done.
            return PlayerPrefsX.GetBool("nightTutorialDone", false);
        }
        set
        {
            PlayerPrefsX.SetBool("nightTutorialDone", value);
            // The flag is saved at once so completion survives quitting right after the last tap.
            PlayerPrefs.Save();
        }
    }

    public void UpdateText()
    {
        // Each call also reopens panel1, so a tap after HidePopUp brings it back.
        UpdateNightTutorial();
        textCounter++;
        if (textCounter == 1)
        {
            instructionsText.text = "GREAT! NOW TAP AGAIN TO SHIFT TO HIGH BEAM LIGHTS.";
            instructionsText2.text = "GREAT! NOW TAP AGAIN TO SHIFT TO HIGH BEAM LIGHTS.";
        }
        else if (textCounter == 2)
        {
            // The second tap hides the object four seconds later. A third tap before then hides it
            // at once and also sets the done flag, which HideNotification alone never sets.
            Invoke("HideNotification", 4.0f);
            instructionsText.text = "WELL DONE!\nDRIVE SAFELY!";
            instructionsText2.text = "WELL DONE!\nDRIVE SAFELY!";
        }
        else if (textCounter > 2)
        {
            gameObject.SetActive(false);
            nightTutorialDone = true;
        }
    }

    void HideNotification()
    {
        gameObject.SetActive(false);
    }

}

/*
 * Instructor selection screen that ticks the chosen character and then moves on to chapter
 * selection. Start disables and greys out the Continue button when PlayerPrefs holds no saved
 * choice, then turns the current character name into a tick index through PlaceTick.
 * SelectCharacter is called with an index. It stores the name for that index, refreshes UIManager
 * if one exists, logs an analytics event, sets the game state and loads the ChapterSelect scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectInstructor : MonoBehaviour
{
    public GameObject[] Chosen_CharacterTick;
    public Button ContinueCharacterSelection;
    public Text ContinueBtnText;

    void Start()
    {

        if (PlayerPrefs.HasKey("CurrentlyChosenCharacter"))
        {
            UpdateCharacterInfo();
        }
        else
        {
            ContinueCharacterSelection.interactable = false;
            ContinueBtnText.GetComponent<Text>().color = new Color(0, 0, 0, 0.25f);

        }

        // Runs after UpdateCharacterInfo, so for any of these four names the ticks are finally set
        // by PlaceTick.
        if(RALVENIXGameConstants.CurrentlyChosenCharacter == "Tanisha")
            PlaceTick(0);
        else if (RALVENIXGameConstants.CurrentlyChosenCharacter == "Krish")
            PlaceTick(1);
        else if (RALVENIXGameConstants.CurrentlyChosenCharacter == "Navya")
            PlaceTick(2);
        else if (RALVENIXGameConstants.CurrentlyChosenCharacter == "Rishi")
            PlaceTick(3);
    }
    void OnEnable()
    {
       
    }

    void UpdateCharacterInfo()
    {
        // -1 matches no array index, so a name outside the four cases leaves every tick turned
        // off.
        int num = -1;
        switch (RALVENIXGameConstants.CurrentlyChosenCharacter)
        {
            case "Katie":
                num = 0;
                break;

            case "Owen":
                num = 1;
                break;

            case "Beckie":
                num = 2;
                break;

            case "Lucas":
                num = 3;
                break;
        }
        for (int i = 0; i < Chosen_CharacterTick.Length; i++)
        {
            if (i == num)
            {
                Chosen_CharacterTick[i].SetActive(true);
            }
            else
            {
                Chosen_CharacterTick[i].SetActive(false);
            }
        }
    }

    public void SelectCharacter(int TickNo)
    {
        // PlaceTick must run first so that UpdateCharacter and the analytics event read the newly
        // chosen name.
        PlaceTick(TickNo);
        if (UIManager.ui != null)
        {
            UIManager.ui.UpdateCharacter();            
        }
        ContinueCharacterSelection.interactable = true;
        ContinueBtnText.GetComponent<Text>().color = new Color(0, 0, 0, 1);
        GAHelper.LogEvent("Select Instructor", "Instrcutor Name", RALVENIXGameConstants.CurrentlyChosenCharacter, 1);
        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
        SceneManager.LoadScene("ChapterSelect");
    }

    /// <summary>
    /// Indices 0 to 3 map to the four names. Any other index leaves the name unchanged, and an
    /// index outside the array turns every tick off.
    /// </summary>
    void PlaceTick(int num)
    {
        switch(num)
        {
            case 0:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Tanisha";
                break;

            case 1:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Krish";
                break;

            case 2:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Navya";
                break;

            case 3:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Rishi";
                break;
        }
        for (int i = 0; i < Chosen_CharacterTick.Length; i++)
        {
            Chosen_CharacterTick[i].SetActive(false);
        }
        for (int i = 0; i < Chosen_CharacterTick.Length; i++)
        {
            if (i == num)
            {
                Chosen_CharacterTick[i].SetActive(true);
            }
        }
    }
}

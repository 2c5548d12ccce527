/*
 * Moves the game between play, pause, win, lose and level select by writing
 * RALVENIXGameConstants.gameState and loading scenes by name. Escape uses the same PauseGame and
 * ResumeGame methods that UI buttons can call, and every other method sets the new state before it
 * loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause, resume, game-over, retry and level-select flow, driven by the shared gameState value in
/// RALVENIXGameConstants.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public GameObject pauseScreenPanel;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Escape does nothing in any other state, such as win, lose or level select.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (RALVENIXGameConstants.gameState == GameStates.GAME_PLAY)
            {
                PauseGame();
            }
            else if(RALVENIXGameConstants.gameState == GameStates.GAME_PAUSE)
            {
                ResumeGame();
            }
        }
    }

    public void PauseGame()
    {
        // Pausing does not change the time scale. It only shows the panel and sets the shared
        // state for other code to read.
        pauseScreenPanel.SetActive(true);
        RALVENIXGameConstants.gameState = GameStates.GAME_PAUSE;
    }

    public void ResumeGame()
    {
        pauseScreenPanel.SetActive(false);
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
    }

    public void GameOverWin()
    {
        RALVENIXGameConstants.gameState = GameStates.GAME_WIN;
        SceneManager.LoadScene("GameOver");
    }

    public void GameOverLose()
    {
        RALVENIXGameConstants.gameState = GameStates.GAME_LOSE;
        SceneManager.LoadScene("GameOver");
    }

    public void OpenLevelSelect()
    {
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
        RALVENIXAdHelper.CheckForInterstitial();
        // Modes other than MISSIONS and NIGHT fall through to the default "LevelSelect" scene.
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            SceneManager.LoadScene("LevelSelect_Missions");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.NIGHT)
        {
            SceneManager.LoadScene("LevelSelect_Night");
        }
        else
        {
            SceneManager.LoadScene("LevelSelect");
        }
    }

    public void Retry()
    {
        // The state is set before the reload so that the new GamePlay scene starts in play rather
        // than in win, lose or pause.
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
        RALVENIXAdHelper.CheckForInterstitial();
        SceneManager.LoadScene("GamePlay");
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

// The free-gift button of the level select and end screens; tells the reward screen which one opened it.
public class RewardButton : MonoBehaviour
{
	public static RewardButton instance;
	public bool isGameOver;

	void Awake ()
	{
		instance = this;
		isGameOver = SceneManager.GetActiveScene ().name == "GameOver";
	}

	// The button: the free-gift boxes open over this screen (RewardInterface unloads them).
	public void OpenRewards ()
	{
		SceneManager.LoadScene ("Rewards", LoadSceneMode.Additive);
	}
}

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

	// Its press: the free-gift screen opens over the current one.
	public void OpenRewards ()
	{
		SceneManager.LoadScene ("Rewards", LoadSceneMode.Additive);
	}
}

using UnityEngine;
using UnityEngine.UI;

// One gift box of the free-gift screen; RewardInterface sets its coins and index.
public class RewardBox : MonoBehaviour
{
	public int coins;
	public int index;
	public Button BoxButton;
	public Sprite boxOpenedSprite;

	void Awake ()
	{
		BoxButton.onClick.AddListener (OpenBox);
	}

	public void OpenBox ()
	{
		RewardInterface.instance.RewardBoxOpened (coins, index);
	}
}

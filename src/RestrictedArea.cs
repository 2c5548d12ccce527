/*
 * Reacts only to objects tagged "Car". Bumping the collider always shows a fixed restricted-area
 * notice. In normal mode the trigger shows msg only once and hides relatedObj. With signalDodge
 * set, every entry costs a life unless the combo was bought.
 */
using UnityEngine;

public class RestrictedArea : MonoBehaviour
{
	public string msg;

	public GameObject[] relatedObj;

	public bool msgDisplayed;

	public bool signalDodge;

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Car")
		{
			UIManager.ui.ShowNotificationPanel("That Area Is Restricted.Sorry", false);
			UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
		}
	}

	private void OnTriggerEnter(Collider obj)
	{
		if (!this.signalDodge)
		{
			if (obj.tag == "Car" && !this.msgDisplayed)
			{
				// The flag is raised before anything else, so only the first car entry shows msg.
				this.msgDisplayed = true;
				foreach (GameObject relatedObject in this.relatedObj)
				{
					relatedObject.SetActive(false);
				}
				// The message stays up 5 units here, against 1 unit for the signal penalty below.
				GameManager.gameManager.notificationTime = 5;
				UIManager.ui.ShowNotificationPanel(this.msg, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
		}
		else if (obj.tag == "Car")
		{
			if (GameConstants.ComboPurchased)
			{
				return;
			}
			// currentDamage counts remaining lives down: going from 1 to 0 loses the game unless
			// revive is on.
			GameManager.gameManager.currentDamage--;
			GameConstants.signaldemage++;
			GameManager.gameManager.notificationTime = 1;
			UIManager.ui.ShowNotificationPanel("Breaking the signal will cost you a life!", false);
			UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			UIManager.ui.UpdateDamage();
			if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
			{
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
			}
		}
	}
}

/*
 * Warns a car that enters facing the wrong way, once per trigger. The check uses the sign of the
 * quaternion Y component of the car's world rotation, not an angle. A negative value counts as the
 * right side. Any other value shows msg for 2 units with the angry face.
 */
using UnityEngine;

public class WrongSide : MonoBehaviour
{
	public string msg;

	private bool isMsgShowed;

	private void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "Car" && !this.isMsgShowed)
		{
			Debug.Log("local angle of the vehicle" + obj.transform.rotation.y);
			// Pure yaw of 90 degrees gives a quaternion Y of about +0.707, which counts as the
			// wrong side.
			if (obj.transform.rotation.y < 0f)
			{
				Debug.Log("right side");
			}
			else
			{
				Debug.Log("wrong side");
				// Set before the message is shown, so later entries only log.
				this.isMsgShowed = true;
				GameManager.gameManager.notificationTime = 2;
				UIManager.ui.ShowNotificationPanel(this.msg, false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
		}
	}

	private void causeDamage()
	{
		if (GameConstants.ComboPurchased)
		{
			return;
		}
		GameManager.gameManager.currentDamage--;
		UIManager.ui.UpdateDamage();
		if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
		{
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		}
	}
}

using UnityEngine;

// A pedestrian's crossing behaviour, switched on by PedestrianTrigger and off by PedestrianRoadSign.
public class SmartPedestrian : MonoBehaviour
{
	// The player's car hitting it while it crosses takes every life, so GameManager ends the level (or offers the revive),
	// and the end screen shows the pedestrian loss. Unity sends trigger messages to a disabled behaviour too.
	void OnTriggerEnter (Collider col)
	{
		if (enabled && col.gameObject.tag == "Car") {
			RALVENIXGameConstants.gameOverByPedestrian = true;
			GameManager.gameManager.currentDamage = 0;
			UIManager.ui.UpdateDamage ();
		}
	}
}

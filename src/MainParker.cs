using System.Collections;
using UnityEngine;

// A parking spot made of ParkCheck triggers: all four held with the car stopped (or one, in
// checkpoint mode) wins the level; an AI car reaching it first loses it.
public class MainParker : MonoBehaviour
{
	public int checks;
	public bool _checkpoint;
	public bool noVelo;
	bool finished;

	public IEnumerator fullParked ()
	{
		if (!_checkpoint) {
			noVelo = false;
			while (checks == 4 && !noVelo)
				yield return null;
			if (checks != 4)
				yield break;
		}
		Finish (true);
	}

	// A spot with a single trigger is parked once the car rests inside it.
	public void SingleColliderPark ()
	{
		if (GetComponentsInChildren<ParkCheck> ().Length != 1 || GameManager.gameManager == null)
			return;
		Rigidbody r = GameManager.gameManager.myCarRigidbody;
		if (r != null && r.velocity.magnitude < 0.4f)
			Finish (true);
	}

	public void AIwin ()
	{
		Finish (false);
	}

	void Finish (bool won)
	{
		if (finished || GameManager.gameManager == null)
			return;
		finished = true;
		if (won)
			GameManager.gameManager.LevelWon ();
		else
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
	}
}

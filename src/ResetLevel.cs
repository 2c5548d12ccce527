/*
 * Reset reloads the current scene by its build index, restarting the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void Reset()
	{
		Application.LoadLevel(Application.loadedLevel);

	}
}

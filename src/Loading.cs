/*
 * Persistent singleton that loads a scene asynchronously while its child objects are shown. The
 * duplicate check in Awake keeps only the first instance. LoadLevelWithPercentage starts the load
 * and shows the children, and the coroutine hides them once the load completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	public static Loading load;
	public Text loadingPercent;

	void Awake ()
	{
		if (load == null) {
			DontDestroyOnLoad (this.gameObject);
			load = this;
		} else if (load != this) {
			Destroy (this.gameObject);
		}
		
	}

	void Start ()
	{

	}

	void Update ()
	{
	}     

	public void LoadLevelWithPercentage (string level)
	{        
		// The coroutine runs synchronously up to its first yield, so the load has started and the
		// text is set before the children are activated.
		StartCoroutine ("LoadLevelWithPercentageInternal", level);
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive (true);
		}
	}

	IEnumerator LoadLevelWithPercentageInternal (string levelName)
	{
		AsyncOperation async = Application.LoadLevelAsync (levelName);
		
			
		// Written once, right after the load begins, so the text shows the progress at that moment
		// and is not refreshed.
		loadingPercent.text = (async.progress * 100).ToString ();
		yield return async;
		Debug.Log ("Loading complete");
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive (false);
		}
		
	}
}

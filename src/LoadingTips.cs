/*
 * Shows a loading percentage that climbs in random steps. Start is a coroutine that restarts
 * itself every 0.6 s. Each pass adds 10 to 29 and snaps to 100 once the total reaches 75. Example:
 * 0 → 22 → 41 → 63 → 88, which snaps to 100. Every later pass adds again and snaps back to 100, so
 * the text stays at 100%.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour
{
	public Text loadingPercentage;
	int loadingInt;

	void Awake ()
	{
	}

	void doLogic ()
	{
		Debug.Log ("doLogic");
		StartText ();
	}

	void StartText ()
	{
		float t = 0.0f;
		Debug.Log ("loadingInt " + loadingInt + "t " + t);
		while (loadingInt < 100) {
			// t starts at 0, so the first passes leave the value unchanged. Lerp clamps t, so by t
			// = 1 (about 2000 passes) the result is 100 and the loop ends, all within one frame.
			loadingInt = (int)Mathf.Lerp (loadingInt, 100, t);  
			t += 0.0005f;                                  
			Debug.Log ("loadingInt " + loadingInt + "t " + t);
		}
	}

	IEnumerator Start ()
	{
		loadingInt += Random.Range (10, 30);
		if (loadingInt >= 75) {
			loadingInt = 100;
		}
		loadingPercentage.text = "LOADING..." + loadingInt.ToString () + "%";
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (Start ());
	}

	void ShowOk ()
	{
		// Destroys the parent object, which takes this object with it.
		Destroy (this.gameObject.transform.parent.gameObject);
		CancelInvoke ("ShowOk");
	}
}

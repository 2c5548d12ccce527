/*
 * Keeps one instance alive across scene loads and waits for the Firebase dependency check. On
 * success it sets IsFirebaseInitied and runs everything added to OnFirebaseInitedAction before
 * then; on failure it logs and leaves the flag false.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Firebase;
using UnityEngine;

// Persistent service: checks Firebase once, then runs the work queued while it was not ready.
public class FirebaseHelper : MonoBehaviour
{
	public static bool IsFirebaseInitied;
	public static Action OnFirebaseInitedAction;
	static FirebaseHelper instance;

	void Awake ()
	{
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	IEnumerator Start ()
	{
		Task<DependencyStatus> check = FirebaseApp.CheckAndFixDependenciesAsync ();
		yield return new WaitUntil (() => check.IsCompleted);
		if (check.Result != DependencyStatus.Available) {
			Debug.LogError ("Firebase not available: " + check.Result);
			yield break;
		}
		IsFirebaseInitied = true;
		// The field is cleared before the call, so each queued action runs only once.
		Action queued = OnFirebaseInitedAction;
		OnFirebaseInitedAction = null;
		if (queued != null)
			queued ();
	}
}

/*
 * Persistent helper that watches log output while a level loads. Start keeps it alive across scene
 * loads and resets Time.timeScale to 1. It removes itself 3 seconds after any scene load
 * completes. If a log message says a scene could not be loaded, it shows a popup. "Not Now"
 * returns to ChapterSelect. "Reset" bumps the stored assetBundleVersion, for example from the
 * default 1 to 2, before returning.
 */
using UnityEngine;
using System;
using Prime31;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
	public string output = string.Empty;
	public string stack = string.Empty;

	void Start ()
	{
		DontDestroyOnLoad (this.gameObject);
		print ("Loading added ");
		Time.timeScale = 1;
	}

	void Update ()
	{

	}

	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable stops the static log event from calling
		// into this object after it is disabled or destroyed.
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable ()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void OnLevelWasLoaded (int level)//.LoadLevel function or one of its variants has just completed, and the scene has been loaded 
	{
		// The delay keeps this object alive for 3 seconds after each load, so it can still catch
		// log messages raised just after the scene opens.
		Invoke ("Destruct", 3);
	}

	public void Destruct ()
	{
		Destroy (this.gameObject);
	}

	void HandleLog (string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
		Debug.Log ("HandleLog output " + output + "stack " + stack);
		if (output.Contains ("couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.")) {
			// The handler removes itself when a button is clicked, so each subscription answers
			// one alert. Every matching log message adds another subscription.
			EtceteraAndroidManager.alertButtonClickedEvent += TakeUserToTheChapterSelect;
			EventManager.PopupEvent (true, "OOPS! WE ARE STUCK IN TRAFFIC", "THIS CAN HAPPEN IF THERE IS INSUFFICIENT SPACE ON YOUR DEVICE, OR THERE IS AN ERROR WITH THE DOWNLOADS. CLEAR DOWNLOADS AND TRY AGAIN.");
		}
	}

	void TakeUserToTheChapterSelect (string text)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheChapterSelect;
		if (text == "Not Now") {
			SceneManager.LoadSceneAsync ("ChapterSelect");
		} else if (text == "Reset") {
			// A missing key counts as version 1, so the first reset stores 2.
			int tempAssetBundleVersion = PlayerPrefs.GetInt ("assetBundleVersion", 1);
			tempAssetBundleVersion++;
			PlayerPrefs.SetInt ("assetBundleVersion", tempAssetBundleVersion);
			SceneManager.LoadSceneAsync ("ChapterSelect");
		}
	}
}

/*
 * Keeps one persistent component that hooks Firebase Messaging's token and message events. Each
 * subscribe or unsubscribe runs at once if Firebase is already initialized, or is otherwise queued
 * on FirebaseHelper.OnFirebaseInitedAction. A received message logs an analytics event. If the
 * user opened the notification and its data holds an "open_url" entry, that URL is opened, guarded
 * by a shared flag so it opens once. Handlers are removed on disable and re-attached each time the
 * app loses focus.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Messaging;

public class G2WPNSAndroid : MonoBehaviour
{
	string regURL;

	//Host for android push notifications
	const string host = "pns.example/android_devices/add";
	//
	//Push Notification Parameters
	//
	const string pnsEnvironment = "production";
	const string pnsAppVersion = "1.9";
	static G2WPNSAndroid instance = null;
	/// <summary>
	/// Copied from RALVENIXGameConstants.PNSID when the component is created, so later changes to
	/// that constant are not seen here.
	/// </summary>
	string pnsID = RALVENIXGameConstants.PNSID;
	string message = string.Empty;

	void Awake()
	{
		// Unity's bool conversion is false for a destroyed object, so a destroyed earlier instance
		// lets this copy take over.
		if(instance)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		SubscribetoEvents();
	}

	void OnEnable(){

	}

	void SubscribetoEvents()
	{
		Action firebaseHandler = () => {
			FirebaseMessaging.TokenReceived += onRegistrationReceived;
			FirebaseMessaging.MessageReceived += onNotificationReceived;
		};
		if (FirebaseHelper.IsFirebaseInitied) {
			firebaseHandler();
		} else {
			// Not yet initialized: the subscription is queued and runs when FirebaseHelper fires
			// its init action.
			FirebaseHelper.OnFirebaseInitedAction += firebaseHandler;
		}

	}

	void OnDisable(){
		Action firebaseHandler = () => {
			FirebaseMessaging.TokenReceived -= onRegistrationReceived;
			FirebaseMessaging.MessageReceived -= onNotificationReceived;
		};
		if (FirebaseHelper.IsFirebaseInitied) {
			firebaseHandler();
		} else {
			// The removal is queued the same way, so it also waits for Firebase init.
			FirebaseHelper.OnFirebaseInitedAction += firebaseHandler;
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (!focus) {
			// Removed first, so the handlers stay subscribed once however often focus is lost.
			Action firebaseHandler = () => {
				FirebaseMessaging.TokenReceived -= onRegistrationReceived;
				FirebaseMessaging.MessageReceived -= onNotificationReceived;
				FirebaseMessaging.TokenReceived += onRegistrationReceived;
				FirebaseMessaging.MessageReceived += onNotificationReceived;
			};
			if (FirebaseHelper.IsFirebaseInitied) {
				firebaseHandler();
			} else {
				FirebaseHelper.OnFirebaseInitedAction += firebaseHandler;
			}
		}
	}

	//
	//Push Notification Recieved
	//
	void onNotificationReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
		Debug.Log("JSONDict: " + e.ToString());
		try{
			Debug.Log("JSONDict: " + e.ToString());
			GAHelper.LogEvent ("App Open PNS", "D -" + DateMaster.instance.returnDays().ToString(),"Level "+RALVENIXGameConstants.LastUnlockedLevel);
			string pnURLString = null;
			// If several keys equal "open_url", the last one seen wins.
			if(e.Message.Data.Count > 0)
			{
				foreach (var dataVal in e.Message.Data)
				{
					if(dataVal.Key.Equals("open_url"))
					{
						pnURLString = dataVal.Value;
					}
				}

				// The URL opens only when the user tapped the notification and no push URL has
				// been opened yet; the flag then blocks later ones.
				if(!string.IsNullOrEmpty(pnURLString) && !RALVENIXGameConstants.isPNSURLOpened && e.Message.NotificationOpened)
				{
					RALVENIXGameConstants.isPNSURLOpened = true;
					Application.OpenURL(pnURLString);
				}
			}

		}catch(System.Exception e2){
			Debug.Log("PNS NOTIFICATION RECEIVED error: " + e2.Message + " with stacktrace: " + e2.StackTrace);
		}

	}



	//Successfully Registered for push notification
	void onRegistrationReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token){
		Debug.Log("Registration Recieved "+token.Token);
		//Triggred if successfully registered for push notification
	}

	void onRegFailed(string error){
		Debug.Log("Register Failed: "+error);
	}

	IEnumerator RegDeviceForPush(){
		WWW w = new WWW("http://"+host+regURL, System.Text.Encoding.UTF8.GetBytes(regURL));
		yield return w;
		Debug.Log("Credentials: "+regURL+" ");
	}
	
}

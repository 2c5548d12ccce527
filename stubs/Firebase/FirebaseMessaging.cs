// Stand-in for Firebase Cloud Messaging: tokens and push messages are delivered by the player or a test.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
		public bool NotificationOpened { get; set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }

		public TokenReceivedEventArgs(string token) { Token = token; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }

		public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		/// <summary>
		/// In the SDK the platform raises these events; here only DeliverToken or DeliverMessage
		/// raises them, synchronously, inside the call.
		/// </summary>
		public static void DeliverToken(string token)
		{
			Debug.Log("Firebase token delivered: " + token);
			if (TokenReceived != null)
				TokenReceived(null, new TokenReceivedEventArgs(token));
		}

		public static void DeliverMessage(IDictionary<string, string> data, bool notificationOpened)
		{
			Debug.Log("Firebase message delivered (" + data.Count + " data entries, opened: " + notificationOpened + ")");
			if (MessageReceived != null)
				MessageReceived(null, new MessageReceivedEventArgs(new FirebaseMessage { Data = data, NotificationOpened = notificationOpened }));
		}
	}
}

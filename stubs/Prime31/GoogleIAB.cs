// Stand-in for Prime31's GoogleIAB and GoogleIABManager: billing reports supported after init.
using System;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		/// <summary>
		/// The key is ignored; billing is reported supported before init returns, never
		/// unsupported.
		/// </summary>
		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init");
			GoogleIABManager.raiseBillingSupported();
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
#pragma warning disable 67
		public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 67

		internal static void raiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}
	}
}

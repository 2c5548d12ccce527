// Stand-in for Unity's core services: Time, Input, Debug, Application, PlayerPrefs, Screen, yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1, fixedDeltaTime = StandIn.FrameTime;
		internal static void Reset () { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0; timeScale = 1; }
		internal static void Advance (float step)
		{
			unscaledDeltaTime = step; unscaledTime += step; realtimeSinceStartup += step;
			deltaTime = step * timeScale; time += deltaTime; timeSinceLevelLoad += deltaTime;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323 }

	public static class Input
	{
		public static bool GetKeyDown (KeyCode k) { return StandIn.keysDown.Contains (k); }
		/// <summary>
		/// Only the left button is seen, so buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton (int b) { return b == 0 && StandIn.mouseHeld; }
		public static bool GetMouseButtonDown (int b) { return b == 0 && StandIn.mouseHeld && !StandIn.mouseWasHeld; }
		public static bool GetMouseButtonUp (int b) { return b == 0 && !StandIn.mouseHeld && StandIn.mouseWasHeld; }
		public static Vector3 mousePosition { get { return StandIn.mousePosition; } }
		/// <summary>
		/// Always 0 here; Unity counts the fingers on the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write (LogType type, object message, string stack)
		{
			string text = message == null ? "Null" : message.ToString ();
			StandIn.AddLog ("[" + type + "] " + text);
			Application.RaiseLog (text, stack, type);
		}
		public static void Log (object message) { Write (LogType.Log, message, ""); }
		public static void LogError (object message) { Write (LogType.Error, message, ""); }
		public static void LogException (Exception e)
		{
			string stack = e.StackTrace ?? "";
			Write (LogType.Exception, e.GetType ().Name + ": " + e.Message + " " + stack.Split ('\n') [0].Trim (), stack);
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void ResetEvents () { logMessageReceived = null; targetFrameRate = -1; }
		static bool inLogCallback;
		// As in Unity, a message logged by a log handler is not handed to the handlers again.
		internal static void RaiseLog (string text, string stack, LogType type)
		{
			if (logMessageReceived == null || inLogCallback) return;
			inLogCallback = true;
			try { logMessageReceived (text, stack, type); } finally { inLogCallback = false; }
		}

		public static RuntimePlatform platform { get { return StandIn.Platform; } }
		public static NetworkReachability internetReachability { get { return StandIn.Reachability; } }
		public static string persistentDataPath { get { return StandIn.DataPath; } }
		public static int targetFrameRate = -1;
		/// <summary>
		/// Only records the address; no browser opens, unlike Unity.
		/// </summary>
		public static void OpenURL (string url) { StandIn.OpenedUrls.Add (url); StandIn.AddLog ("[OpenURL] " + url); }
		/// <summary>
		/// Only sets a flag and saves PlayerPrefs; nothing stops here, where a Unity player shuts
		/// down.
		/// </summary>
		public static void Quit () { StandIn.QuitCalled = true; StandIn.AddLog ("[Quit]"); PlayerPrefs.Save (); }

		public static int loadedLevel { get { return SceneManager.GetActiveScene ().buildIndex; } }
		public static void LoadLevel (string name) { SceneManager.LoadScene (name); }
		public static void LoadLevel (int index) { SceneManager.LoadScene (index); }
		public static AsyncOperation LoadLevelAsync (string name) { return SceneManager.LoadSceneAsync (name); }
		public static AsyncOperation LoadLevelAsync (int index) { return SceneManager.LoadSceneAsync (index); }
		public static void LoadLevelAdditive (string name) { SceneManager.LoadScene (name, LoadSceneMode.Additive); }
		public static void LoadLevelAdditive (int index) { SceneManager.LoadScene (index, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return SceneManager.LoadSceneAsync (name, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAdditiveAsync (int index) { return SceneManager.LoadSceneAsync (index, LoadSceneMode.Additive); }
	}

	/// <summary>A key/value store kept in a file under persistentDataPath, read at start and written on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Reload ()
		{
			values = new Dictionary<string, object> ();
			if (!File.Exists (FilePath)) return;
			foreach (JsonProperty p in JsonDocument.Parse (File.ReadAllText (FilePath)).RootElement.EnumerateObject ()) {
				string kind = p.Value [0].GetString ();
				JsonElement v = p.Value [1];
				values [p.Name] = kind == "i" ? (object)v.GetInt32 () : kind == "f" ? (object)v.GetSingle () : v.GetString ();
			}
		}
		public static void Save ()
		{
			var doc = values.ToDictionary (kv => kv.Key, kv => new object[] { kv.Value is int ? "i" : kv.Value is float ? "f" : "s", kv.Value });
			File.WriteAllText (FilePath, JsonSerializer.Serialize (doc));
		}
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int def) { object v; return values.TryGetValue (key, out v) && v is int ? (int)v : def; }
		public static float GetFloat (string key) { return GetFloat (key, 0); }
		public static float GetFloat (string key, float def) { object v; return values.TryGetValue (key, out v) && v is float ? (float)v : def; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string def) { object v; return values.TryGetValue (key, out v) && v is string ? (string)v : def; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value ?? ""; }
	}


	public static class Screen
	{
		public static int width, height;
		/// <summary>
		/// Resets to a fixed 1920 by 1080; Unity reports the real display.
		/// </summary>
		internal static void Reset () { width = 1920; height = 1080; }
	}

	/// <summary>The device's memory in MB, from StandIn.Device ["systemMemorySize"].</summary>
	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)StandIn.Device ["systemMemorySize"]; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds, until;
		public WaitForSecondsRealtime (float seconds) { this.seconds = seconds; until = Time.realtimeSinceStartup + seconds; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitUntil (Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate (); } }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	/// <summary>
	/// The header text is dropped; Unity's HeaderAttribute keeps it in its header field.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
	[AttributeUsage (AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
	/// <summary>
	/// Takes one type; Unity's RequireComponent also has two- and three-type constructors filling
	/// m_Type1 and m_Type2.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent (Type type) { m_Type0 = type; } }
	[AttributeUsage (AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
	[AttributeUsage (AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}

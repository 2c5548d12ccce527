using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and its own persistentDataPath.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));

	static Dictionary<FieldInfo, object> statics;

	protected GameTest ()
	{
		StandIn.Reset (dataPath);
		Placeholders.ArrayLengths.Clear ();
		Placeholders.ObjectsStartHidden = false;
		Placeholders.Inspector = null;
		RestoreStatics ();
	}

	/// <summary>The game's static fields as a fresh start of the app has them (a test runs where the last one stopped otherwise).</summary>
	static void RestoreStatics ()
	{
		IEnumerable<FieldInfo> fields = new[] { typeof (GameManager).Assembly, typeof (Prime31.IAP).Assembly }.SelectMany (a => a.GetTypes ())
			.Where (t => !t.IsGenericTypeDefinition && t.Namespace != "UnityEngine" && t.Namespace != "UnityEngine.SceneManagement")
			.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where (f => !f.IsLiteral);
		if (statics == null) statics = fields.ToDictionary (f => f, f => Copy (f.GetValue (null)));
		else foreach (var kv in statics) {
			if (!kv.Key.IsInitOnly) kv.Key.SetValue (null, Copy (kv.Value));
			else if (kv.Value is System.Collections.IList && !(kv.Value is Array)) Refill ((System.Collections.IList)kv.Key.GetValue (null), (System.Collections.IList)kv.Value);
			else if (kv.Value != null && kv.Value.GetType ().GetMethod ("Clear", Type.EmptyTypes) != null && !(kv.Value is Array)) kv.Key.GetValue (null).GetType ().GetMethod ("Clear", Type.EmptyTypes).Invoke (kv.Key.GetValue (null), null);
		}
	}
	/// <summary>A copy that later changes to the live value do not reach: arrays, lists, dictionaries and the game's plain objects copied, events emptied.</summary>
	static object Copy (object v)
	{
		if (v is Array) return ((Array)v).Clone ();
		if (v is System.Collections.IList) return Refill ((System.Collections.IList)Activator.CreateInstance (v.GetType ()), (System.Collections.IList)v);
		if (v is System.Collections.IDictionary) {
			var d = (System.Collections.IDictionary)Activator.CreateInstance (v.GetType ());
			foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)v) d [e.Key] = e.Value;
			return d;
		}
		if (v != null && v.GetType ().Namespace == "UnityEngine.Events") return Activator.CreateInstance (v.GetType ());
		if (v != null && v.GetType ().Assembly == typeof (GameManager).Assembly && !(v is UnityEngine.Object) && v.GetType ().IsClass)
			return typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (v, null);
		return v;
	}
	static System.Collections.IList Refill (System.Collections.IList to, System.Collections.IList from)
	{
		to.Clear ();
		foreach (object x in from) to.Add (x);
		return to;
	}

	public void Dispose ()
	{
		StandIn.Reset (null);
		try { Directory.Delete (dataPath, true); } catch (IOException) { }
	}

	/// <summary>A screen's root object as its scene holds it: the behaviour with placeholder inspector fields, awake.</summary>
	protected static T Build<T> () where T : Component { return Placeholders.Build<T> (); }

	/// <summary>The daily rewards screen the persistent services keep, its canvas hidden; returns the canvas.</summary>
	protected static Canvas DailyRewardsCanvas ()
	{
		NiobiumStudios.DailyRewardsInterface rewards = Build<NiobiumStudios.DailyRewardsInterface> ();
		UnityEngine.Object.DontDestroyOnLoad (rewards.gameObject);
		rewards.canvas = new GameObject ("RewardsCanvas").AddComponent<Canvas> ();
		rewards.canvas.transform.SetParent (rewards.transform, false);
		rewards.canvas.gameObject.SetActive (false);
		return rewards.canvas;
	}

	/// <summary>Loads a scene and runs the frame that finishes the load.</summary>
	protected static void Load (string scene) { UnityEngine.SceneManagement.SceneManager.LoadScene (scene); StandIn.Step (); }

	protected static bool Loaded (string scene) { return UnityEngine.SceneManagement.SceneManager.GetSceneByName (scene).isLoaded; }

	/// <summary>The loaded scenes' names, in load order.</summary>
	protected static string[] LoadedScenes { get { return Enumerable.Range (0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select (i => UnityEngine.SceneManagement.SceneManager.GetSceneAt (i).name).ToArray (); } }

	protected static string ActiveScene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name; } }

	/// <summary>Reads or sets a private field, as the inspector or the running game would have it.</summary>
	protected static T Get<T> (object o, string field) { return (T)Find (o, field).GetValue (o); }
	protected static void Set (object o, string field, object value) { Find (o, field).SetValue (o, value); }
	static FieldInfo Find (object o, string field)
	{
		for (Type t = o.GetType (); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField (field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException (o.GetType ().Name, field);
	}
	protected static object Call (object o, string method, params object[] args)
	{
		MethodInfo m = o.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try { return m.Invoke (o, args); } catch (TargetInvocationException e) { throw e.InnerException; }
	}
}

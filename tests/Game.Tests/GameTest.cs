using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and its own persistentDataPath.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));

	protected GameTest ()
	{
		StandIn.Reset (dataPath);
		Placeholders.ArrayLengths.Clear ();
	}

	public void Dispose ()
	{
		StandIn.Reset (null);
		try { Directory.Delete (dataPath, true); } catch (IOException) { }
	}

	/// <summary>A screen's root object as its scene holds it: the behaviour with placeholder inspector fields, awake.</summary>
	protected static T Build<T> () where T : Component { return Placeholders.Build<T> (); }

	/// <summary>Loads a scene and runs the frame that finishes the load.</summary>
	protected static void Load (string scene) { UnityEngine.SceneManagement.SceneManager.LoadScene (scene); StandIn.Step (); }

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

// Stand-in for Unity's SceneManager and scenes: a list of loaded scenes, single and additive loads, unloads and async loads.
// Loading a scene creates nothing by itself: the player or a test builds its objects when sceneLoaded reports it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Loads and unloads are queued here and finished by ProcessLoads when StandIn.Step reaches it,
	/// so a requested scene counts as loaded only after the frame that asked for it.
	/// </summary>
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData { public string name; public int buildIndex; public bool isLoaded; public int handle; }

	public struct Scene
	{
		internal SceneData data;
		public string name { get { return data == null ? null : data.name; } }
		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
		public bool isLoaded { get { return data != null && data.isLoaded; } }
		public int handle { get { return data == null ? 0 : data.handle; } }
		public bool IsValid () { return data != null; }
		public GameObject[] GetRootGameObjects () { SceneData d = data; return StandIn.objects.Where (g => !g.destroyed && g.sceneRef.data == d && g.transform.parent == null).ToArray (); }
		public static bool operator == (Scene a, Scene b) { return a.data == b.data; }
		public static bool operator != (Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals (object o) { return o is Scene && ((Scene)o).data == data; }
		public override int GetHashCode () { return handle; }
	}

	public static class SceneManager
	{
		/// <summary>The build's scene list (index = build index); the player or a test sets it. Empty: every name loads.</summary>
		public static List<string> BuildScenes = new List<string> ();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;
		internal static Scene loadingScene;
		static List<Scene> loaded = new List<Scene> ();
		static Scene active;
		static int handles;
		class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frame; public bool unload; }
		static List<Pending> pending = new List<Pending> ();

		internal static void Reset ()
		{
			loaded.Clear (); pending.Clear (); BuildScenes = new List<string> ();
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; loadingScene = default (Scene);
			active = NewScene ("Untitled", -1); active.data.isLoaded = true; loaded.Add (active);
		}
		internal static Scene NewScene (string name, int index)
		{
			return new Scene { data = new SceneData { name = name, buildIndex = index, handle = ++handles } };
		}

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetActiveScene () { return active; }
		public static Scene GetSceneAt (int i) { return loaded [i]; }
		/// <summary>
		/// Matches the scene name only, whereas Unity also accepts a scene's asset path.
		/// </summary>
		public static Scene GetSceneByName (string name) { return loaded.FirstOrDefault (s => s.name == name); }
		public static bool SetActiveScene (Scene s)
		{
			if (!s.isLoaded) return false;
			Scene old = active; active = s;
			if (activeSceneChanged != null) activeSceneChanged (old, s);
			return true;
		}

		public static void LoadScene (string name) { LoadScene (name, LoadSceneMode.Single); }
		public static void LoadScene (int index) { LoadScene (index, LoadSceneMode.Single); }
		public static void LoadScene (int index, LoadSceneMode mode) { LoadScene (NameOf (index), mode); }
		public static void LoadScene (string name, LoadSceneMode mode) { Queue (name, mode, null, false); }
		public static AsyncOperation LoadSceneAsync (string name) { return LoadSceneAsync (name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync (int index) { return LoadSceneAsync (NameOf (index), LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync (int index, LoadSceneMode mode) { return LoadSceneAsync (NameOf (index), mode); }
		public static AsyncOperation LoadSceneAsync (string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation ();
			return Queue (name, mode, op, false) ? op : null;
		}
		public static bool UnloadScene (string name) { return Unload (GetSceneByName (name)); }
		public static AsyncOperation UnloadSceneAsync (string name) { return UnloadSceneAsync (GetSceneByName (name)); }
		public static AsyncOperation UnloadSceneAsync (Scene s)
		{
			if (!s.isLoaded || loaded.Count < 2) return null;
			AsyncOperation op = new AsyncOperation ();
			pending.Add (new Pending { name = s.name, op = op, frame = StandIn.Frame, unload = true });
			return op;
		}

		/// <summary>
		/// An index outside BuildScenes becomes a name made of "#" and the index. While BuildScenes
		/// is empty that name loads, whereas Unity logs an error for a build index it does not
		/// have.
		/// </summary>
		static string NameOf (int index) { return index >= 0 && index < BuildScenes.Count ? BuildScenes [index] : "#" + index; }
		static bool Queue (string name, LoadSceneMode mode, AsyncOperation op, bool unload)
		{
			// Unity matches a scene name against the build list without regard to case.
			name = BuildScenes.FirstOrDefault (b => string.Equals (b, name, StringComparison.OrdinalIgnoreCase)) ?? name;
			if (BuildScenes.Count > 0 && !BuildScenes.Contains (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
				return false;
			}
			pending.Add (new Pending { name = name, mode = mode, op = op, frame = StandIn.Frame });
			return true;
		}

		static bool Unload (Scene s)
		{
			if (!s.isLoaded || loaded.Count < 2) return false;
			StandIn.DestroyScene (s);
			s.data.isLoaded = false;
			loaded.Remove (s);
			if (active == s) SetActiveScene (loaded [0]);
			if (sceneUnloaded != null) sceneUnloaded (s);
			return true;
		}

		/// <summary>Finishes the loads asked for: a plain load at the end of the frame that asked, an async one a frame later.</summary>
		internal static void ProcessLoads ()
		{
			foreach (Pending p in pending.ToArray ()) {
				if (p.op != null && p.frame >= StandIn.Frame) continue;
				if (p.op != null && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
				pending.Remove (p);
				if (p.unload) Unload (GetSceneByName (p.name));
				else Load (p.name, p.mode);
				if (p.op != null) { p.op.progress = 1; p.op.isDone = true; }
			}
		}

		static void Load (string name, LoadSceneMode mode)
		{
			Scene s = NewScene (name, BuildScenes.IndexOf (name));
			if (mode == LoadSceneMode.Single) {
				foreach (Scene old in loaded.ToArray ()) { StandIn.DestroyScene (old); old.data.isLoaded = false; if (sceneUnloaded != null) sceneUnloaded (old); }
				loaded.Clear ();
			}
			s.data.isLoaded = true;
			loaded.Add (s);
			StandIn.AddLog ("[Scene] loaded " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
			if (mode == LoadSceneMode.Single) { Time.timeSinceLevelLoad = 0; SetActiveScene (s); }
			loadingScene = s;
			try {
				if (sceneLoaded != null) sceneLoaded (s, mode);
			} finally { loadingScene = default (Scene); }
			if (mode == LoadSceneMode.Single) StandIn.Broadcast ("OnLevelWasLoaded", s.buildIndex);
		}
	}
}

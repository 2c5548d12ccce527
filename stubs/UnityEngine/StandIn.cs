// The host's handle on the Unity engine stand-in: runs frames, keeps the objects, coroutines, invokes and records.
// Nothing in src/ calls it; the player and the tests do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Each Step runs one frame in a fixed order: Start for behaviours not yet started,
	/// FixedUpdate, Update, coroutines waiting on a frame or on time, invokes that are due,
	/// LateUpdate, queued scene loads, end-of-frame coroutines, and then delayed destroys. Awake,
	/// OnEnable, OnDisable and OnDestroy come instead from the object, scene and clone helpers, as
	/// objects are added, switched on or off, cloned or destroyed.
	/// </summary>
	public static class StandIn
	{
		public const float FrameTime = 0.02f;
		public static int Frame { get; private set; }
		/// <summary>Echo every log line to the console (the player sets it).</summary>
		public static bool Echo;
		public static readonly List<string> Log = new List<string> ();
		public static readonly List<string> OpenedUrls = new List<string> ();
		public static readonly List<Exception> Exceptions = new List<Exception> ();
		public static bool QuitCalled;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string DataPath;
		/// <summary>Answers of the Android device stand-in: "class.member" (or "member") to a value.</summary>
		public static readonly Dictionary<string, object> Device = new Dictionary<string, object> ();

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static Scene dontDestroyScene;
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<InvokeEntry> invokes = new List<InvokeEntry> ();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static HashSet<KeyCode> keysQueued = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> ();
		internal static bool mouseHeld, mouseWasHeld;
		internal static Vector3 mousePosition;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

		static StandIn () { Reset (null); }

		/// <summary>A fresh engine: no objects, time 0, one empty active scene, prefs read anew from dataPath.</summary>
		public static void Reset (string dataPath)
		{
			DataPath = dataPath ?? Environment.GetEnvironmentVariable ("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine (Path.GetTempPath (), "unity-standin-data");
			Directory.CreateDirectory (DataPath);
			objects.Clear (); coroutines.Clear (); invokes.Clear (); destroyQueue.Clear ();
			Log.Clear (); OpenedUrls.Clear (); Exceptions.Clear (); Device.Clear ();
			keysQueued.Clear (); keysDown.Clear (); mouseHeld = mouseWasHeld = false;
			QuitCalled = false; Frame = 0; Echo = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; Platform = RuntimePlatform.Android;
			Time.Reset (); Random.Reset (); PlayerPrefs.Reload (); Resources.Reset ();
			Application.ResetEvents (); Screen.Reset ();
			SceneManager.Reset ();
			dontDestroyScene = SceneManager.NewScene ("DontDestroyOnLoad", -1);
			// The device: a phone with 4 GB of memory held in landscape, and its advertising id.
			Device ["widthPixels"] = 2340; Device ["heightPixels"] = 1080; Device ["xdpi"] = 403f; Device ["ydpi"] = 403f;
			Device ["systemMemorySize"] = 4096;
			Device ["getId"] = "standin-advertising-id";
		}

		/// <summary>Runs one frame.</summary>
		public static void Step ()
		{
			Frame++;
			Time.Advance (FrameTime);
			keysDown = new HashSet<KeyCode> (keysQueued); keysQueued.Clear ();
			foreach (MonoBehaviour mb in Behaviours ()) if (!mb.started && mb.isActiveAndEnabled) {
				mb.started = true;
				object r = Send (mb, "Start");
				if (r is IEnumerator) StartCoroutine (mb, (IEnumerator)r, "Start");
			}
			// FixedUpdate runs exactly once per frame whenever timeScale is above zero, whereas
			// Unity runs it once per fixed timestep of scaled time, so at other time scales it can
			// run zero or several times in a frame.
			if (Time.timeScale > 0) foreach (MonoBehaviour mb in Behaviours ()) if (mb.started && mb.isActiveAndEnabled) Send (mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Behaviours ()) if (mb.started && mb.isActiveAndEnabled) Send (mb, "Update");
			TickCoroutines (false);
			foreach (InvokeEntry e in invokes.ToArray ()) {
				if (!invokes.Contains (e) || Time.time < e.at) continue;
				if (!e.owner) { invokes.Remove (e); continue; }
				if (e.rate < 0) invokes.Remove (e); else e.at += Math.Max (e.rate, FrameTime);
				Send (e.owner, e.method);
			}
			foreach (MonoBehaviour mb in Behaviours ()) if (mb.started && mb.isActiveAndEnabled) Send (mb, "LateUpdate");
			SceneManager.ProcessLoads ();
			TickCoroutines (true);
			foreach (var d in destroyQueue.ToArray ()) if (d.Value <= Time.time) { destroyQueue.Remove (d); DestroyNow (d.Key); }
			mouseWasHeld = mouseHeld;
		}

		public static void Frames (int n) { for (int i = 0; i < n; i++) Step (); }
		/// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
		public static void Run (float seconds) { Frames ((int)Math.Ceiling (seconds / FrameTime - 1e-4)); }
		/// <summary>The key counts as pressed down in the next frame.</summary>
		public static void PressKey (KeyCode key) { keysQueued.Add (key); }
		/// <summary>Moves the mouse (or a finger) and holds or releases its button.</summary>
		public static void Mouse (Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }

		// ---- objects ----
		internal static void Register (GameObject go) { objects.Add (go); }
		internal static Scene SceneForNewObjects () { return SceneManager.loadingScene.IsValid () ? SceneManager.loadingScene : SceneManager.GetActiveScene (); }
		internal static IEnumerable<GameObject> AllObjects () { return objects.ToArray ().Where (g => !g.destroyed); }
		internal static IEnumerable<Object> FindObjects (Type t)
		{
			foreach (GameObject go in AllObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType (go)) yield return go;
				foreach (Component c in go.components.ToArray ()) if (t.IsInstanceOfType (c) && !c.destroyed) yield return c;
			}
		}
		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ()) if (!go.destroyed && go.activeInHierarchy)
				foreach (Component c in go.components.ToArray ()) if (c is MonoBehaviour) list.Add ((MonoBehaviour)c);
			return list;
		}

		internal static void MakeRect (GameObject go)
		{
			Transform old = (Transform)go.components [0];
			RectTransform r = new RectTransform { gameObject = go, parentT = old.parentT, children = old.children,
				localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			go.components [0] = r;
			if (old.parentT != null) old.parentT.children [old.parentT.children.IndexOf (old)] = r;
			foreach (Transform c in r.children) c.parentT = r;
		}

		internal static void ComponentAdded (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.gameObject.activeInHierarchy) Wake (mb);
		}
		static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Send (mb, "Awake"); }
			if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy && !mb.destroyed) { mb.enabledCalled = true; Send (mb, "OnEnable"); }
		}
		static void Sleep (MonoBehaviour mb)
		{
			if (mb.enabledCalled) { mb.enabledCalled = false; Send (mb, "OnDisable"); }
		}
		internal static void ActiveChanged (GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (active) Wake (mb);
				else { Sleep (mb); StopCoroutines (mb, x => true); }
			}
			foreach (Transform t in go.transform.children.ToArray ()) if (t.gameObject.activeSelf) ActiveChanged (t.gameObject, active);
		}
		internal static void EnabledChanged (MonoBehaviour mb, bool enabled)
		{
			if (enabled) Wake (mb); else Sleep (mb);
		}

		internal static void ScheduleDestroy (Object o, float t) { destroyQueue.Add (new KeyValuePair<Object, float> (o, Time.time + t)); }
		internal static void DestroyNow (Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.children.ToArray ()) DestroyNow (t.gameObject);
				foreach (Component c in go.components.ToArray ()) DestroyNow (c);
				go.destroyed = true;
				objects.Remove (go);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove (go.transform);
				return;
			}
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null) {
				Sleep (mb);
				if (mb.awoken) Send (mb, "OnDestroy");
				StopCoroutines (mb, x => true);
				invokes.RemoveAll (e => e.owner == mb);
			}
			o.destroyed = true;
			if (o is Component && !(o is Transform)) ((Component)o).gameObject.components.Remove ((Component)o);
		}
		/// <summary>Destroys every object of a scene (a single load or an unload).</summary>
		internal static void DestroyScene (Scene s)
		{
			foreach (GameObject go in objects.ToArray ()) if (go.sceneRef == s && go.transform.parentT == null) DestroyNow (go);
		}

		// ---- Instantiate ----
		internal static Object Clone (Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (original == null) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) {
				// Copies every field shallowly, so a list or array field stays shared with the
				// original, whereas Unity's Instantiate copies serialized data and gives the clone
				// its own collections.
				Object copy = (Object)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (original, null);
				copy.id = new Object ().id; copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = CopyTree (src, map);
			foreach (var pair in map) if (pair.Value is Component && !(pair.Value is Transform)) Remap (pair.Value, map);
			root.name = src.name + "(Clone)";
			Scene scene = SceneForNewObjects ();
			foreach (var o in map.Values.OfType<GameObject> ()) { o.sceneRef = scene; Register (o); }
			if (parent != null) root.transform.SetParent (parent, false);
			if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
			if (root.activeInHierarchy) ActiveChanged (root, true);
			return map [original];
		}
		static GameObject CopyTree (GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (src.name, true) { isPrefab = false, activeSelfValue = src.activeSelfValue, tag = src.tag, layer = src.layer };
			map [src] = go;
			Transform st = src.transform, t = go.transform;
			if (st is RectTransform) { MakeRect (go); t = go.transform; }
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map [st] = t;
			foreach (Component c in src.components.Skip (1)) {
				Component n = (Component)RuntimeHelpers.GetUninitializedObject (c.GetType ());
				// Copies every instance field, private and non-serialized ones included, by
				// reference. Unity's Instantiate copies only serialized fields, so a Unity clone
				// starts with defaults in the others and with its own copies of serialized lists.
				for (Type ty = c.GetType (); ty != typeof (Object); ty = ty.BaseType)
					foreach (FieldInfo f in ty.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (n, f.GetValue (c));
				foreach (FieldInfo f in typeof (Object).GetFields (BindingFlags.Instance | BindingFlags.NonPublic)) f.SetValue (n, f.GetValue (c));
				n.id = new Object ().id; n.destroyed = false; n.gameObject = go;
				MonoBehaviour mb = n as MonoBehaviour;
				if (mb != null) { mb.awoken = mb.started = mb.enabledCalled = false; }
				go.components.Add (n);
				map [c] = n;
			}
			foreach (Transform child in st.children) CopyTree (child.gameObject, map).transform.SetParent (t, false);
			return go;
		}
		static void Remap (Object o, Dictionary<Object, Object> map)
		{
			for (Type ty = o.GetType (); ty != typeof (Component) && ty != null; ty = ty.BaseType)
				foreach (FieldInfo f in ty.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue (o);
					Object uo = v as Object;
					if (uo != null && map.ContainsKey (uo)) f.SetValue (o, map [uo]);
					else if (v is Array && typeof (Object).IsAssignableFrom (v.GetType ().GetElementType ())) {
						Array a = (Array)((Array)v).Clone ();
						for (int i = 0; i < a.Length; i++) { Object e = a.GetValue (i) as Object; if (e != null && map.ContainsKey (e)) a.SetValue (map [e], i); }
						f.SetValue (o, a);
					}
				}
		}

		// ---- messages ----
		internal static MethodInfo FindMethod (Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue (key, out m)) return m;
			for (Type ty = t; ty != null && m == null; ty = ty.BaseType)
				m = ty.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name && !x.IsGenericMethod);
			return methods [key] = m;
		}
		/// <summary>Calls a message by name, as Unity does; an exception is logged and kept, and the frame goes on.</summary>
		public static object Send (MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod (mb.GetType (), name);
			if (m == null) return null;
			int n = m.GetParameters ().Length;
			try {
				return m.Invoke (mb, n == 0 ? null : args.Take (n).ToArray ());
			} catch (TargetInvocationException e) {
				Exceptions.Add (e.InnerException);
				Debug.LogException (e.InnerException);
			}
			return null;
		}
		/// <summary>Sends a message to every active behaviour (OnApplicationPause, OnLevelWasLoaded, ...).</summary>
		public static void Broadcast (string name, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours ()) if (mb.isActiveAndEnabled) Send (mb, name, args);
		}
		/// <summary>What Unity's physics would do: sends OnTriggerEnter/Stay/Exit(other) to every behaviour on the zone's object.</summary>
		public static void Trigger (GameObject zone, string message, Collider other)
		{
			foreach (Component c in zone.components.ToArray ()) if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Send ((MonoBehaviour)c, message, other);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add (c);
			Resume (c);
			return c;
		}
		static void Resume (Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext (); } catch (Exception e) { Exceptions.Add (e); Debug.LogException (e); more = false; }
			if (!more) { c.done = true; coroutines.Remove (c); return; }
			object y = c.routine.Current;
			c.wait = y; c.frame = Frame;
			if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForSecondsRealtime) c.until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).seconds;
			else if (y is IEnumerator) c.wait = StartCoroutine (c.owner, (IEnumerator)y, null);
		}
		static bool Ready (Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.until;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.until;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return Frame > c.frame;
		}
		static void TickCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) if (!c.done && coroutines.Contains (c) && Ready (c, endOfFrame)) Resume (c);
		}
		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray ()) if (c.owner == (object)owner && which (c)) { c.done = true; coroutines.Remove (c); }
		}

		// ---- invokes ----
		internal static void AddInvoke (MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add (new InvokeEntry { owner = mb, method = method, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke (MonoBehaviour mb, string method) { invokes.RemoveAll (e => e.owner == (object)mb && (method == null || e.method == method)); }

		/// <summary>Adds a line to the log (echoed when Echo is set).</summary>
		public static void AddLog (string line) { Log.Add (line); if (Echo) Console.WriteLine (line); }
	}
}

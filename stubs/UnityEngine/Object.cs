// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps Unity's object model in plain in-memory lists that StandIn drives: a destroyed object
	/// compares equal to null, as in Unity, while lifecycle messages, coroutines, invokes and
	/// destruction are passed on to StandIn instead of being run by an engine.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		internal int id = nextId++;
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o) || (o == null && IsNull (this)); }
		public override int GetHashCode () { return id; }

		public static void Destroy (Object obj) { Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { if (!IsNull (obj)) StandIn.ScheduleDestroy (obj, t); }
		public static void DestroyImmediate (Object obj) { if (!IsNull (obj)) StandIn.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object obj)
		{
			// A child object here moves its whole root into the persistent scene, whereas Unity
			// accepts only root objects (or components on them) and logs a warning for any other
			// object.
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.sceneRef = StandIn.dontDestroyScene;
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)StandIn.Clone (original, null, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)StandIn.Clone (original, position, rotation, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return StandIn.Clone (original, position, rotation, null); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type t) { return StandIn.FindObjects (t).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return StandIn.FindObjects (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type t) { Object[] found = StandIn.FindObjects (t).ToArray (); Object[] a = (Object[])Array.CreateInstance (t, found.Length); found.CopyTo (a, 0); return a; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new () { T t = new T (); t.name = typeof (T).Name; return t; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal Scene sceneRef;
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) : this (name, new Type[0]) { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			sceneRef = StandIn.SceneForNewObjects ();
			StandIn.Register (this);
			components.Add (new Transform { gameObject = this });
			foreach (Type t in types) AddComponent (t);
		}
		internal GameObject (string name, bool prefab)
		{
			this.name = name; isPrefab = prefab;
			components.Add (new Transform { gameObject = this });
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components [0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return !destroyed && !isPrefab && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			bool now = activeInHierarchy;
			if (was != now) StandIn.ActiveChanged (this, now);
		}

		public Component AddComponent (Type t)
		{
			if (t == typeof (RectTransform)) return GetComponent (t);
			foreach (RequireComponent r in t.GetCustomAttributes (typeof (RequireComponent), true)) if (GetComponent (r.m_Type0) == null) AddComponent (r.m_Type0);
			Component c = (Component)Activator.CreateInstance (t, true);
			c.gameObject = this;
			components.Add (c);
			StandIn.ComponentAdded (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component GetComponent (Type t)
		{
			// Asking a plain GameObject for a RectTransform swaps its Transform for a new
			// RectTransform and returns that, whereas Unity returns null for an object that has no
			// RectTransform.
			if (t == typeof (RectTransform) && !(components [0] is RectTransform)) StandIn.MakeRect (this);
			return components.FirstOrDefault (c => t.IsInstanceOfType (c) && !c.destroyed);
		}
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T> ();
			Collect (this, includeInactive, list);
			return list.ToArray ();
		}
		static void Collect<T> (GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy && !go.isPrefab) return;
			list.AddRange (go.GetComponents<T> ());
			foreach (Transform c in go.transform.children) Collect (c.gameObject, inactive, list);
		}
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) return c;
			}
			return default (T);
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in StandIn.AllObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (name.Contains ("/")) {
					string path = name.TrimStart ('/');
					string first = path.Split ('/') [0];
					if (go.transform.parent == null && go.name == first) {
						Transform t = path == first ? go.transform : go.transform.Find (path.Substring (first.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				} else if (go.name == name) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// Compares the strings only, whereas Unity also checks that the tag is defined and logs an
		/// error for a tag that is not.
		/// </summary>
		public bool CompareTag (string t) { return go.tag == t; }
		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return go.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T> (); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && go != null && go.activeInHierarchy) StandIn.EnabledChanged ((MonoBehaviour)this, value);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;
		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return StandIn.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = StandIn.FindMethod (GetType (), methodName);
			IEnumerator e = (IEnumerator)m.Invoke (this, m.GetParameters ().Length == 0 ? null : new [] { value });
			return StandIn.StartCoroutine (this, e, methodName);
		}
		public void StopCoroutine (string methodName) { StandIn.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopAllCoroutines () { StandIn.StopCoroutines (this, c => true); }

		public void Invoke (string methodName, float time) { StandIn.AddInvoke (this, methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { StandIn.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { StandIn.CancelInvoke (this, methodName); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent (value); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove (this);
			parentT = p;
			if (p != null) { p.children.Add (this); gameObject.sceneRef = p.gameObject.sceneRef; }
			if (worldPositionStays) { position = pos; rotation = rot; }
			bool now = gameObject.activeInHierarchy;
			if (was != now) StandIn.ActiveChanged (gameObject, now);
		}
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public Vector3 position {
			// Treats each parent's lossy scale as a per-axis factor before rotating. With uniform
			// scales everywhere this agrees with Unity, but a non-uniform scale above a rotated
			// parent gives positions that Unity's full matrices would not.
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Scale (parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Scale (Inv (parentT.lossyScale), Inverse (parentT.rotation) * (value - parentT.position)); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Inverse (parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Scale (parentT.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Translate (Vector3 t) { Translate (t, Space.Self); }
		public void Translate (Vector3 t, Space s) { position += s == Space.Self ? rotation * t : t; }
		public void Rotate (Vector3 e) { Rotate (e, Space.Self); }
		public void Rotate (Vector3 e, Space s) { if (s == Space.Self) localRotation = localRotation * Quaternion.Euler (e); else rotation = Quaternion.Euler (e) * rotation; }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
		static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Inv (Vector3 a) { return new Vector3 (a.x == 0 ? 0 : 1 / a.x, a.y == 0 ? 0 : 1 / a.y, a.z == 0 ? 0 : 1 / a.z); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta;
	}
}

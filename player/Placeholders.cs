// Unity's part of a scene: a screen's root object with its MonoBehaviour, and blank placeholders for the inspector fields it reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Placeholders
{
	/// <summary>Length of the arrays the inspector would hold when no count is given.</summary>
	public const int ArrayLength = 12;
	public static Dictionary<string, int> ArrayLengths = new Dictionary<string, int> ();
	/// <summary>GameObject fields (panels, popups) start hidden, as a screen's scene holds them until the code shows them.</summary>
	public static bool ObjectsStartHidden;

	/// <summary>Creates a root object holding T, fills its inspector fields with placeholders, then activates it (Awake, OnEnable).</summary>
	public static T Build<T> (string name = null) where T : Component { return (T)Build (typeof (T), name); }
	public static Component Build (Type type, string name = null)
	{
		GameObject go = new GameObject (name ?? type.Name);
		go.SetActive (false);
		Component c = go.AddComponent (type);
		Fill (c);
		go.SetActive (true);
		return c;
	}

	/// <summary>Gives every empty inspector field (public or [SerializeField]) of c a blank object of its type; as Unity
	/// serializes them, other arrays are empty and strings "".</summary>
	public static void Fill (Component c) { Fill (c, 0); }
	static void Fill (Component c, int depth)
	{
		for (Type t = c.GetType (); t != null && t.Namespace != "UnityEngine" && t.Namespace != "UnityEngine.UI" && t.Namespace != "UnityEngine.EventSystems"; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField> () == null) continue;
				object v = f.GetValue (c);
				Type ft = f.FieldType;
				if (ft.IsArray && Blank (ft.GetElementType (), c, f.Name, true, depth) != null && (v == null || ((Array)v).Length == 0)) {
					int n;
					if (!ArrayLengths.TryGetValue (c.GetType ().Name + "." + f.Name, out n)) n = ArrayLength;
					Array a = Array.CreateInstance (ft.GetElementType (), n);
					for (int i = 0; i < n; i++) a.SetValue (Blank (ft.GetElementType (), c, f.Name + i, false, depth), i);
					f.SetValue (c, a);
				} else if (v == null && ft.IsArray) {
					f.SetValue (c, Array.CreateInstance (ft.GetElementType (), 0));
				} else if (v == null && ft == typeof (string)) {
					f.SetValue (c, "");
				} else if (v == null || (v is UnityEngine.Object && !(UnityEngine.Object)v)) {
					object b = Blank (ft, c, f.Name, false, depth);
					if (b != null) f.SetValue (c, b);
				}
			}
	}

	static object Blank (Type t, Component owner, string name, bool probe, int depth)
	{
		if (t == typeof (GameObject)) {
			if (probe) return t;
			GameObject go = Ui (Child (owner, name));
			if (ObjectsStartHidden) go.SetActive (false);
			return go;
		}
		if (typeof (Component).IsAssignableFrom (t)) {
			if (t.IsAbstract || t.IsGenericTypeDefinition) return null;
			if (probe) return t;
			GameObject go = Child (owner, name);
			if (t == typeof (Transform)) return go.transform;
			if (t == typeof (RectTransform)) return go.GetComponent<RectTransform> ();
			if (typeof (UnityEngine.UI.Selectable).IsAssignableFrom (t)) Ui (go);
			Component made = go.AddComponent (t);
			if (depth < 2) Fill (made, depth + 1);
			return made;
		}
		if (t.IsClass && t.IsSerializable && t != typeof (string) && !typeof (UnityEngine.Object).IsAssignableFrom (t) && t.GetConstructor (Type.EmptyTypes) != null && !typeof (Delegate).IsAssignableFrom (t))
			return probe ? (object)t : Activator.CreateInstance (t);
		if (t == typeof (Sprite) || t == typeof (Texture2D) || t == typeof (Texture) || t == typeof (AudioClip) || t == typeof (Material) || t == typeof (TextAsset) || typeof (ScriptableObject).IsAssignableFrom (t))
			return probe ? (object)t : t == typeof (TextAsset) ? new TextAsset ("") : t == typeof (Texture) || t == typeof (Texture2D) ? new Texture2D (8, 8) { name = name } : typeof (ScriptableObject).IsAssignableFrom (t) ? Activator.CreateInstance (t) : Resources.Load ("placeholder/" + name, t);
		return null;
	}

	/// <summary>A UI object in its plainest form, as the editor makes it: an Image, and a Text below it.</summary>
	static GameObject Ui (GameObject go)
	{
		go.AddComponent<UnityEngine.UI.Image> ();
		new GameObject ("Text").AddComponent<UnityEngine.UI.Text> ().transform.SetParent (go.transform, false);
		return go;
	}

	static GameObject Child (Component owner, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (owner.transform, false);
		return go;
	}
}

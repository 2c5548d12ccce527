using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Screens as their scenes hold them: buttons carry their Image, sliders their inspector range; a level holds GameManager and UIManager.</summary>
public abstract class ScreenTest : GameTest
{
	protected static T Make<T> (Action<T> inspector = null) where T : Component
	{
		GameObject go = new GameObject (typeof (T).Name);
		go.SetActive (false);
		T c = go.AddComponent<T> ();
		Placeholders.Fill (c);
		foreach (Button b in go.GetComponentsInChildren<Button> (true))
			if (!b.GetComponent<Image> ()) b.gameObject.AddComponent<Image> ();
		foreach (Slider s in go.GetComponentsInChildren<Slider> (true))
			if (s.name.ToLower ().Contains ("sensitivity")) { s.minValue = 1; s.maxValue = 10; s.wholeNumbers = true; }
		if (inspector != null) inspector (c);
		go.SetActive (true);
		return c;
	}

	/// <summary>Whenever the scene loads, its screen is built in it.</summary>
	protected static void Holds<T> (string scene) where T : Component
	{
		SceneManager.sceneLoaded += (s, m) => { if (s.name == scene) Make<T> (); };
	}

	/// <summary>A running level: GameManager with the level's AudioSource and UIManager with its controls, started.</summary>
	protected static GameManager Level (int levelNumber = 3)
	{
		Load ("roadsigns");
		foreach (string f in new[] { "leftHandControls", "rightHandControls", "lifeIcons" }) Placeholders.ArrayLengths ["UIManager." + f] = 3;
		GameManager gm = Make<GameManager> (g => { g.gameObject.AddComponent<AudioSource> (); g.thisLevelNumber = levelNumber; });
		Make<UIManager> ();
		StandIn.Step ();
		return gm;
	}

	protected static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }
}

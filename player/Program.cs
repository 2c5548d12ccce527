// Unity's player for the stand-in engine: the build's scene list, each scene's root objects, frames and typed commands.
// It holds no game logic: it builds what a scene holds, runs frames and presses what the player presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>The persistent services the first scene holds; they keep themselves with DontDestroyOnLoad.</summary>
	public static readonly Type[] Services = {
		typeof (RALVENIXAdHelper), typeof (G2WIAPHelper), typeof (CarDynamicData), typeof (RALVENIXDynamic), typeof (RALVENIXYoYocaching),
		typeof (RewardSystem), typeof (LevelDataManager), typeof (ParkedCarsContainer), typeof (RALVENIXBackButtonHelper), typeof (PopupScript),
		typeof (DateMaster), typeof (FirebaseHelper), typeof (CarAndLevelUnlockManager), typeof (GameServicesHelper), typeof (G2WPNSAndroid),
		typeof (CarProperties), typeof (DeviceSize)
	};

	/// <summary>Each screen's root objects, by scene name.</summary>
	public static readonly Dictionary<string, Type[]> Screens = new Dictionary<string, Type[]> {
		{ "Intro", new [] { typeof (Intro), typeof (SelectInstructor) } },
		{ "Chapters", new [] { typeof (Introduction) } },
		{ "ChapterSelect", new [] { typeof (ChapterSelect), typeof (RewardButton) } },
		{ "ChapterLockUnlock", new [] { typeof (ChapterLockUnlock) } },
		{ "LevelSelect", new [] { typeof (LevelSelect) } },
		{ "LevelSelect_Night", new [] { typeof (LevelSelect) } },
		{ "LevelSelect_Missions", new [] { typeof (LevelSelect) } },
		{ "LevelSelect_FreeDrive", new [] { typeof (LevelSelect) } },
		{ "Loading", new [] { typeof (LoadingScene), typeof (LoadingTips) } },
		{ "Loader", new Type[0] },
		{ "Garage", new [] { typeof (BaseGarage) } },
		{ "Deals", new [] { typeof (Deals) } },
		{ "DealsCarsView", new [] { typeof (DealsCarView) } },
		{ "Store", new [] { typeof (Store) } },
		{ "Settings", new [] { typeof (Settings) } },
		{ "Pause", new [] { typeof (Pause) } },
		{ "InterimScreen", new [] { typeof (InterimScreen) } },
		{ "GameOver", new [] { typeof (GameOver), typeof (RewardButton) } },
		{ "Rewards", new [] { typeof (RewardInterface) } },
		{ "CarUnlocked", new [] { typeof (NewCarUnlocked) } },
	};
	static readonly string[] LevelPrefixes = { "Level_1_", "Night_1_", "Mission_1_" };
	static readonly string[] Roads = { "roadsigns", "roadsigns_dusk", "roadsigns_night", "roadsignsnight", "cityday", "Level_free", "GamePlay" };
	public const int LevelsPerMode = 30;

	/// <summary>The build's scene list, scene 0 first.</summary>
	public static List<string> SceneList ()
	{
		List<string> list = new List<string> { "Intro" };
		list.AddRange (Screens.Keys.Where (k => k != "Intro"));
		list.AddRange (Roads);
		foreach (string p in LevelPrefixes) for (int i = 1; i <= LevelsPerMode; i++) list.Add (p + i);
		return list;
	}

	/// <summary>Sets the scene list and builds each scene when it is reported loaded.</summary>
	public static void Install ()
	{
		SceneManager.BuildScenes = SceneList ();
		Placeholders.ObjectsStartHidden = true;
		SceneManager.sceneLoaded += (scene, mode) => BuildScene (scene.name);
		EventManager.PopupEvent += (show, title, message) => { if (show) StandIn.AddLog ("[Popup] " + title + ": " + message); };
	}

	public static void BuildScene (string name)
	{
		Type[] types;
		bool level = LevelPrefixes.Any (p => name.StartsWith (p)), garage = name == "Garage" || name == "DealsCarsView";
		// The camera that a level follows the car with comes with the level (BuildLevel): the road scene under it has none.
		if (Camera.main == null && !level && !name.StartsWith ("roadsigns") || garage)
			MainCamera (cam => {
				if (!garage) return;
				// The garage's turntable turns, and finds the shown car itself.
				MouseOrbitImproved turntable = cam.AddComponent<MouseOrbitImproved> ();
				turntable.canRotate = true;
				Placeholders.Fill (turntable, "curCar");
			});
		if (name == "Intro") foreach (Type t in Services) if (UnityEngine.Object.FindObjectOfType (t) == null) Placeholders.Build (t);
		if (name == "GameOver") new GameObject ("GameOverCanvas").AddComponent<Canvas> ();
		if (Screens.TryGetValue (name, out types)) foreach (Type t in types) Placeholders.Build (t);
		string prefix = LevelPrefixes.FirstOrDefault (p => name.StartsWith (p));
		if (prefix != null) BuildLevel (int.Parse (name.Substring (prefix.Length)));
		else if (Roads.Contains (name)) Placeholders.Build<GamePlay> ();
	}

	static void MainCamera (Action<GameObject> holds)
	{
		GameObject cam = new GameObject ("Main Camera") { tag = "MainCamera" };
		cam.SetActive (false);
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioListener> ();
		holds (cam);
		cam.SetActive (true);
	}

	/// <summary>A level: the player's car with its tagged collider two levels below, its GameManager (with the level's
	/// AudioSource) and UIManager, the camera following the car, and the HUD.</summary>
	static void BuildLevel (int number)
	{
		GameObject car = new GameObject ("PlayerCar");
		car.SetActive (false);
		Rigidbody body = car.AddComponent<Rigidbody> ();
		foreach (Type t in new [] { typeof (Cars), typeof (VehicleControl), typeof (CustomPlayerController) }) Placeholders.Fill (car.AddComponent (t));
		GameObject bodyObject = new GameObject ("Body"), collider = new GameObject ("Collider") { tag = "Car" };
		bodyObject.transform.SetParent (car.transform, false);
		collider.transform.SetParent (bodyObject.transform, false);
		collider.AddComponent<BoxCollider> ();
		car.SetActive (true);
		GameManager gm = Placeholders.Build<GameManager> (null, g => {
			g.gameObject.AddComponent<AudioSource> ();
			g.myCar = car.GetComponent<VehicleControl> ();
			g.myCarRigidbody = body;
		});
		gm.thisLevelNumber = number;
		gm.nextLevelNumber = number + 1;
		Placeholders.Build<UIManager> ();
		MainCamera (cam => {
			CarCameras follow = cam.AddComponent<CarCameras> ();
			follow.target = car.transform;
			Placeholders.Fill (follow);
		});
		Placeholders.Build<InGameHUD> ();
	}

	public static int Main (string[] args)
	{
		StandIn.Echo = true;
		Install ();
		SceneManager.LoadScene (0);
		StandIn.Step ();
		string line;
		bool typed = false;
		while ((line = Console.ReadLine ()) != null) {
			typed = true;
			string[] words = line.Trim ().Split (new [] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words [0].StartsWith ("#")) continue;
			Console.WriteLine ("> " + line.Trim ());
			string arg = words.Length > 1 ? words [1] : null;
			switch (words [0]) {
			case "quit": return 0;
			case "wait": StandIn.Run (float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "key": StandIn.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), arg, true)); StandIn.Step (); break;
			case "alert": Prime31.EtceteraAndroidManager.clickAlertButton (arg); StandIn.Step (); break;
			case "offline": StandIn.Reachability = NetworkReachability.NotReachable; break;
			case "online": StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "scenes": Console.WriteLine ("[Scenes] " + string.Join (", ", Enumerable.Range (0, SceneManager.sceneCount).Select (i => SceneManager.GetSceneAt (i).name))); break;
			case "press": Press (arg); StandIn.Step (); break;
			default: Console.WriteLine ("commands: press METHOD [ARG], key KEY, wait SECONDS, alert BUTTON, offline, online, scenes, quit"); break;
			}
		}
		// With no input: the start-up runs until it waits for the player.
		if (!typed) StandIn.Run (6);
		return 0;
	}

	/// <summary>Presses a button: calls a public method of the current screen (the newest scene's first behaviour that has it).</summary>
	static void Press (string arg)
	{
		string[] parts = (arg ?? "").Split (new [] { ' ' }, 2);
		for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
			foreach (GameObject root in SceneManager.GetSceneAt (i).GetRootGameObjects ())
				foreach (MonoBehaviour mb in root.GetComponents<MonoBehaviour> ()) {
					MethodInfo m = mb.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == parts [0] && x.GetParameters ().Length == (parts.Length > 1 ? 1 : 0));
					if (m == null) continue;
					object[] a = parts.Length > 1 ? new [] { Convert.ChangeType (parts [1], m.GetParameters () [0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) } : null;
					try { m.Invoke (mb, a); } catch (TargetInvocationException e) { Debug.LogException (e.InnerException); }
					return;
				}
		Console.WriteLine ("[Player] no button " + parts [0] + " on this screen");
	}
}

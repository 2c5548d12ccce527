// Unity's player for the stand-in engine: the build's scene list, each scene's root objects, frames and typed commands.
// It holds no game logic: it builds what a scene holds, runs frames and presses what the player presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
		{ "LevelSelect_fog", new [] { typeof (LevelSelect) } },
		{ "LevelSelect_snow", new [] { typeof (LevelSelect) } },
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
	/// <summary>The other behaviours a screen's scene holds, built after its screen.</summary>
	public static readonly Dictionary<string, Type[]> ScreenParts = new Dictionary<string, Type[]> {
		{ "ChapterSelect", new [] { typeof (CalculateXP), typeof (DynamicAlsoPlay), typeof (UpdatePopupScript) } },
		{ "Garage", new [] { typeof (GarageColors), typeof (PaletteMananger), typeof (PurchaseButtons) } },
		{ "InterimScreen", new [] { typeof (InterimScreenXPManager), typeof (InterimTester) } },
		{ "GameOver", new [] { typeof (CalculateXP), typeof (StarsRequired), typeof (RateUsButton) } },
	};
	static readonly string[] ParkedCars = { "TataSafari", "Jeep_Compass" };
	/// <summary>The root object each of these scenes holds, which SeamlessLevelManager looks for before loading it.</summary>
	static readonly Dictionary<string, string> SceneRoots = new Dictionary<string, string> { { "HS_TunnelPart", "HS_Tunnel_Part" }, { "cityday", "City" }, { "roadsigns", "RoadSigns" } };
	/// <summary>The build index SeamlessLevelManager adds after "cityday".</summary>
	const int CityAddedIndex = 140;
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
		list.Add ("HS_TunnelPart");
		while (list.Count <= CityAddedIndex) list.Add ("Scene_" + list.Count);
		return list;
	}

	/// <summary>Sets the scene list and builds each scene when it is reported loaded.</summary>
	public static void Install ()
	{
		SceneManager.BuildScenes = SceneList ();
		Placeholders.ObjectsStartHidden = true;
		Placeholders.Inspector = Inspector;
		Placeholders.ArrayLengths ["RewardInterface.giftGlows"] = 5;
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
		if (name == "GameOver") {
			new GameObject ("GameOverCanvas").AddComponent<Canvas> ();
			// The level-end panel that the car-unlock popup's Home hands on to: off, so it shows nothing and keeps no back key.
			Placeholders.Build<LevelEnd> (null, l => l.enabled = false);
		}
		string root;
		if (SceneRoots.TryGetValue (name, out root)) new GameObject (root);
		if (Screens.TryGetValue (name, out types)) foreach (Type t in types) Placeholders.Build (t);
		string prefix = LevelPrefixes.FirstOrDefault (p => name.StartsWith (p));
		if (prefix != null) BuildLevel (int.Parse (name.Substring (prefix.Length)));
		else if (Roads.Contains (name)) Placeholders.Build<GamePlay> ();
		BuildParts (name);
	}

	/// <summary>A scene's own main camera, which is then Camera.main over whatever scene is below (the garage's over scene 0).</summary>
	static void MainCamera (Action<GameObject> holds)
	{
		foreach (Camera other in UnityEngine.Object.FindObjectsOfType<Camera> ()) other.tag = "Untagged";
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
		Indicators (Placeholders.Build<UIManager> ().transform);
		MainCamera (cam => {
			CarCameras follow = cam.AddComponent<CarCameras> ();
			follow.target = car.transform;
			Placeholders.Fill (follow);
		});
		Placeholders.Build<InGameHUD> ();
		BuildLevelParts ();
	}

	/// <summary>The HUD's indicator buttons "Left" and "Right" (press Left.StartBlinker), each switching the other off.</summary>
	static void Indicators (Transform hud)
	{
		Blinkers[] b = new Blinkers[2];
		for (int i = 0; i < 2; i++) {
			GameObject go = new GameObject (((Blinkers.BlinkerType)i).ToString (), typeof (Button));
			go.transform.SetParent (hud, false);
			b [i] = go.AddComponent<Blinkers> ();
			b [i].myType = (Blinkers.BlinkerType)i;
		}
		b [0].otherBlinker = b [1];
		b [1].otherBlinker = b [0];
		foreach (Blinkers blinker in b) Placeholders.Fill (blinker);
	}

	/// <summary>A scene's other parts: the screens' other behaviours, the daily rewards screen the services keep, the
	/// level buttons, the garage button, the roads' parked cars, and a music and a sound-effect source on each screen.</summary>
	static void BuildParts (string name)
	{
		Type[] types;
		if (ScreenParts.TryGetValue (name, out types)) foreach (Type t in types) Placeholders.Build (t);
		if (name == "Intro" && UnityEngine.Object.FindObjectOfType<NiobiumStudios.DailyRewardsInterface> () == null)
			UnityEngine.Object.DontDestroyOnLoad (Placeholders.Build<NiobiumStudios.DailyRewardsInterface> ().gameObject);
		if (name.StartsWith ("LevelSelect")) {
			GameObject container = new GameObject ("LevelSelectContainer", typeof (RectTransform));
			for (int i = 1; i <= LevelsPerMode; i++) LevelButton (i.ToString ()).transform.SetParent (container.transform, false);
		}
		if (name == "Garage") GarageButton ();
		if (Roads.Contains (name)) foreach (Type t in new [] { typeof (ParkedCarsContainer), typeof (GenerateRandomCars), typeof (RandomizeCars) }) Placeholders.Build (t);
		if (Screens.ContainsKey (name)) Sources ();
	}

	/// <summary>A level's other parts: the win/lose panel in the UI's level-end panel, and its sound sources.</summary>
	static void BuildLevelParts ()
	{
		Placeholders.Fill (UIManager.ui.levelEndPanel.AddComponent<LevelEnd> ());
		Sources ();
	}

	static void Sources ()
	{
		new GameObject ("Music", typeof (AudioSource)).AddComponent<ControlMusic> ();
		new GameObject ("SFX", typeof (AudioSource)).AddComponent<ControlSFX> ();
	}

	/// <summary>A level button: named after its number, with a Button, an Animator, a "lock" child and three star images.</summary>
	public static LevelStatus LevelButton (string number)
	{
		GameObject go = new GameObject (number, typeof (Button), typeof (Animator));
		go.SetActive (false);
		new GameObject ("lock").transform.SetParent (go.transform, false);
		LevelStatus s = go.AddComponent<LevelStatus> ();
		s.star = new GameObject[3];
		for (int i = 0; i < 3; i++) { s.star [i] = new GameObject ("star" + i, typeof (Image)); s.star [i].transform.SetParent (go.transform, false); }
		Placeholders.Fill (s);
		go.SetActive (true);
		return s;
	}

	/// <summary>The garage button: the car picture button inside its background button.</summary>
	static void GarageButton ()
	{
		GameObject bg = new GameObject ("GarageButton", typeof (Button)), go = new GameObject ("Car", typeof (Image), typeof (Button));
		go.SetActive (false);
		go.transform.SetParent (bg.transform, false);
		GarageButtons g = go.AddComponent<GarageButtons> ();
		Placeholders.Fill (g);
		UnityEngine.Object.DestroyImmediate (g.SpawnerBlip);
		g.SpawnerBlip = null;
		go.SetActive (true);
	}

	/// <summary>The inspector values the code reads, set before the object wakes.</summary>
	static void Inspector (Component c)
	{
		if (c is Settings || c is Pause)
			foreach (Slider s in c.gameObject.GetComponentsInChildren<Slider> (true))
				if (s.name.ToLower ().Contains ("sensitivity")) { s.minValue = 1; s.maxValue = 10; s.wholeNumbers = true; }
		RewardInterface rewards = c as RewardInterface;
		if (rewards != null) {
			rewards.BoxesPanel.SetActive (true);
			for (int i = 0; i < 5; i++) Placeholders.Build<RewardBox> ("Box" + i, b => b.BoxButton = b.gameObject.AddComponent<Button> ()).transform.SetParent (rewards.BoxesPanel.transform, false);
		}
		// The colour and demo sliders run through five colours.
		if (c is BaseGarage || c is DealsCarView)
			foreach (Slider s in c.gameObject.GetComponentsInChildren<Slider> (true))
				if (s.name == "ColorSlider" || s.name == "DemoSlider") s.maxValue = 5;
		if (c is Settings) Placeholders.Fill (((Settings)c).tutorialsPanel.AddComponent<TutorialOverlayScript> ());
		if (c is NiobiumStudios.DailyRewardsInterface) ((NiobiumStudios.DailyRewardsInterface)c).canvas.gameObject.SetActive (false);
		if (c is InterimScreenXPManager) ((InterimScreenXPManager)c).okButton.AddComponent<Button> ();
		if (c is GameOver) ((GameOver)c).RateUsPanel.AddComponent<RateUsPopup> ();
		GarageColors garages = c as GarageColors;
		if (garages != null) {
			foreach (GameObject g in new [] { garages.garage1, garages.garage2, garages.garage3, garages.garage4 }) g.AddComponent<MeshRenderer> ();
			c.gameObject.AddComponent<AudioSource> ();
		}
		if (c is ParkedCarsContainer) ((ParkedCarsContainer)c).allCars = ParkedCars.Select (n => (GameObject)Resources.Load ("CarsPrefab/" + n)).ToArray ();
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
			case "quit": PlayerPrefs.Save (); return 0;
			case "wait": StandIn.Run (float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "key": StandIn.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), arg, true)); StandIn.Step (); break;
			case "alert": Prime31.EtceteraAndroidManager.clickAlertButton (arg); StandIn.Step (); break;
			case "offline": StandIn.Reachability = NetworkReachability.NotReachable; break;
			case "online": StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "scenes": Console.WriteLine ("[Scenes] " + string.Join (", ", Enumerable.Range (0, SceneManager.sceneCount).Select (i => SceneManager.GetSceneAt (i).name))); break;
			case "press": Press (arg); StandIn.Step (); break;
			case "slide": Slide (arg); StandIn.Step (); break;
			case "push": Firebase.Messaging.FirebaseMessaging.DeliverMessage (new Dictionary<string, string> { { "open_url", arg } }, true); StandIn.Step (); break;
			default: Console.WriteLine ("commands: press [OBJECT.]METHOD [ARG], slide NAME VALUE, key KEY, wait SECONDS, alert BUTTON, offline, online, scenes, push URL, quit"); break;
			}
		}
		// With no input: the start-up runs until it waits for the player.
		if (!typed) StandIn.Run (6);
		PlayerPrefs.Save ();
		return 0;
	}

	/// <summary>Drags a shown slider to a value, as a finger does.</summary>
	static void Slide (string arg)
	{
		string[] parts = (arg ?? "").Split (new [] { ' ' }, 2);
		Slider slider = UnityEngine.Object.FindObjectsOfType<Slider> ().FirstOrDefault (s => s.name == parts [0]);
		if (slider == null || parts.Length < 2) { Console.WriteLine ("[Player] no slider " + parts [0] + " on this screen"); return; }
		slider.value = float.Parse (parts [1], System.Globalization.CultureInfo.InvariantCulture);
		Console.WriteLine ("[Player] " + parts [0] + " = " + slider.value);
	}

	/// <summary>Presses a button: calls a public method of the current screen (the newest scene's first enabled behaviour that has
	/// it; failing that, the first shown object below a screen's root that has it, such as a gift box; OBJECT. picks the object
	/// by name). A behaviour whose object is a greyed button is not pressed.</summary>
	public static void Press (string arg)
	{
		string[] parts = (arg ?? "").Split (new [] { ' ' }, 2), target = parts [0].Split ('.');
		parts [0] = target [target.Length - 1];
		foreach (bool below in new [] { false, true })
		for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
			foreach (GameObject root in SceneManager.GetSceneAt (i).GetRootGameObjects ())
				foreach (MonoBehaviour mb in below ? root.GetComponentsInChildren<MonoBehaviour> () : root.GetComponents<MonoBehaviour> ()) {
					MethodInfo m = mb.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == parts [0] && x.GetParameters ().Length == (parts.Length > 1 ? 1 : 0));
					if (m == null || !mb.enabled || target.Length > 1 && mb.name != target [0]) continue;
					Button button = mb.GetComponent<Button> ();
					if (button != null && !button.interactable) { Console.WriteLine ("[Player] " + parts [0] + " not interactable"); return; }
					object[] a = parts.Length > 1 ? new [] { Convert.ChangeType (parts [1], m.GetParameters () [0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) } : null;
					try { m.Invoke (mb, a); } catch (TargetInvocationException e) { Debug.LogException (e.InnerException); }
					return;
				}
		Console.WriteLine ("[Player] no button " + parts [0] + " on this screen");
	}
}

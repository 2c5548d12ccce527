/*
 * Tests each road-rule zone and level script by building its GameObjects, sending trigger messages
 * with the player car's collider through StandIn, and checking lives, coins, rule counters and UI
 * state. Level builds the shared scene, Zone adds a component on a fresh object under an optional
 * parent, Send forwards a trigger message, and Drive sets the car's speed. Most tests set a zone's
 * fields, then call StandIn.Step so Start sees them, then send messages in the order physics
 * would. Lives reads GameManager.currentDamage, which the assertions expect to be 3 when nothing
 * was charged.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Build, ActiveScene and Loaded come from GameTest and are used alongside the local helpers.
/// </summary>
public class RuleZoneTests : GameTest
{
	/// <summary>A level as its scene holds it: GameManager, UIManager and the player's car, its collider two levels below.</summary>
	internal static Collider Level ()
	{
		// The "Car" tag sits on the collider object two levels below the car root, because that
		// collider is what Send hands to the zones.
		GameObject car = new GameObject ("PlayerCar"), body = new GameObject ("Body"), col = new GameObject ("Collider") { tag = "Car" };
		Rigidbody rb = car.AddComponent<Rigidbody> ();
		VehicleControl v = car.AddComponent<VehicleControl> ();
		car.AddComponent<Cars> ().carName = "Swift";
		car.AddComponent<CustomPlayerController> ();
		// SetParent with false keeps the local transform, so body and collider stay at the car's
		// origin.
		body.transform.SetParent (car.transform, false);
		col.transform.SetParent (body.transform, false);
		GameObject g = new GameObject ("GameManager");
		g.AddComponent<AudioSource> ();
		// Drive and the Lives, Coins and UI helpers reach the car through GameManager.gameManager,
		// so these links must be set before Step runs Start.
		GameManager gm = g.AddComponent<GameManager> ();
		gm.myCar = v;
		gm.myCarRigidbody = rb;
		// ArrayLengths must be registered before Build<UIManager> fills its arrays;
		// RunningTheSignalCostsALifeEachTime reads lifeIcons[1].
		foreach (string f in new[] { "lifeIcons", "leftHandControls", "rightHandControls" })
			Placeholders.ArrayLengths ["UIManager." + f] = 3;
		Placeholders.ArrayLengths ["UIManager.happyFaces"] = Placeholders.ArrayLengths ["UIManager.angryFaces"] = 4;
		UIManager ui = Placeholders.Build<UIManager> ();
		// Panels start hidden, so an assertion that a panel is active sees only what a zone turned
		// on.
		foreach (GameObject panel in new[] { ui.levelEndPanel, ui.revivePanel, ui.notificationPanel, ui.rewardPanel, ui.blinkersPanel })
			panel.SetActive (false);
		// One step runs Start on GameManager, UIManager and the car's scripts before any zone
		// exists.
		StandIn.Step ();
		// The BoxCollider is added after that step and returned, so every test passes this
		// collider to its zones.
		return col.AddComponent<BoxCollider> ();
	}

	internal static T Zone<T> (Transform parent = null) where T : Component { return (T)Zone (typeof (T), parent); }
	/// <summary>
	/// The object is named after the type; a parent turns the zone into a child trigger, as with
	/// the stopper under a sign or the exit under a turn detector.
	/// </summary>
	internal static Component Zone (Type t, Transform parent = null)
	{
		GameObject go = new GameObject (t.Name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go.AddComponent (t);
	}
	internal static void Send (Component zone, string message, Collider car) { StandIn.Trigger (zone.gameObject, message, car); }
	/// <summary>
	/// km/h become m/s along +z; for example 30 km/h gives 30 / 3.6 ≈ 8.33 m/s. Only the velocity
	/// changes, not the position.
	/// </summary>
	internal static void Drive (float kmh) { GameManager.gameManager.myCarRigidbody.velocity = new Vector3 (0, 0, kmh / 3.6f); }
	static int Lives { get { return GameManager.gameManager.currentDamage; } }
	static int Coins { get { return ScoreManager.GetCoinBalance (); } }
	static UIManager UI { get { return UIManager.ui; } }

	/// <summary>
	/// The cases are a stop sign crept past at 0.5 km/h, a yield sign at 15 km/h, a stop sign run
	/// at 10 km/h with no reward, and a crept stop with the combo bought, which also pays nothing.
	/// </summary>
	[Theory]
	[InlineData (false, 0.5f, false, "Stop sign followed!")]
	[InlineData (true, 15f, false, "Yield sign followed!")]
	[InlineData (false, 10f, false, null)]
	[InlineData (false, 0.5f, true, null)]
	public void StopOrYieldSignObeyedPaysRoadSignsCoinsRewardOnce (bool yield, float kmh, bool combo, string reason)
	{
		Collider car = Level ();
		// ComboPurchased is set before Step, so the sign's Start already sees it.
		RALVENIXGameConstants.ComboPurchased = combo;
		GameObject sign = new GameObject ("Sign");
		StopSign s = Zone<StopSign> (sign.transform);
		s.isYieldStopSign = yield;
		StandIn.Step ();
		Drive (kmh);
		Send (s, "OnTriggerEnter", car);
		Send (s, "OnTriggerStay", car);
		Send (s, "OnTriggerStay", car);
		// Enter is followed by two stays, yet the same single reward is expected in the balance,
		// in CoinsEarned and in GameManager's total, so the second stay must not pay again.
		int paid = reason != null ? RALVENIXGameConstants.RoadSignsCoinsReward : 0;
		Assert.Equal (paid, Coins);
		Assert.Equal (paid, RALVENIXGameConstants.CoinsEarned);
		Assert.Equal (paid, GameManager.gameManager.totalCreditsEarned);
		Assert.Equal (reason ?? "", UI.rewardReasonText.text);
		Assert.Equal (reason == null, sign.activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// At 0 km/h nothing is charged; at 30 km/h one life goes (3 → 2); with instantGameOver all
	/// lives go and the state becomes GAMELOSE.
	/// </summary>
	[Theory]
	[InlineData (0f, false, 3, GameManager.AllGameStates.PLAYING)]
	[InlineData (30f, false, 2, GameManager.AllGameStates.PLAYING)]
	[InlineData (30f, true, 0, GameManager.AllGameStates.GAMELOSE)]
	public void RunningTheStopperCostsALifeOnceAndStoppingHidesIt (float kmh, bool instantGameOver, int lives, GameManager.AllGameStates state)
	{
		Collider car = Level ();
		StopSign1 sign = Zone<StopSign1> ();
		// The stopper is a child of the sign, and the car passes the sign (enter, stay) before
		// hitting the stopper.
		StopSign1 stopper = Zone<StopSign1> (sign.transform);
		stopper.isStopper = true;
		stopper.instantGameOver = instantGameOver;
		StandIn.Step ();
		Drive (kmh);
		Send (sign, "OnTriggerEnter", car);
		Send (sign, "OnTriggerStay", car);
		// The stopper is entered twice, but at most one life is expected to go.
		Send (stopper, "OnTriggerEnter", car);
		Send (stopper, "OnTriggerEnter", car);
		Assert.Equal (lives, Lives);
		Assert.Equal (state, GameManager.gameManager.currentGameState);
		Assert.Equal (lives < 3, UI.notificationPanel.activeSelf);
		// signaldemage is 1 only in the cases where a life was lost.
		Assert.Equal (lives < 3 ? 1 : 0, GameConstants.signaldemage);
		Assert.Empty (StandIn.Exceptions);
	}

	/// <summary>
	/// Plain one-way, do-not-pass and no-U-turn signs each cost one life (3 → 2); with the combo
	/// bought nothing is charged.
	/// </summary>
	[Theory]
	[InlineData (false, false, false, 2)]
	[InlineData (true, false, false, 2)]
	[InlineData (false, true, false, 2)]
	[InlineData (false, false, true, 3)]
	public void OneWayDoNotPassOrNoUTurnEnteredCostsALifeOnce (bool doNotPass, bool noUTurn, bool combo, int lives)
	{
		Collider car = Level ();
		RALVENIXGameConstants.ComboPurchased = combo;
		OneWay sign = Zone<OneWay> ();
		sign.isDoNotPass = doNotPass;
		sign.isNoUTurn = noUTurn;
		StandIn.Step ();
		// Enter, exit and enter again must still charge only once.
		Send (sign, "OnTriggerEnter", car);
		Send (sign, "OnTriggerExit", car);
		Send (sign, "OnTriggerEnter", car);
		Assert.Equal (lives, Lives);
		Assert.Equal (3 - lives, RALVENIXGameConstants.noOfRulesNotFollowed);
		Assert.Equal (3 - lives, GameConstants.signaldemage);
		// CustomPlayerController.noDamage is expected to be true exactly when no combo was bought.
		Assert.Equal (!combo, GameManager.gameManager.myCar.GetComponent<CustomPlayerController> ().noDamage);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void OneWayEnteredThroughItsChildTriggerCostsNothing ()
	{
		Collider car = Level ();
		OneWay sign = Zone<OneWay> ();
		// The child OneWay is marked isTrigger; entering it first sets the parent's isTriggered,
		// so the parent then charges nothing.
		OneWay side = Zone<OneWay> (sign.transform);
		side.isTrigger = true;
		StandIn.Step ();
		Send (side, "OnTriggerEnter", car);
		Send (sign, "OnTriggerEnter", car);
		Assert.Equal (3, Lives);
		Assert.True (sign.isTriggered);
	}

	[Fact]
	public void OneWayAtNightWithHeadlightsOffShowsTheHeadlightHint ()
	{
		Collider car = Level ();
		// In NIGHT mode the one-way entry shows the headlight hint with the happy face and still
		// costs a life (3 → 2).
		RALVENIXGameConstants.gameMode = GameMode.NIGHT;
		OneWay sign = Zone<OneWay> ();
		StandIn.Step ();
		Send (sign, "OnTriggerEnter", car);
		Assert.Equal ("SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!", UI.notificationText.text);
		Assert.Same (UI.happyFace, UI.instructorFace.sprite);
		Assert.Equal (2, Lives);
		// After 2.1 s the notification panel is expected to be hidden again.
		StandIn.Run (2.1f);
		Assert.False (UI.notificationPanel.activeSelf);
	}

	[Theory]
	[InlineData (true, 2)]
	[InlineData (false, 3)]
	public void TurnRestrictionChargesOnlyTheTurnItsDetectorSaw (bool turned, int lives)
	{
		Collider car = Level ();
		// The detector gets an exit-area child, and the sign is tied to the detector through
		// myTurnDetector.
		TurnRestriction detector = Zone<TurnRestriction> ();
		TurnRestriction exit = Zone<TurnRestriction> (detector.transform);
		exit.isExitArea = true;
		OneWay sign = Zone<OneWay> ();
		sign.isTurnRestriction = true;
		sign.myTurnDetector = detector;
		StandIn.Step ();
		Send (detector, "OnTriggerEnter", car);
		// Leaving through the exit area clears the detector's isActive, so the sign then charges
		// nothing; with no exit the detector stays active and one life goes.
		if (!turned)
			Send (exit, "OnTriggerExit", car);
		Send (sign, "OnTriggerEnter", car);
		Assert.Equal (turned, detector.isActive);
		Assert.Equal (lives, Lives);
		Assert.Equal (3 - lives, RALVENIXGameConstants.noOfRulesNotFollowed);
		Assert.Equal (3 - lives, GameConstants.signaldemage);
		// ignoredRule stays false in both cases.
		Assert.False (GameManager.gameManager.ignoredRule);
	}

	/// <summary>
	/// SpeedLimits charges at 30 km/h but not at 20; MinSpeedLimit charges at 20 but not at 30.
	/// </summary>
	[Theory]
	[InlineData (typeof (SpeedLimits), 30f, 2)]
	[InlineData (typeof (SpeedLimits), 20f, 3)]
	[InlineData (typeof (MinSpeedLimit), 20f, 2)]
	[InlineData (typeof (MinSpeedLimit), 30f, 3)]
	public void SpeedLimitZonesChargeOnePerStay (Type type, float kmh, int lives)
	{
		Collider car = Level ();
		Component zone = Zone (type);
		StandIn.Step ();
		Drive (kmh);
		// Enter and two stays charge at most one life.
		Send (zone, "OnTriggerEnter", car);
		Send (zone, "OnTriggerStay", car);
		Send (zone, "OnTriggerStay", car);
		Assert.Equal (lives, Lives);
		Assert.Equal (3 - lives, RALVENIXGameConstants.noOfRulesNotFollowed);
		Send (zone, "OnTriggerExit", car);
		Send (zone, "OnTriggerStay", car);
		Assert.Equal (lives - (3 - lives), Lives);
	}

	[Theory]
	[InlineData (GameMode.MISSIONS, false)]
	[InlineData (GameMode.NIGHT, true)]
	public void SpeedCollidersAreOffInMissions (GameMode mode, bool on)
	{
		RALVENIXGameConstants.gameMode = mode;
		// No level is built here: in MISSIONS the SpeedColliders child is off after Start, and in
		// NIGHT it stays on.
		SpeedCollider s = Build<SpeedCollider> ();
		StandIn.Step ();
		Assert.Equal (on, s.SpeedColliders.activeSelf);
	}

	/// <summary>
	/// Outside free mode, two crossings cost one life (3 → 2), deactivate the line and count one
	/// broken rule. In free mode both crossings charge (3 → 1), the line stays active and no rule
	/// is counted.
	/// </summary>
	[Theory]
	[InlineData (false, false, 1)]
	[InlineData (true, true, 0)]
	public void DoubleLineCrossedCostsALife (bool freeMode, bool stays, int rules)
	{
		Collider car = Level ();
		GameManager.gameManager.isFreeMode = freeMode;
		DoubleLine line = Zone<DoubleLine> ();
		StandIn.Step ();
		Send (line, "OnTriggerEnter", car);
		Send (line, "OnTriggerEnter", car);
		Assert.Equal (stays ? 1 : 2, Lives);
		Assert.Equal (stays, line.gameObject.activeSelf);
		Assert.Equal (rules, RALVENIXGameConstants.noOfRulesNotFollowed);
	}

	[Theory]
	[InlineData (90f, true)]
	[InlineData (-90f, false)]
	public void WrongSideWarnsWithTheAngryFace (float yaw, bool warned)
	{
		Collider car = Level ();
		WrongSide zone = Zone<WrongSide> ();
		zone.msg = "You are on the wrong side of the road!";
		// The car is turned about y to face +x (90) or −x (−90); only the 90° case is expected to
		// warn, and neither case costs a life.
		GameManager.gameManager.myCar.transform.rotation = Quaternion.Euler (0, yaw, 0);
		Send (zone, "OnTriggerEnter", car);
		Assert.Equal (warned, UI.notificationPanel.activeSelf);
		Assert.Equal (warned ? zone.msg : "", UI.notificationText.text);
		Assert.Equal (warned, UI.instructorFace.sprite == UI.angryFace);
		Assert.Equal (3, Lives);
	}

	[Fact]
	public void RestrictedAreaWarnsOnceAndHidesItsObjects ()
	{
		Collider car = Level ();
		RestrictedArea area = Zone<RestrictedArea> ();
		area.msg = "Stay out of the construction site!";
		// The related object starts active and is expected to be hidden by the first entry.
		area.relatedObj = new[] { new GameObject ("Cones") };
		Send (area, "OnTriggerEnter", car);
		Assert.Equal (area.msg, UI.notificationText.text);
		Assert.Same (UI.angryFace, UI.instructorFace.sprite);
		Assert.False (area.relatedObj [0].activeSelf);
		UI.notificationText.text = "";
		Send (area, "OnTriggerEnter", car);
		Assert.Equal ("", UI.notificationText.text);
		// A collision built from the car's collider replaces the message with a fixed text, still
		// without costing a life.
		StandIn.Send (area, "OnCollisionEnter", new Collision (car));
		Assert.Equal ("That Area Is Restricted.Sorry", UI.notificationText.text);
		Assert.Equal (3, Lives);
	}

	/// <summary>
	/// Without the combo, each of two entries costs a life (3 → 1), and lifeIcons[1] is then
	/// hidden. With the combo, no life is lost.
	/// </summary>
	[Theory]
	[InlineData (false, 1)]
	[InlineData (true, 3)]
	public void RunningTheSignalCostsALifeEachTime (bool combo, int lives)
	{
		Collider car = Level ();
		RALVENIXGameConstants.ComboPurchased = combo;
		RestrictedArea signal = Zone<RestrictedArea> ();
		signal.signalDodge = true;
		Send (signal, "OnTriggerEnter", car);
		Send (signal, "OnTriggerEnter", car);
		Assert.Equal (lives, Lives);
		Assert.Equal (3 - lives, GameConstants.signaldemage);
		Assert.Equal (lives > 1, UI.lifeIcons [1].activeSelf);
	}

	[Theory]
	[InlineData (3, false, false, 2)]
	[InlineData (1, false, true, 0)]
	[InlineData (3, true, false, 0)]
	public void UTurnIgnoredCostsALife (int before, bool instantDeath, bool angry, int lives)
	{
		Collider car = Level ();
		// The damage set before the entry picks the case: from 3 one life goes with msg1 and the
		// happy face; from 1 the last life goes with msg2 and the angry face; instantDeath drops 3
		// to 0, yet msg1 and the happy face are still expected.
		GameManager.gameManager.currentDamage = before;
		UTurn zone = Zone<UTurn> ();
		zone.instantDeath = instantDeath;
		UTurn marker = Zone<UTurn> ();
		marker.isCorrectSide = true;
		StandIn.Step ();
		// The correct-side marker is entered before the zone in every case.
		Send (marker, "OnTriggerEnter", car);
		Send (zone, "OnTriggerEnter", car);
		Assert.Equal (lives, Lives);
		Assert.Equal (angry ? zone.msg2 : zone.msg1, UI.notificationText.text);
		Assert.Same (angry ? UI.angryFace : UI.happyFace, UI.instructorFace.sprite);
		// GAMELOSE is expected exactly when no lives remain.
		Assert.Equal (lives == 0, GameManager.gameManager.currentGameState == GameManager.AllGameStates.GAMELOSE);
	}

	[Theory]
	[InlineData (true, 1)]
	[InlineData (false, 0)]
	public void RedLightRunAfterItsDetectorCountsABrokenRule (bool passedDetector, int rules)
	{
		Collider car = Level ();
		TrafficDetector light = Zone<TrafficDetector> ();
		TrafficDetector detector = Zone<TrafficDetector> ();
		// The detector points at the light's object; only a car that first passed the detector is
		// charged by the light.
		detector.detect = true;
		detector.detector = light.gameObject;
		StandIn.Step ();
		if (passedDetector)
			Send (detector, "OnTriggerEnter", car);
		Send (light, "OnTriggerEnter", car);
		// The broken rule is checked through the counters and the angry face; lives are not
		// asserted here.
		Assert.Equal (rules, RALVENIXGameConstants.noOfRulesNotFollowed);
		Assert.Equal (rules, GameConstants.signaldemage);
		Assert.Equal (passedDetector ? "Oh no! You lose a life for breaking the signal!" : "", UI.notificationText.text);
		Assert.Equal (passedDetector, UI.instructorFace.sprite == UI.angryFace);
		// The penalty uses up the red: running the same light again costs nothing more.
		Send (light, "OnTriggerEnter", car);
		Assert.Equal (rules, GameConstants.signaldemage);
	}

	// Four arms round a crossing, in turn: an arm's right is the next one, straight the one after, left the last.
	[Theory]
	[InlineData (3, true, false, true)]
	[InlineData (1, false, true, true)]
	[InlineData (3, false, true, false)]
	[InlineData (1, true, false, false)]
	public void BlinkerShownForTheTurnAtACrossingPaysBlinkersCoinsReward (int exit, bool left, bool right, bool paid)
	{
		Collider car = Level ();
		// Four arms are children of the crossing; for arm 0, right is arm 1, straight is arm 2 and
		// left is arm 3.
		BlinkerReward crossing = Zone<BlinkerReward> ();
		TurnSubColliders[] arms = new TurnSubColliders[4];
		for (int i = 0; i < 4; i++)
			arms [i] = Zone<TurnSubColliders> (crossing.transform);
		for (int i = 0; i < 4; i++) {
			arms [i].rightSide = arms [(i + 1) % 4];
			arms [i].straightSide = arms [(i + 2) % 4];
			arms [i].leftSide = arms [(i + 3) % 4];
		}
		StandIn.Step ();
		// The car comes in on arm 0. Leaving by arm 3 is a left turn and pays only with the left
		// blinker; leaving by arm 1 is a right turn and pays only with the right.
		Send (arms [0], "OnTriggerEnter", car);
		Send (crossing, "OnTriggerEnter", car);
		// Blinkers are set after the crossing is entered but before the stay, which is where the
		// crossing reads them.
		GameManager.gameManager.myCar.StartLeftBlinker (left);
		GameManager.gameManager.myCar.StartRightBlinker (right);
		Send (crossing, "OnTriggerStay", car);
		Send (arms [exit], "OnTriggerEnter", car);
		Send (crossing, "OnTriggerExit", car);
		int coins = paid ? RALVENIXGameConstants.BlinkersCoinsReward : 0;
		Assert.Equal (coins, Coins);
		Assert.Equal (coins, RALVENIXGameConstants.CoinsEarned);
		Assert.Equal (paid ? "Blinkers used correctly!" : "", UI.rewardReasonText.text);
		Assert.Equal (left, crossing.leftBlinkerStarted);
		// The blinkers panel, the tutorial flag and the crossing going inactive are expected
		// whether or not anything was paid.
		Assert.True (UI.blinkersPanel.activeSelf);
		Assert.True (BlinkerReward.blinkerTutorialComplete);
		Assert.False (crossing.isActive);
		Assert.Empty (StandIn.Exceptions);
	}

	// The level's left and right blinker buttons, each with its lit child; the car gets a left lamp.
	static Blinkers[] BlinkerButtons ()
	{
		// The level is built for its side effects; the tests reach the car through
		// GameManager.gameManager.
		Level ();
		GameManager.gameManager.myCar.GetComponent<Cars> ().leftBlinkerLights = new[] { new GameObject ("LeftLamp") };
		Blinkers leftButton = Zone<Blinkers> (), rightButton = Zone<Blinkers> ();
		// Only the right button's type is set, so the left button keeps the enum's default.
		rightButton.myType = Blinkers.BlinkerType.Right;
		foreach (Blinkers b in new[] { leftButton, rightButton }) {
			b.myChild = new GameObject ("Lit");
			b.myChild.transform.SetParent (b.transform, false);
			// Each lit child starts hidden, so it shows only while its blinker runs.
			b.myChild.SetActive (false);
		}
		// Each button is linked to the other one.
		leftButton.otherBlinker = rightButton;
		rightButton.otherBlinker = leftButton;
		StandIn.Step ();
		return new[] { leftButton, rightButton };
	}

	[Fact]
	public void BlinkerButtonFlashesTheCarsLightsForEightSeconds ()
	{
		Blinkers leftButton = BlinkerButtons () [0];
		Cars model = GameManager.gameManager.myCar.GetComponent<Cars> ();
		leftButton.StartBlinker ();
		Assert.True (GameManager.gameManager.myCar.isLeftBlinkerOn);
		Assert.True (leftButton.myChild.activeSelf);
		// The lamp state is sampled after one frame, and half a second later it must have toggled.
		StandIn.Step ();
		bool lit = model.leftBlinkerLights [0].activeSelf;
		StandIn.Run (0.5f);
		Assert.NotEqual (lit, model.leftBlinkerLights [0].activeSelf);
		// 0.5 s + 8 s is past the eight seconds, so the blinker, the lit child and the lamp are
		// all expected off.
		StandIn.Run (8f);
		Assert.False (GameManager.gameManager.myCar.isLeftBlinkerOn);
		Assert.False (leftButton.myChild.activeSelf);
		Assert.False (model.leftBlinkerLights [0].activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void PedestrianWalksWhenTheCarComesAndStopsAtItsStopMark ()
	{
		Collider car = Level ();
		GameObject walker = new GameObject ("Pedestrian");
		walker.AddComponent<Animator> ();
		MoveForward move = walker.AddComponent<MoveForward> ();
		// MoveForward and SmartPedestrian start disabled; the trigger is expected to start the
		// walk.
		move.speed = 1;
		move.enabled = false;
		walker.AddComponent<SmartPedestrian> ().enabled = false;
		PedestrianRoadSign pedestrian = walker.AddComponent<PedestrianRoadSign> ();
		PedestrianTrigger zone = Zone<PedestrianTrigger> ();
		zone.myPedestrian = pedestrian;
		StandIn.Step ();
		Send (zone, "OnTriggerEnter", car);
		Assert.True (walker.GetComponent<Animator> ().GetBool ("walking"));
		// At speed 1 for 1 s the walker reaches z ≈ 1 (checked to one decimal place).
		StandIn.Run (1);
		Assert.Equal (1f, walker.transform.position.z, 1);
		GameObject stop = new GameObject ("StopMark") { tag = "Stop" };
		// A collider tagged "Stop" ends the walk, and after another second the walker is still at
		// z ≈ 1.
		StandIn.Trigger (walker, "OnTriggerEnter", stop.AddComponent<BoxCollider> ());
		StandIn.Run (1);
		Assert.False (walker.GetComponent<Animator> ().GetBool ("walking"));
		Assert.False (walker.GetComponent<SmartPedestrian> ().enabled);
		Assert.Equal (1f, walker.transform.position.z, 1);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData ("1", -1)]
	[InlineData ("5", 1)]
	public void PedestrianHeadsForTheWaypointItsMarkNames (string mark, int side)
	{
		GameObject walker = new GameObject ("Pedestrian");
		walker.AddComponent<Rigidbody> ();
		pedestrianNew p = walker.AddComponent<pedestrianNew> ();
		// Waypoint 0 is at x = 10 and waypoint 1 at x = −10.
		p.waypoints = new[] { new GameObject ("0").transform, new GameObject ("1").transform };
		p.waypoints [0].position = new Vector3 (10, 0, 0);
		p.waypoints [1].position = new Vector3 (-10, 0, 0);
		GameObject way = new GameObject (mark) { tag = "way" };
		// A "way"-tagged mark named "1" is expected to turn the walker toward −x; one named "5"
		// toward +x. After 3 s both its facing and its velocity must point that way.
		StandIn.Trigger (walker, "OnTriggerEnter", way.AddComponent<BoxCollider> ());
		StandIn.Run (3);
		Assert.Equal (side, Math.Sign (walker.transform.forward.x));
		Assert.Equal (side, Math.Sign (p.rb.velocity.x));
	}

	[Theory]
	[InlineData (30f, 0.5f)]
	[InlineData (10f, 3f)]
	public void SkidZoneLowersTheGripAtSpeed (float kmh, float stiffness)
	{
		Collider car = Level ();
		// No Step is run; at 30 km/h the stay lowers the stiffness to 0.5, at 10 km/h it stays 3,
		// and an exit restores 3. Both are exact float comparisons.
		SkidSign zone = Zone<SkidSign> ();
		Drive (kmh);
		Send (zone, "OnTriggerEnter", car);
		Send (zone, "OnTriggerStay", car);
		Assert.Equal (stiffness, GameManager.gameManager.myCar.carSetting.stiffness);
		Send (zone, "OnTriggerExit", car);
		Assert.Equal (3f, GameManager.gameManager.myCar.carSetting.stiffness);
	}

	[Fact]
	public void CityGateLoadsItsSceneUnderTheLoaderAndUnloadsTheOld ()
	{
		// The old city is loaded additively first, so the gate has something to unload.
		SceneManager.LoadScene ("cityold", LoadSceneMode.Additive);
		StandIn.Step ();
		Collider car = Level ();
		CityGate gate = Zone<CityGate> ();
		gate.levelToLoad = "cityday";
		gate.levelToUnload = "cityold";
		StandIn.Step ();
		Send (gate, "OnTriggerEnter", car);
		// By 0.4 s the Loader scene is up; by 1.1 s the new city is loaded and the old one gone;
		// by 2.3 s the Loader is gone too.
		StandIn.Run (0.4f);
		Assert.True (gate.GetLoadedSceneByName ("Loader"));
		StandIn.Run (0.7f);
		Assert.True (gate.GetLoadedSceneByName ("cityday"));
		Assert.False (gate.GetLoadedSceneByName ("cityold"));
		StandIn.Run (1.2f);
		Assert.False (gate.GetLoadedSceneByName ("Loader"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void SeamlessZonesLoadTheCityAndUnloadTheRoadSigns ()
	{
		SceneManager.LoadScene ("roadsigns", LoadSceneMode.Additive);
		Collider car = Level ();
		SeamlessLevelManager create = Zone<SeamlessLevelManager> (), destroy = Zone<SeamlessLevelManager> ();
		create.createCity = true;
		destroy.destroyRoadSigns = true;
		// Two frames after setup, HS_TunnelPart is expected to be loaded before any zone is
		// entered.
		StandIn.Frames (2);
		Assert.True (SceneManager.GetSceneByName ("HS_TunnelPart").isLoaded);
		Send (create, "OnTriggerEnter", car);
		StandIn.Frames (2);
		Assert.True (SceneManager.GetSceneByName ("cityday").isLoaded);
		Send (destroy, "OnTriggerEnter", car);
		// The road-signs scene is still loaded 1.9 s after the destroy zone is entered and gone by
		// 2.1 s.
		StandIn.Run (1.9f);
		Assert.True (SceneManager.GetSceneByName ("roadsigns").isLoaded);
		StandIn.Run (0.2f);
		Assert.False (SceneManager.GetSceneByName ("roadsigns").isLoaded);
	}

	[Fact]
	public void FadeZoneReloadsTheCityKeepingTheCarsMotion ()
	{
		Collider car = Level ();
		// The camera, car position and velocity hold distinct values so each saved field in
		// GameConstants.constants can be matched to its source.
		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> ().transform.position = new Vector3 (0, 5, -8);
		GameManager.gameManager.myCar.transform.position = new Vector3 (100, 0, 50);
		GameManager.gameManager.myCarRigidbody.velocity = new Vector3 (0, 0, 10);
		SeamlessLevelManager fade = Zone<SeamlessLevelManager> ();
		fade.isFade = true;
		Send (fade, "OnTriggerEnter", car);
		StandIn.Frames (2);
		Assert.True (GameConstants.constants.keepPlayerStats);
		Assert.Equal (new Vector3 (100, 0, 50), GameConstants.constants.playerPos);
		Assert.Equal (new Vector3 (0, 0, 10), GameConstants.constants.playerVelocity);
		Assert.Equal (new Vector3 (0, 5, -8), GameConstants.constants.cameraPos);
		Assert.Equal ("cityday", ActiveScene);
	}

	[Fact]
	public void FadeZoneKeepsTheSceneItAddsOverTheCity ()
	{
		// The build scene list comes from Program.SceneList, so scenes can be checked by build
		// index.
		SceneManager.BuildScenes = Program.SceneList ();
		Collider car = Level ();
		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> ();
		SeamlessLevelManager fade = Zone<SeamlessLevelManager> ();
		fade.isFade = true;
		// Physics sends the trigger within a frame, as a coroutine resumes.
		IEnumerator Enter () { yield return null; Send (fade, "OnTriggerEnter", car); }
		// The coroutine runs on the fade zone itself, so the trigger arrives one frame later,
		// inside a frame.
		fade.StartCoroutine (Enter ());
		StandIn.Frames (3);
		Assert.Equal ("cityday", ActiveScene);
		// Three frames later the city is active and the scene at build index 140 is still loaded.
		Assert.True (Loaded (SceneManager.BuildScenes [140]));
	}

	[Fact]
	public void GateZoneTogglesItsGates ()
	{
		Collider car = Level ();
		Gateentry open = Zone<Gateentry> (), closed = Zone<Gateentry> ();
		open.isOpen = true;
		foreach (Gateentry g in new[] { open, closed }) {
			g.barrier = new GameObject ("Barrier");
			// Each barrier starts active only when its gate is closed; one trigger must flip both
			// gates and both barriers.
			g.barrier.SetActive (!g.isOpen);
		}
		ToggleGates zone = Zone<ToggleGates> ();
		zone.gates = new[] { open, closed };
		Send (zone, "OnTriggerEnter", car);
		Assert.False (open.isOpen);
		Assert.True (open.barrier.activeSelf);
		Assert.True (closed.isOpen);
		Assert.False (closed.barrier.activeSelf);
	}

	[Fact]
	public void TrainTriggerStartsTheTrains ()
	{
		Collider car = Level ();
		Train_Trigger zone = Zone<Train_Trigger> ();
		// Each Animator gets its own object; all start disabled and must all be enabled by one
		// entry.
		zone.allTrainAnimators = new[] { Zone<Animator> (), Zone<Animator> () };
		foreach (Animator a in zone.allTrainAnimators)
			a.enabled = false;
		Send (zone, "OnTriggerEnter", car);
		Assert.All (zone.allTrainAnimators, a => Assert.True (a.enabled));
	}

	[Fact]
	public void TriggerStartsTheAICarOnce ()
	{
		Collider car = Level ();
		minimalMove ai = Zone<minimalMove> ();
		ai.waypoints = new[] { new GameObject ("W0").transform };
		ai.waypoints [0].position = new Vector3 (0, 0, 5);
		SWS.TriggerVehicle zone = Zone<SWS.TriggerVehicle> ();
		zone.aicar = ai;
		// The AI car's one waypoint is at z = 5. It must not move for a second before the trigger,
		// and within a second after it must reach z = 5 (to three decimals).
		StandIn.Run (1);
		Assert.Equal (Vector3.zero, ai.transform.position);
		Send (zone, "OnTriggerEnter", car);
		Assert.False (zone.gameObject.activeSelf);
		StandIn.Run (1);
		Assert.Equal (5f, ai.transform.position.z, 3);
	}

	[Fact]
	public void TimeTrialSwitchesCarsAndAddsTheirTime ()
	{
		Collider car = Level ();
		GameObject[] cars = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			cars [i] = new GameObject ("TrialCar" + i);
			cars [i].AddComponent<Rigidbody> ();
			cars [i].AddComponent<VehicleControl> ();
			cars [i].AddComponent<CustomPlayerController> ();
			// The trial cars stand at z = 20 and z = 40.
			cars [i].transform.position = new Vector3 (0, 0, 20 * (i + 1));
		}
		CarCameras cam = Zone<CarCameras> ();
		Tag tag = Zone<Tag> ();
		tag.cam = cam;
		TimeTrail trial = Zone<TimeTrail> ();
		trial.cars = cars;
		trial.cam = cam;
		trial.tag = tag;
		trial.timers = new[] { 30, 20 };
		StandIn.Step ();
		GameManager gm = GameManager.gameManager;
		Assert.Same (cars [0].GetComponent<VehicleControl> (), gm.myCar);
		// Step makes car 0 the player car with its 30 s timer and starts the camera.
		Assert.Equal (30, gm.maxTimeInSeconds);
		Assert.True (cam.startUpdatingCamera);
		StandIn.Run (10);
		Assert.Equal (10f, cam.height, 3);
		Assert.Same (cars [0].transform, cam.target);
		// 10 s after the 30 s start, 20 s remain.
		Assert.Equal (20, gm.timeRemaining);
		trial.carchanging (1);
		Assert.Same (cars [1].GetComponent<Rigidbody> (), gm.myCarRigidbody);
		// 40 matches the 20 s still left plus car 1's 20 s timer.
		Assert.Equal (40, gm.maxTimeInSeconds);
		Assert.True (cars [0].GetComponent<Rigidbody> ().isKinematic);
		Assert.False (cars [0].GetComponent<CustomPlayerController> ().enabled);
		Assert.True (cars [1].GetComponent<CustomPlayerController> ().enabled);
		StandIn.Run (2.1f);
		// Car 0 is frozen and loses control at once, then is expected to be deactivated 2.1 s
		// after the switch.
		Assert.False (cars [0].activeSelf);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void ShadowHidesItselfAtStart ()
	{
		ShadowHandler s = Build<ShadowHandler> ();
		StandIn.Step ();
		Assert.False (s.gameObject.activeSelf);
	}

	[Fact]
	public void TickMarkShowsForTwoSeconds ()
	{
		TickmarkScript tick = Build<TickmarkScript> ();
		tick.showTickMark ();
		// The tick mark is still visible at 1.9 s and hidden by 2.1 s.
		StandIn.Run (1.9f);
		Assert.True (tick.gameObject.activeSelf);
		StandIn.Run (0.2f);
		Assert.False (tick.gameObject.activeSelf);
	}

	[Fact]
	public void TickMarkShowsAgainAfterItHid ()
	{
		TickmarkScript tick = Build<TickmarkScript> ();
		tick.showTickMark ();
		StandIn.Run (2.1f);
		// After a hide, a new call shows the mark again and starts a fresh two seconds.
		tick.showTickMark ();
		Assert.True (tick.gameObject.activeSelf);
		StandIn.Run (2.1f);
		Assert.False (tick.gameObject.activeSelf);
	}

	[Fact]
	public void ASwitchedBlinkerIsNotStoppedByTheEarlierPress ()
	{
		Blinkers[] b = BlinkerButtons ();
		GameObject lamp = GameManager.gameManager.myCar.GetComponent<Cars> ().leftBlinkerLights [0];
		// The right button is pressed at 0 s and the left one at 3, 4 and 5 s. At 11.5 s it is
		// past eight seconds from the 3 s press but within eight of the 5 s press, so the lamp
		// must still be toggling and the lit child on.
		b [1].StartBlinker ();
		StandIn.Run (3);
		b [0].StartBlinker ();
		StandIn.Run (1);
		b [0].StartBlinker ();
		StandIn.Run (1);
		b [0].StartBlinker ();
		StandIn.Run (6.5f);
		bool lit = lamp.activeSelf;
		StandIn.Run (0.5f);
		Assert.NotEqual (lit, lamp.activeSelf);
		Assert.True (b [0].myChild.activeSelf);
	}

	[Fact]
	public void TagSwoopsToACarAsFarFromTheOriginAsItself ()
	{
		Tag tag = Zone<Tag> ();
		tag.cam = Zone<CarCameras> ();
		// The tag and the car both stand 20 from the origin.
		tag.transform.position = new Vector3 (20, 0, 0);
		Transform car = new GameObject ("Car").transform;
		car.position = new Vector3 (0, 0, 20);
		tag.StartCoroutine (tag.LerpToVehicle (car));
		// The camera follows the tag at once and is handed to the car once the two-second swoop
		// ends.
		Assert.Same (tag.transform, tag.cam.target);
		StandIn.Run (2);
		Assert.Same (car, tag.cam.target);
		Assert.InRange (Vector3.Distance (tag.transform.position, car.position), 0f, 0.25f);
	}

	[Fact]
	public void HittingACrossingPedestrianLosesTheLevelByThePedestrian ()
	{
		Collider car = Level ();
		// Hitting the pedestrian takes all lives at once; after 2.1 s the flag is set and the
		// GameOver scene is active.
		Send (Zone<SmartPedestrian> (), "OnTriggerEnter", car);
		Assert.Equal (0, Lives);
		StandIn.Run (2.1f);
		Assert.True (RALVENIXGameConstants.gameOverByPedestrian);
		Assert.Equal ("GameOver", ActiveScene);
		Assert.Empty (StandIn.Exceptions);
	}
}

using UnityEngine;

// Older shared state. The static `constants` instance outlives scene loads, so SeamlessLevelManager
// can keep the car's pose, velocity and camera across the city reload.
public class GameConstants
{
	public enum Modes { Parking, Parking_garage, City_test, Rain, Snow, Free }
	public enum Scenes { MODE_SELECT }

	public static GameConstants constants = new GameConstants ();

	public static bool ComboPurchased { get { return RALVENIXGameConstants.ComboPurchased; } }
	public static int signaldemage;
	public static bool isReviveOn;
	public static string fromScreen = string.Empty;
	public static bool homeFromLevelEnd;
	public static int popupNumber;
	public static bool dynamic_rateus;
	public static bool ShowNewChapterBlip;
	public static bool ShowNewxCarBlip;

	public Modes currentMode;
	public Scenes currentScene;
	public bool keepPlayerStats;
	public Vector3 playerPos, playerRot, playerVelocity, cameraPos, cameraRot;
}

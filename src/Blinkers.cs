/*
 * Drives one side of a left/right blinker button pair, linked to the opposite side through
 * otherBlinker. StartBlinker toggles on the active state of myChild. Switching on turns the other
 * side off, logs the tap, tells the player's VehicleControl and Cars components, and schedules
 * StopBlinker after 8 seconds. Switching off cancels that timer and turns off the car's matching
 * blinker.
 */
using UnityEngine;

public class Blinkers : MonoBehaviour {

	public enum BlinkerType
	{
		Left,Right
	}

	public BlinkerType myType;
	[HideInInspector]
	public bool blinkerOn;
	public Blinkers otherBlinker;
	public GameObject myChild;

	// Use this for initialization
	void Start () {
	}

	public void StartBlinker()
	{
		VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl> ();
		print (myCar.name);
		Cars car = GameManager.gameManager.myCar.GetComponent<Cars> ();
		// myChild's active state is the toggle state, so a second tap on the same button takes the
		// else branch.
		if (!myChild.activeSelf) {
			myChild.SetActive (true);
			// The other side is stopped and its pending timer cancelled, so its StopBlinker cannot
			// fire later and switch off the car.
			otherBlinker.StopBlinker();
			otherBlinker.CancelInvoke("StopBlinker");
			otherBlinker.blinkerOn = false;
			blinkerOn = true;
			// Invoke finds StopBlinker by its name string, so renaming the method silently breaks
			// the automatic switch-off.
			Invoke("StopBlinker",8f);

			if(myType == BlinkerType.Right)
			{
				GAHelper.LogEvent("Right Indicator","Tapped");
				myCar.StartRightBlinker(true);
                car.StartBlinker();
				GAHelper.LogFirebaseEvent("screen_button_tap", new object[] {"button_name", "indicator_right","source","ingame_screen"});

			}
		else 	if(myType == BlinkerType.Left)
			{
				GAHelper.LogEvent("Left Indicator","Tapped");
				myCar.StartLeftBlinker(true);
                car.StartBlinker();
				GAHelper.LogFirebaseEvent("screen_button_tap", new object[] {"button_name", "indicator_left","source","ingame_screen"});
			}
			print ("Blinker On if");
		} else {
			print ("Blinker On else");
			myChild.SetActive (false);
			CancelInvoke("StopBlinker");
			blinkerOn = false;
			if(myType == BlinkerType.Right)
			{
                myCar.StartRightBlinker(false);
                GAHelper.LogFirebaseEvent("screen_button_tap", new object[] {"button_name", "indicator_right","source","ingame_screen"});
			}
		else 	if(myType == BlinkerType.Left)
			{
				myCar.StartLeftBlinker(false);
				GAHelper.LogFirebaseEvent("screen_button_tap", new object[] {"button_name", "indicator_left","source","ingame_screen"});
			}
		}



	}
	public void StopBlinker ()
	{


		VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl> ();
		// Hides the first child of this transform rather than myChild, so what disappears depends
		// on child order.
		transform.GetChild (0).gameObject.SetActive (false);
		Cars car = GameManager.gameManager.myCar.GetComponent<Cars> ();

		if(myType == BlinkerType.Right)
		{
            car.StopBlinker();
            myCar.StartRightBlinker(false);
        }
	else 	if(myType == BlinkerType.Left)
		{

            car.StopBlinker();
            myCar.StartLeftBlinker(false);
        }
	}

	void UpdateBlinker()
	{

	}
}

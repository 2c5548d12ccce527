using UnityEngine;

/// <summary>
/// Starts its pedestrian walking, with movement enabled, when the car enters.
/// </summary>
public class PedestrianTrigger : MonoBehaviour {

	public PedestrianRoadSign myPedestrian;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{	
		if (col.gameObject.tag == "Car") 
		{
			// Requires MoveForward and SmartPedestrian on the pedestrian object.
			myPedestrian.StartPedestrian();
			myPedestrian.GetComponent<MoveForward>().enabled=true;
			myPedestrian.GetComponent<SmartPedestrian>().enabled=true;
		}
	}
}

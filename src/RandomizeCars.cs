/*
 * Spawns one randomly chosen car prefab when the scene starts. The prefab is loaded from Resources
 * under "CarsPrefab/" and placed at this object's position and rotation, then parented to ground.
 */
using UnityEngine;

public class RandomizeCars : MonoBehaviour {

	public Transform camPos;
	public Transform ground;

	void Start()
	{
		// The integer overload of Random.Range excludes its upper bound, so i runs from 0 to 14.
		int i = Random.Range(0,15);
		string carName = string.Empty;
		if(i == 0)
		{
			carName = "Bmw_M6_GT3";
		}
		else if(i == 1)
		{
			carName = "Ferrari_Enzo";
		}
		else if(i == 2)
		{
			carName = "FordEcosport";
		}
		else if(i == 3)
		{
			carName = "HindustanAmbassador";
		}
		else if(i == 4)
		{
			carName = "Honda_acord_phev";
		}
		else if(i == 5)
		{
			carName = "Hummer_H3";
		}
		else if(i == 6)
		{
			carName = "Hyundai_Santro_Xing";
		}
		else if(i == 7)
		{
			carName = "Jeep_Compass";
		}
		else if(i == 8)
		{
			carName = "Lamborghini";
		}
		else if(i == 9)
		{
			carName = "Mahindra_Scorpio_2009";
		}
		else if(i == 10)
		{
			carName = "Suzuki_Lingyang_2010";
		}
		else if(i == 11)
		{
			carName = "Suzuki_Maruti_800_1986";
		}
		else if(i == 12)
		{
			carName = "Suzuki_Maruti_Ertiga_2012";
		}
		else if(i == 13)
		{
			carName = "SuzukiMaruti";
		}
		else 
		{
			// Index 14 falls through to this branch, so each of the 15 names has the same chance.
			carName = "SuzukiMarutiSX4";
		}

		// Each name must match a prefab path under a Resources folder, or Load returns null.
		GameObject carResource = (GameObject)Instantiate (Resources.Load("CarsPrefab/"+carName), transform.position, transform.rotation);
		// Setting transform.parent keeps the car's world position while moving it under ground in
		// the hierarchy.
		carResource.transform.parent = ground.transform;
	}
	// Update is called once per frame
	void Update () 
	{

	}
}

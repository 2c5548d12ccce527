/*
 * Changes the car's grip inside a skid zone: below speed 20 stiffness is 3, otherwise 0.5, and
 * leaving restores 3.
 */
using UnityEngine;

public class SkidSign : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Car") 
		{
			// Checked on every physics step inside, so slowing down restores grip before the car
			// leaves.
			if(GameManager.gameManager.myCar.speed <20)
			{
				GameManager.gameManager.myCar.carSetting.stiffness = 3;
			}
			else
			{
				GameManager.gameManager.myCar.carSetting.stiffness = 0.5f;
			}

		}

	}
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Car") 
		{
			GameManager.gameManager.myCar.carSetting.stiffness = 3;
		}	

	}
}

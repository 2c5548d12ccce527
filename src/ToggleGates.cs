/*
 * When a car enters, flips every gate listed in gates.
 */
using UnityEngine;

public class ToggleGates : MonoBehaviour
{
	public Gateentry[] gates;

	private void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag == "Car")
		{
			foreach (Gateentry gateentry in this.gates)
			{
				gateentry.toggleGate();
			}
		}
	}
}

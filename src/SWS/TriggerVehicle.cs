/*
 * A one-shot trigger: the first car to enter starts the linked AI car moving, and the trigger then
 * switches itself off so it cannot fire again.
 */
using UnityEngine;

namespace SWS
{
	public class TriggerVehicle : MonoBehaviour
	{
		public minimalMove aicar;

		private void OnTriggerEnter(Collider obj)
		{
			if (obj.gameObject.tag == "Car")
			{
				this.aicar.StartMove();
				base.gameObject.SetActive(false);
			}
		}
	}
}

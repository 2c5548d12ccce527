// Stands in for the UI Extensions library's CooldownButton (its timeout, and the cooldown time elapsed since a press).
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	public class CooldownButton : MonoBehaviour
	{
		public float CooldownTimeout;
		public float CooldownTimeElapsed;
		bool cooling;

		// A press starts the cooldown unless one runs; each frame then counts it up to the timeout.
		public void OnPointerDown(PointerEventData eventData)
		{
			if (cooling)
				return;
			cooling = true;
			CooldownTimeElapsed = 0f;
		}

		void Update()
		{
			if (!cooling)
				return;
			CooldownTimeElapsed = System.Math.Min(CooldownTimeElapsed + Time.deltaTime, CooldownTimeout);
			cooling = CooldownTimeElapsed < CooldownTimeout;
		}
	}
}

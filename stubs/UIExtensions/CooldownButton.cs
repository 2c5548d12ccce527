// Stands in for the UI Extensions library's CooldownButton (its timeout and elapsed cooldown time).
namespace UnityEngine.UI.Extensions
{
	public class CooldownButton : MonoBehaviour
	{
		public float CooldownTimeout;
		public float CooldownTimeElapsed;
	}
}

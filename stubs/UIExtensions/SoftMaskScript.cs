// Stands in for the UI Extensions library's SoftMaskScript (a soft UI mask with a 0..1 cutoff).
namespace UnityEngine.UI.Extensions
{
	public class SoftMaskScript : MonoBehaviour
	{
		public float CutOff;
	}
}

// Stands in for the UI Extensions library's RadialSlider (a 0..1 value shown as an angle of 0..360).
namespace UnityEngine.UI.Extensions
{
	public class RadialSlider : MonoBehaviour
	{
		float value;
		float angle;

		public float Value
		{
			get { return value; }
			set { this.value = value; angle = value * 360f; }
		}

		public float Angle
		{
			get { return angle; }
			set { angle = value; this.value = value / 360f; }
		}
	}
}

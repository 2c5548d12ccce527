/*
 * Copies an input field's text into a RadialSlider's value or angle.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class UpdateRadialValue : MonoBehaviour
	{
		public InputField input;
		public RadialSlider slider;
		// Use this for initialization
		void Start()
		{

		}

		public void UpdateSliderValue()
		{
			float newVal;
			// Text that fails to parse leaves newVal at 0, so the slider is set to 0.
			float.TryParse( input.text, out newVal );
			slider.Value = newVal;
		}

		public void UpdateSliderAndle()
		{
			int newVal;
			int.TryParse( input.text, out newVal );
			slider.Angle = newVal;
		}
	}
}

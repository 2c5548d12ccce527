/*
 * An example options menu that opens AwesomeMenu with the slider's value.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class OptionsMenu : SimpleMenu<OptionsMenu>
	{

		public Slider Slider;

		public void OnMagicButtonPressed()
		{
			AwesomeMenu.Show( Slider.value );
		}
	}
}

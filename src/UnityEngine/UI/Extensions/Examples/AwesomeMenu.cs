/*
 * An example menu whose colour and title follow an awesomeness fraction.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class AwesomeMenu : Menu<AwesomeMenu>
	{
		public Image Background;
		public Text Title;

		public static void Show( float awesomeness )
		{
			Open();
			// Scales each channel of (129, 197, 34); 0.5 gives (64, 98, 17), since the casts
			// truncate.
			Instance.Background.color = new Color32( ( byte )( 129 * awesomeness ), ( byte )( 197 * awesomeness ), ( byte )( 34 * awesomeness ), 255 );
			Instance.Title.text = string.Format( "This menu is {0:P} awesome", awesomeness );
		}

		public static void Hide()
		{
			Close();
		}
	}
}

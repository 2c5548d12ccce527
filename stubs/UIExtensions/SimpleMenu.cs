// Stands in for the UI Extensions library's SimpleMenu<T> (a menu with public Show and Hide).
namespace UnityEngine.UI.Extensions
{
	public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
	{
		public static void Show()
		{
			Open();
		}

		public static void Hide()
		{
			Close();
		}
	}
}

// Stands in for the UI Extensions library's HorizontalScrollSnap (a paged horizontal scroll).
namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public int CurrentPage { get; private set; }

		public void GoToScreen(int screenIndex)
		{
			CurrentPage = screenIndex;
		}
	}
}

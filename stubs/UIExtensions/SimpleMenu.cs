// Stands in for the UI Extensions library's SimpleMenu<T>.
namespace UnityEngine.UI.Extensions
{
	public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
	{
	}
}

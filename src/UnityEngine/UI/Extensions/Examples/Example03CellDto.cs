/*
 * Per-cell data for the third scroll view example, holding one message.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example03CellDto
	{
		public string Message;
	}
}

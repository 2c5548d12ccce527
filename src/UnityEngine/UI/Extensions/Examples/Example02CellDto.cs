/*
 * Per-cell data for the second scroll view example, holding one message.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example02CellDto
	{
		public string Message;
	}
}

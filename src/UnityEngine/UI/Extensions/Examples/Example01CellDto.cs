/*
 * Per-cell data for the first scroll view example, holding one message.
 */
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01CellDto
	{
		public string Message;
	}
}

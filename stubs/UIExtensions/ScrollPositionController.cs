// Stands in for the UI Extensions library's ScrollPositionController (drives a FancyScrollView's position).
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	public class ScrollPositionController : MonoBehaviour
	{
		public UnityEvent<float> OnUpdatePosition = new UnityEvent<float>();

		public int DataCount { get; private set; }

		public void SetDataCount(int dataCount)
		{
			DataCount = dataCount;
		}
	}
}

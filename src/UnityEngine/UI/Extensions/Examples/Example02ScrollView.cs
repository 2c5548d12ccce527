// Stands in for the UI Extensions library's example scroll view Example02ScrollView.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions.Examples
{
	/// <summary>
	/// Shows a data list as scrolling cells. Awake routes the position controller's updates into
	/// UpdatePosition and sets the shared context. UpdateData swaps in the list by reference, gives
	/// the controller its count, then redraws. A press stores the pressed cell's DataIndex as
	/// SelectedIndex and redraws, so the cyan highlight moves to it.
	/// </summary>
	public class Example02ScrollView : FancyScrollView<Example02CellDto, Example02ScrollViewContext>
	{
		[SerializeField] ScrollPositionController scrollPositionController = default;

		readonly Example02ScrollViewContext context = new Example02ScrollViewContext();

		protected override void Awake()
		{
			base.Awake();
			scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
			context.OnPressedCell = OnPressedCell;
			SetContext(context);
		}

		public void UpdateData(List<Example02CellDto> data)
		{
			cellData = data;
			scrollPositionController.SetDataCount(cellData.Count);
			UpdateContents();
		}

		void OnPressedCell(Example02ScrollViewCell cell)
		{
			context.SelectedIndex = cell.DataIndex;
			UpdateContents();
		}
	}
}

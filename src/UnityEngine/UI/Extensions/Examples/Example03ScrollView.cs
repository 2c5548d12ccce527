// Stands in for the UI Extensions library's example scroll view Example03ScrollView.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions.Examples
{
	/// <summary>
	/// Drives a scrolling list of cells. Awake connects the position controller to UpdatePosition
	/// and sets the context that cells read. UpdateData assigns the given list, reports its count
	/// to the controller and redraws. Pressing a cell makes its DataIndex the SelectedIndex, then
	/// redraws so that cell turns cyan.
	/// </summary>
	public class Example03ScrollView : FancyScrollView<Example03CellDto, Example03ScrollViewContext>
	{
		[SerializeField] ScrollPositionController scrollPositionController = default;

		readonly Example03ScrollViewContext context = new Example03ScrollViewContext();

		protected override void Awake()
		{
			base.Awake();
			scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
			context.OnPressedCell = OnPressedCell;
			SetContext(context);
		}

		public void UpdateData(List<Example03CellDto> data)
		{
			cellData = data;
			scrollPositionController.SetDataCount(cellData.Count);
			UpdateContents();
		}

		void OnPressedCell(Example03ScrollViewCell cell)
		{
			context.SelectedIndex = cell.DataIndex;
			UpdateContents();
		}
	}
}

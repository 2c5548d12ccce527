// Stands in for the UI Extensions library's example cell Example03ScrollViewCell.
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example03ScrollViewCell : FancyScrollViewCell<Example03CellDto, Example03ScrollViewContext>
	{
		[SerializeField] Text message = default;
		[SerializeField] Image image = default;
		[SerializeField] float travel = 600f;

		public override void UpdateContent(Example03CellDto itemData)
		{
			message.text = itemData.Message;
			image.color = Context.SelectedIndex == DataIndex ? Color.cyan : Color.white;
		}

		// Position 0..1 runs the cell from the top of the view to the bottom.
		public override void UpdatePosition(float position)
		{
			transform.localPosition = new Vector3(0f, (0.5f - position) * travel, 0f);
		}

		public void OnPressed()
		{
			Context.OnPressedCell(this);
		}
	}
}

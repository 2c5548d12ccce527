// Stands in for the UI Extensions library's example cell Example02ScrollViewCell.
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example02ScrollViewCell : FancyScrollViewCell<Example02CellDto, Example02ScrollViewContext>
	{
		[SerializeField] Text message = default;
		[SerializeField] Image image = default;
		[SerializeField] float travel = 600f;

		public override void UpdateContent(Example02CellDto itemData)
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
